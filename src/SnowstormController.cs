/*
 * Runs a particle snowstorm on a repeating timer: calm for timeToSnowstorm seconds, then storm for
 * snowstormDuration seconds. FixedUpdate counts down and calls StartSnowstorm or StopSnowstorm.
 * Both change the attached ParticleSystem and fade the wind AudioSource found in Start.
 * StartSnowstorm saves the base start size that StopSnowstorm later restores, so a stop must
 * follow a start; the timer ensures this because snowstormActive begins false. While the storm is
 * active, the player is pushed along world x on each physics step.
 */
using DG.Tweening;
using UnityEngine;

public class SnowstormController : MonoBehaviour
{
    public float timeToSnowstorm = 15;
    public float snowstormDuration = 5;
    private float timeLeft;
    public bool snowstormActive = false;
    private Vector2 baseSpeed;
    private const float speedMultiplier = 25;
    private Vector2 baseSize;
    private const float sizeMultiplier = 2;
    public float moveStrength = 1;
    private ParticleSystem ps;
    private PlayerMove pm;
    private AudioSource windAudio;
    public float maxWindVolume = 1;
    public float minWindVolume = 0.2f;

    void Start()
    {
        timeLeft = timeToSnowstorm;
        ps = GetComponent<ParticleSystem>();
        pm = FindObjectOfType<PlayerMove>();
        windAudio = GameObject.Find("BackgroundWind").GetComponent<AudioSource>();
        windAudio.volume = minWindVolume;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step. With the defaults 15 and 5, the
        // cycle is 15 s calm and then 5 s of storm, and any overshoot below zero is dropped when
        // the timer resets.
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            if (snowstormActive)
            {
                StopSnowstorm();
                timeLeft = timeToSnowstorm;
            }
            else
            {
                StartSnowstorm();
                timeLeft = snowstormDuration;
            }
        }

        // Pushes the player moveStrength units per second to the right, so a value of 1 moves them
        // 1 unit each second of storm.
        if (snowstormActive)
            pm.transform.position += Vector3.right * moveStrength * Time.deltaTime;
    }

    void StopSnowstorm()
    {
        snowstormActive = false;

        var emission = ps.emission;
        emission.rateOverTime = 100;

        var main = ps.main;
        main.startSize = new ParticleSystem.MinMaxCurve(baseSize.x, baseSize.y);

        var velo = ps.velocityOverLifetime;
        DOTween.To(() => velo.yMultiplier, x => velo.yMultiplier = x, 0, 1);

        windAudio.DOFade(minWindVolume, 0.5f);
    }
    
    void StartSnowstorm()
    {
        snowstormActive = true;

        var emission = ps.emission;
        emission.rateOverTimeMultiplier = 300;

        var main = ps.main;
        baseSpeed = new Vector2(main.startSpeed.constantMin, main.startSpeed.constantMax);
        var velo = ps.velocityOverLifetime;
        DOTween.To(() => velo.yMultiplier, x => velo.yMultiplier = x, 50, 1);
        
        baseSize = new Vector2(main.startSize.constantMin, main.startSize.constantMax);
        main.startSize = new ParticleSystem.MinMaxCurve(baseSize.x * sizeMultiplier, baseSize.y * sizeMultiplier);
        
        windAudio.DOFade(maxWindVolume, 0.5f);
    }
}
