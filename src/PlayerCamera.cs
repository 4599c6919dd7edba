using UnityEngine;

/// <summary>
/// Mouse-look with pitch limited to ±90°; turns only the yaw of the orientation transform used for
/// movement.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    public float senX;
    public float senY;

    public Transform orientation;

    public float xRotation;
    public float yRotation;

    // spawnpoints and associated particle effect
    public Transform spawnpointDirection;

    // playerHealth for resets and death sequence
    public PlayerHealth playerHealth;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // respawn player based on cached position
        CameraSpawnpoint();
    }

    private void LateUpdate()
    {
        // A respawn request is handled and cleared here, and mouse input is skipped for that
        // frame.
        if (playerHealth.isRespawn)
        {
            CameraSpawnpoint();
            playerHealth.isRespawn = false;
            return;
        }

        // can't take inputs while panning camera
        if (playerHealth.cameraPanning == false)
        {
            // Raw axis times deltaTime, so senX and senY set the rate per second.
            float mouseX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * senX;
            float mouseY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * senY;

            yRotation += mouseX;

            xRotation -= mouseY;
            // The clamp stops the view from flipping past straight up or down.
            xRotation = Mathf.Clamp(xRotation, -90, 90);

            transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
            orientation.rotation = Quaternion.Euler(0, yRotation, 0);
        }
    }

    // after spawning: reset where the player is looking at
    public void CameraSpawnpoint()
    {
        spawnpointDirection = playerHealth.currentSpawnpoint;
        // Euler angles come back in 0–360, so the pitch is read as a signed angle: -10, not 350.
        Vector3 cameraSpawnRotation = spawnpointDirection.rotation.eulerAngles;

        xRotation = Mathf.DeltaAngle(0f, cameraSpawnRotation.x);
        yRotation = cameraSpawnRotation.y;

        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
        orientation.rotation = Quaternion.Euler(0, yRotation, 0);
    }

    // end the panning
    public void EndCameraPan()
    {
        // Public with no caller in this file, so it is expected to run as an animation event when
        // the pan ends.
        playerHealth.cameraPanning = false;
    }

}
