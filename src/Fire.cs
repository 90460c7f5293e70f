/*
 * Runs the campfire as the game's clock and its win or lose condition. Health drains by one unit
 * per second and rises through AddHealth. Each Update maps health onto the fire's scale, its light
 * alpha, the UI vignette, the no-spike zone and a black overlay. Health at or below 10 kills the
 * player, and reaching 200 starts the win sequence once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fire : MonoBehaviour
{
    public float health;
    public float addHealthAmount;
    public GameObject lightStrong;
    public GameObject lightAmbient;
    public GameObject UI;
    public GameObject fireBurst;
    public Transform noSpikeZone;
    public AudioClip fireWoosh;

    private Player player;
    public bool hasWon;
    private float flickerLight;

    public GameObject endPrefab;

    // Start is called before the first frame update
    void Start()
    {
        UI = FindObjectOfType<UI>().gameObject;
        noSpikeZone = transform.Find("NoSpikeZone");
        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        // Drains at 1 unit per second of scaled time, so at the start with health 100 the fire
        // lasts about 90 seconds before the death threshold of 10.
        health -= 1 * Time.deltaTime;

        UpdateLight(lightStrong);
        UpdateLight(lightAmbient);

        UpdateFire();
        UpdateVinjete();
        UpdateNoSpikeZone();
        UpdateBlackOverlay();

        // The win branch is skipped once hasWon is set, so OnWin runs only once even while health
        // stays at 200 or more.
        if (health <= 10)
        {
            if (player.alive)
            {
                player.Die();
            }
        }
        else if (health >= 200 && !hasWon)
        {
            hasWon = true;
            OnWin();
        }
    }

    public void UpdateLight(GameObject light)
    {
        DOTween.To(() => flickerLight, x => flickerLight = x, Random.Range(0.01f, 1.2f), 1.5f);


        var color = light.GetComponent<MeshRenderer>().material.color;
        // Alpha is health over 200 plus a flicker value that a tween moves toward a random target.
        // For example, health 100 with flicker 0.3 gives 0.8.
        color.a = health / 200 + flickerLight;
        light.GetComponent<MeshRenderer>().material.color = color;
    }

    public void UpdateFire()
    {
        // Uniform scale equals health / 100, so health 100 gives scale 1 and health 50 gives 0.5.
        transform.localScale = new Vector3(health/100, health/100, health/100);
    }

    public void UpdateVinjete()
    {
        // The vignette is rescaled only while 2·health/100 is above 1, that is, for health above
        // 50. Below that it keeps its last scale.
        if (2 * health / 100 > 1)
        {
            UI.GetComponent<UI>().vinjete.transform.localScale = new Vector3(2 * health / 100, 2 * health / 100, 2 * health / 100);
        }
    }

    public void  AddHealth()
    {
        Instantiate(fireBurst, transform.position, fireBurst.transform.rotation);
        health += addHealthAmount;
    }

    public void OnThrowingItem()
    {
        DOVirtual.DelayedCall(0.2f, () =>
        {
            AudioSource.PlayClipAtPoint(fireWoosh, Camera.main.transform.position, 0.8f);
        });
    }

    public void UpdateNoSpikeZone()
    {
        // Maps health 0..200 onto 0..2, so health 100 gives the no-spike zone unit scale.
        var size = Map(health, 0, 200, 0, 2);
        noSpikeZone.localScale = Vector3.one * size;
    }
    
    public void UpdateBlackOverlay()
    {
        // Maps health 0..50 onto alpha 1..0, so health 25 gives 0.5. The clamp keeps healthy fires
        // fully clear, because health 100 would otherwise give −1.
        var alpha = Map(health, 0, 50, 1, 0);
        alpha = Mathf.Clamp01(alpha);
        var color = UI.GetComponent<UI>().blackOverlay.color;
        color.a = alpha;
        UI.GetComponent<UI>().blackOverlay.color = color;
    }

    /// <summary>
    /// Linear remap with no clamping. For example, Map(150, 0, 200, 0, 2) = 150/200·2 = 1.5.
    /// </summary>
    public float Map(float value, float from1, float to1, float from2, float to2) {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    private void OnWin()
    {
        Camera.main.transform.Find("End").gameObject.SetActive(true);
        FindObjectOfType<UI>().gameObject.SetActive(false);
        Camera.main.transform.Find("SuperVinjete").gameObject.SetActive(true);

        // The end scene plays for 24.5 seconds before scene index 0 loads.
        DOVirtual.DelayedCall(24.5f, () =>
        {
            SceneManager.LoadScene(0);
        });
    }
}
