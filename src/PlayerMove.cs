/*
 * Each frame, moves the transform directly on the x–z plane from the Horizontal and Vertical axes,
 * scaled by speed and frame time.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        var horizontal = Input.GetAxis("Horizontal");
        var vertical = Input.GetAxis("Vertical");
        var direction = new Vector3(horizontal, 0, vertical);
        var position = transform.position + direction * Time.deltaTime * speed;

        transform.position = position;
    }
}
