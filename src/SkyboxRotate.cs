/*
 * Turns the active skybox material by advancing its _Rotation value every frame.
 */
using UnityEngine;

public class SkyboxRotate : MonoBehaviour
{
    private float rot;
    public float speed = -0.5f;

    private void Update()
    {
        rot += speed * Time.deltaTime;
        // The remainder keeps the sign of rot, so rot stays between -360 and 360.
        if (speed < 0)
        {
            rot %= -360;
        }
        else
        {
            rot %= 360;
        }
        RenderSettings.skybox.SetFloat("_Rotation", rot);
    }
}
