/*
 * Floats a rigidbody at a water surface whose height is read once from waterbody in Start. Each
 * physics step pushes the object up in proportion to its depth below that height. Only when the
 * object crosses the surface are the drag values swapped between the underwater and air settings.
 * A collision with the Player plays a random splash clip at a slightly varied pitch, along with
 * the splash particles.
 */
using UnityEngine;

public class Buoyancy : MonoBehaviour
{
    private Rigidbody rb;
    private bool underwater;

    public float underwaterDrag = 3f;
    public float underwaterAngularDrag = 1f;
    public float airAngularDrag = 0.05f;
    public float floatingPower = 15f;
    public float airDrag;

    public Transform waterbody;
    public float waterHeight;

    [Header("Audio")]
    public AudioClip[] splashSounds;
    private AudioSource audioSource;

    [Header("Particles")]
    public ParticleSystem splashParticles;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        waterHeight = waterbody.position.y;
        audioSource = GetComponent<AudioSource>();
        // a system set in the inspector is kept; else the child's is used
        if (splashParticles == null)
        {
            splashParticles = GetComponentInChildren<ParticleSystem>();
        }
    }

    void FixedUpdate()
    {
        float h = transform.position.y - waterHeight;
        if (h < 0) {
            // The force grows with depth: with floatingPower 15 and the object 0.4 below the
            // surface, the upward force is 6.
            rb.AddForceAtPosition(Vector3.up * floatingPower * Mathf.Abs(h), transform.position, ForceMode.Force);
            // Drag changes only on the frame the state flips, so the Rigidbody's own drag stays
            // until the object first goes under.
            if (!underwater) {
                underwater = true;
                SwitchState(true);
            }
        } else if (underwater) {
            underwater = false;
            SwitchState(false);
        }
    }

    void SwitchState(bool isUnderwater)
    { 
       if (isUnderwater)
        {
            rb.drag = underwaterDrag;
            rb.angularDrag = underwaterAngularDrag;
        }
        else
        {
            rb.drag = airDrag;
            rb.angularDrag = airAngularDrag;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            AudioUtility.PlayRandomSoundAndPitch(audioSource, splashSounds, Random.Range(0.95f, 1.05f));

            if (splashParticles != null) { 
                splashParticles.Play();
            }
            
        }

    }
}
