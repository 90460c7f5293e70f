using UnityEngine;

public class MovieHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // M disables the background bark audio object; Escape quits the application.
        if (Input.GetKeyDown(KeyCode.M))
        {
            TurnOffAudio();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void TurnOffAudio()
    {
        FindObjectOfType<BgAudioController>()?.gameObject.SetActive(false);
    }
}
