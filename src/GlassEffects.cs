using UnityEngine;

/// <summary>
/// Thrown glass deals 1 damage to the first enemy it hits and throttles its impact sounds.
/// </summary>
public class GlassEffects : MonoBehaviour
{
    // Script
    public PickUp pickUp;

    // Audio
    [Header("Audio")]
    public AudioClip[] glassDrop;
    private AudioSource audioSource;

    // Getting Card on Wall Colliding
    public bool hasCollided = true;

    // Audio
    [Header("Audio Cooldown")]
    public float clatterCooldown = 2f;   // Time in seconds between allowed plays
    public int maxClatterPlays = 9;        // Maximum number of plays allowed
    private int clatterPlayCount = 0;      // Tracks the number of plays
    /// <summary>
    /// Starting at negative infinity makes the first impact always open a new window.
    /// </summary>
    private float lastClatterTime = -Mathf.Infinity; // Tracks the last time the sound played

    void Start()
    {
        // get audio
        audioSource = GetComponent<AudioSource>();

        // attach this script to Pick Up
        if(pickUp == null)
        {
            GameObject mainCamera = Camera.main.gameObject;

            pickUp = mainCamera.GetComponent<PickUp>();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // if hits enemy, damage them
        if (!hasCollided && collision.gameObject.tag == "Enemy" && pickUp.anim.GetBool("isThrowing"))
        {
            // Damage goes to the EnemyAttack on a parent of the hit collider, because enemy
            // colliders sit on child models.
            collision.gameObject.GetComponentInParent<EnemyAttack>().TakeDamage(1);
            hasCollided = true;
        }
        // sound effects!!!
        else
        {
            HandleGlassClatterSound();
        }
    }

    /// <summary>
    /// Plays at most maxClatterPlays sounds in each clatterCooldown window. With 2 s and 9 plays, a
    /// 10th impact within 2 s of the window start is silent.
    /// </summary>
    private void HandleGlassClatterSound()
    {
        // Reset play count if enough time has passed since the last play
        if (Time.time >= lastClatterTime + clatterCooldown)
        {
            // The window starts at the first impact after the previous window ended, not on a
            // fixed clock.
            lastClatterTime = Time.time;
            clatterPlayCount = 0; // Reset play count
        }

        // Play the sound if it hasn't exceeded the max allowed plays
        if (clatterPlayCount < maxClatterPlays)
        {
            AudioUtility.PlayRandomSound(audioSource, glassDrop);
            clatterPlayCount++; // Increment play count
        }
    }
}
