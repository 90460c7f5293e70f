/*
 * Every LateUpdate, including in edit mode, pushes two global shader vectors: _Campfire with the
 * origin as position and campStrength in w, and _Torch with the player's position and torchStrenth
 * in w.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightsController : MonoBehaviour
{
    public Transform player;
    public float campStrength = 10;
    public float torchStrenth = 1;

    void LateUpdate()
    {
        Shader.SetGlobalVector("_Campfire", new Vector4(0, 0, 0, campStrength));
        Shader.SetGlobalVector("_Torch", new Vector4(player.position.x, player.position.y, player.position.z, torchStrenth));
    }
}
