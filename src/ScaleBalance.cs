using UnityEngine;

/// <summary>
/// Tilts the arm by the mass difference between the plates and moves each plate up or down with the
/// tilt.
/// </summary>
public class ScaleBalance : MonoBehaviour
{
    public Transform arm;
    public ScalePlate leftPlate, rightPlate;
    public float maxTiltAngle = 45f;
    public float tiltSpeed = 2f;
    public Transform leftPlateTransform, rightPlateTransform;
    public float verticalOffset = 2f;  // Adjust this value as needed
    private Vector3 leftPlateInitialPosition, rightPlateInitialPosition;
    
    // Start is called before the first frame update
    void Start()
    {
        leftPlateInitialPosition = leftPlateTransform.position;
        rightPlateInitialPosition = rightPlateTransform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // One unit of mass difference already reaches the maximum tilt: with max 45, a 0.5
        // difference gives 22.5°, and 2 clamps to 45°.
        float tiltAngle = Mathf.Clamp((leftPlate.totalMass - rightPlate.totalMass) * maxTiltAngle, -maxTiltAngle, maxTiltAngle);

        Vector3 currentRotation = arm.localEulerAngles;
        // LerpAngle handles the 0–360 wrap of localEulerAngles, easing toward the target by
        // deltaTime × tiltSpeed each frame.
        float currentAngle = Mathf.LerpAngle(currentRotation.x, -tiltAngle, Time.deltaTime * tiltSpeed);
        arm.localRotation = Quaternion.Euler(currentAngle, currentRotation.y, currentRotation.z);

        // Adjust platform positions based on arm rotation
        AdjustPlatesVerticalPosition(currentAngle);
    }

    void AdjustPlatesVerticalPosition(float armTiltAngle)
    {
        // Calculate vertical offset for each platform based on the arm's tilt angle
        float leftOffset = Mathf.Sin(armTiltAngle * Mathf.Deg2Rad) * verticalOffset;
        float rightOffset = -Mathf.Sin(armTiltAngle * Mathf.Deg2Rad) * verticalOffset;

        // Apply these offsets to the platforms
        leftPlateTransform.position = new Vector3(leftPlateInitialPosition.x, leftPlateInitialPosition.y + leftOffset, leftPlateInitialPosition.z);
        rightPlateTransform.position = new Vector3(rightPlateInitialPosition.x, rightPlateInitialPosition.y + rightOffset, rightPlateInitialPosition.z);
    }
}
