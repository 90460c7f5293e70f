/*
 * Each frame, eases the camera toward a point offset from the player, and does nothing while the
 * player reference is missing.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    public float smoothTime;
    public Vector3 offset;
    private Vector3 velocity = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        if(player)
        {
            // The target keeps the camera's own height and takes only the player's x and z, so
            // offset alone shifts it vertically. velocity persists between frames as SmoothDamp's
            // running state.
            transform.position = Vector3.SmoothDamp(transform.position,
                                                    new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z)
                                                    + offset, 
                                                    ref velocity, 
                                                    smoothTime);
        }
    }
}
