/*
 * Plays a randomly chosen bark clip through the attached AudioSource at random intervals. A
 * countdown is drawn between barkDelayMin and barkDelayMax, reduced by frame time in every Update,
 * and redrawn whenever it drops below zero.
 */
using UnityEngine;

public class BgAudioController : MonoBehaviour
{
    private float barkDelayLeft;
    private AudioSource audioSource;
    public float barkDelayMin = 1;
    public float barkDelayMax = 3;
    public AudioClip[] barkSounds;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        barkDelayLeft = Random.Range(barkDelayMin, barkDelayMax);
    }

    // Update is called once per frame
    void Update()
    {
        Bark();
    }

    private void Bark()
    {
        barkDelayLeft -= Time.deltaTime;

        if (barkDelayLeft < 0)
        {
            barkDelayLeft = Random.Range(barkDelayMin, barkDelayMax);
            // The countdown is reset before the clip plays, so the next interval starts from this
            // frame; the random index stays below barkSounds.Length.
            audioSource.PlayOneShot(barkSounds[Random.Range(0, barkSounds.Length)]);
        }
    }
}
