/*
 * Each press of Left Shift starts a one-off camera shake using the component's magnitude,
 * roughness and fade-out time.
 */
using UnityEngine;

public class ShakeOnKeyPress : MonoBehaviour
{
    public float Magnitude = 2;
    public float Roughness = 10;
    public float FadeOutTime = 5f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        }
    }
}
