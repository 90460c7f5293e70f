/*
 * Shifts the post-process colour temperature with the player's distance from the world origin.
 * Temperature is high near the origin and falls to low at distanceMax and beyond.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Serialization;

public class PostProcessController : MonoBehaviour
{
    public Player player;
    public PostProcessProfile profile;
    public float distanceMax = 10;
    public float low = -10;
    public float high = 10;
	
    // Use this for initialization
	void Start ()
    {
        profile = GetComponent<PostProcessVolume>().profile;
        player = FindObjectOfType<Player>();

	}
	
	// Update is called once per frame
	void Update () 
    {
        var distance = Vector3.Distance(player.transform.position, Vector3.zero);

        // The range is reversed, so with the defaults distance 0 gives 10, distance 5 gives 0 and
        // distance 10 gives −10. The clamp holds −10 beyond distanceMax.
        var value = Map(distance, 0, distanceMax, high, low);
        value = Mathf.Clamp(value, low, high);

        // Overrides the setting on the volume's profile instance fetched in Start.
        profile.GetSetting<ColorGrading>().temperature.Override(value);
    }

    public float Map(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
