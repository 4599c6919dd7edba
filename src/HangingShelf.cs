using UnityEngine;

/// <summary>
/// A shelf held by two anchors that can be cut one at a time; it falls once an anchor is gone.
/// </summary>
public class HangingShelf : MonoBehaviour
{
    // anchors
    public GameObject leftAnchor;
    public GameObject rightAnchor;

    // rigidbody
    private Rigidbody rb;

    // ground layer
    public LayerMask groundLayer;

    // individual anchor active
    private bool leftAnchorActive = true;
    private bool rightAnchorActive = true;

    // Audio
    [Header("Audio")]
    public AudioClip[] cutSounds;
    public AudioClip[] woodSound;
    private AudioSource audioSource;

    void Start()
    {
        // get audio
        audioSource = GetComponent<AudioSource>();

        // get component
        rb = GetComponent<Rigidbody>();

        // turn on gravity
        rb.useGravity = true;
    }

    void Update()
    {
        UpdateConstraints();
    }

    // freeze shelf
    private void FreezeShelf()
    {
        // set rigidbody to freeze everything except vertical position
        rb.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY;

        // snap to the left anchor's height
        transform.position = new Vector3(transform.position.x, leftAnchor.transform.position.y, transform.position.z);

        return;
    }

    // turn off a specific anchor
    public void BreakAnchor(string side)
    {
        // Any value other than "left" or "right" changes no anchor but still plays the cut sound.
        if(side == "left")
        {
            leftAnchorActive = false;
            leftAnchor.SetActive(false);
        }
        else if(side == "right")
        {
            rightAnchorActive = false;
            rightAnchor.SetActive(false);
        }

        // play cut sound
        if (audioSource)
        {
            AudioUtility.PlayRandomSound(audioSource, cutSounds);
        }
    }

    // play sounds when hitting ground
    private void OnCollisionEnter(Collision collision)
    {
        // Sounds on every collision, not only on the ground; groundLayer is not checked here.
        if (audioSource)
        {
            AudioUtility.PlayRandomSound(audioSource, woodSound);
        }
    }

    // function to constraint the rigidbody's position, depending whether they're enabled
    private void UpdateConstraints()
    {
        // shelf gets freezed while both anchors hold
        if (leftAnchorActive && rightAnchorActive)
        {
            // Both anchors hold, so the shelf only moves vertically at the anchor height.
            FreezeShelf();
        }
        // shelf swings from left anchor
        else if (leftAnchorActive)
        {
            rb.useGravity = true;
            // X position and all rotations are frozen; the shelf moves only in Y and Z, under the
            // live anchor's X.
            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            transform.position = new Vector3(leftAnchor.transform.position.x, transform.position.y, transform.position.z);
        }
        // shelf swings from right anchor
        else if (rightAnchorActive)
        {
            rb.useGravity = true;
            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            transform.position = new Vector3(rightAnchor.transform.position.x, transform.position.y, transform.position.z);
        }
        // both anchors are gone
        else
        {
            rb.useGravity = true;
            // Both anchors are cut, so the shelf falls freely.
            rb.constraints = RigidbodyConstraints.None;
        }


    }

}
