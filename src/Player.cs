/*
 * Tracks whether the player is alive and triggers the hit animation on Fire1. Death, from a spike
 * trigger or from the fire, disables movement, animation and inventory, then fades the death
 * overlay and reloads scene 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public AudioClip deathSfx;

    public bool alive = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!alive)
        {
            return;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            GetComponent<PlayerAnimator>().OnHit();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Checking alive keeps a second spike contact from running Die again.
        if (other.CompareTag("Spike") && alive)
        {
            Die();
        }
    }

    public void Die()
    {
        // alive is cleared first so that Update, the spike trigger and Fire's per-frame check all
        // stop calling in.
        alive = false;

        GetComponent<PlayerAnimator>().OnDeath();
        GetComponent<PlayerAnimator>().enabled = false;
        GetComponent<PlayerMove>().enabled = false;
        GetComponent<Inventory>().enabled = false;

        AudioSource.PlayClipAtPoint(deathSfx, Camera.main.transform.position);

        // The scene reload waits for the 1.5-second overlay fade to finish.
        FindObjectOfType<UI>().deathOverlay.DOFade(1f, 1.5f).OnComplete(OnDeathFinished);
    }

    public void OnDeathFinished()
    {
        SceneManager.LoadScene(0);
    }
}
