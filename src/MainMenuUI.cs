/*
 * Drives the main menu. It shows the intro animation for introLength seconds, then hides it and
 * reveals the menu canvas, whose buttons load the game scene or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainMenuUI : MonoBehaviour
{
    public Animator introAnimation;
    public Canvas uiCanvas;
    public string mainSceneName = "SampleScene";
    public float introLength = 14.2f;

    // Start is called before the first frame update
    void Start()
    {
        // The timer runs on scaled time, so a changed Time.timeScale lengthens or shortens the
        // intro.
        DOVirtual.DelayedCall(introLength, EndIntro);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void EndIntro()
    {
        introAnimation.gameObject.SetActive(false);
        uiCanvas.gameObject.SetActive(true);
    }

    public void StartGame()
    {
        // Loads by name, so mainSceneName must match a scene included in the build.
        SceneManager.LoadScene(mainSceneName);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
