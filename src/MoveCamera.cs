using UnityEngine;

/// <summary>
/// Copies the anchor position after movement each frame, so the camera never lags a frame behind.
/// </summary>
public class MoveCamera : MonoBehaviour
{
    public Transform cameraPosition;

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = cameraPosition.position;
    }
}
