/*
 * Sets Time.timeScale every frame: slowTime while slowmoButton is held, otherwise fastTime while
 * fastmoButton is held, otherwise 1. Slow wins when both keys are held.
 */
using UnityEngine;

public class SlomoController : MonoBehaviour 
{
    public KeyCode slowmoButton = KeyCode.X;
    public KeyCode fastmoButton = KeyCode.C;
    public float slowTime = .2f;
    public float fastTime = 3f;
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKey(slowmoButton))
            Time.timeScale = slowTime;
        else if (Input.GetKey(fastmoButton))
            Time.timeScale = fastTime;
		else 
            Time.timeScale = 1f;
	}
}
