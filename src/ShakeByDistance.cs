/*
 * Starts one ongoing camera shake and scales it each frame by how close the player is. The shake
 * is full at distance 0 and absent at Distance or beyond; with Distance 10, a distance of 5 gives
 * half.
 */
using UnityEngine;

public class ShakeByDistance : MonoBehaviour
{
    public GameObject Player;

    public float Distance = 10f;

    private EZCameraShake.CameraShakeInstance _shakeInstance;
    
    void Start()
    {
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2f, 14f, 0);
    }

    private void Update()
    {
        var distance = Vector3.Distance(Player.transform.position, transform.position);
        _shakeInstance.ScaleMagnitude = 1f - Mathf.Clamp01(distance / Distance);
    }
}
