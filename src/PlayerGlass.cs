using UnityEngine;

/// <summary>
/// Thrown glass shards hit enemies or quills once per throw after bouncing off the environment,
/// throttle their sounds, and track whether they rest on a block.
/// </summary>
public class PlayerGlass : MonoBehaviour
{
    public PickUp pickUp;
    public bool hasCollided = true;
    public bool glassShardPickup = false;
    public bool onBlock = false;

    // Audio
    [Header("Audio")]
    public AudioClip[] glassDrop;
    private AudioSource audioSource;

    // Audio
    [Header("Audio Cooldown")]
    public float clatterCooldown = 2f;   // Time in seconds between allowed plays
    public int maxClatterPlays = 9;        // Maximum number of plays allowed
    private int clatterPlayCount = 0;      // Tracks the number of plays
    private float lastClatterTime = -Mathf.Infinity; // Tracks the last time the sound played

    private void Start()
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
        // if hits enviroment, then reset cards throwing
        if (collision.gameObject.layer == 10 && pickUp.anim.GetBool("isThrowing"))
        {
            pickUp.anim.SetBool("isThrowing", false);
            hasCollided = false;
            // glassShardPickup is also cleared here, so a shard must be picked up again before it
            // can deal damage.
            glassShardPickup = false;
        }

        // Damage needs all three of: armed, an Enemy tag, and glassShardPickup set by
        // PickUp.PickUpObj.
        if (!hasCollided && collision.gameObject.tag == "Enemy" && glassShardPickup)
        {
            Debug.Log(collision.gameObject.name);
            collision.gameObject.GetComponentInParent<EnemyAttack>().TakeDamage(1);
            hasCollided = true;
            glassShardPickup = false;
        }
        // if hits quill, then damage them
        else if (!hasCollided && collision.gameObject.tag == "Quill" && glassShardPickup)
        {
            collision.gameObject.GetComponentInParent<Quill>().TakeDamage(1);
            hasCollided = true;
            glassShardPickup = false;
        }
        // sound effects!!!
        else
        {
            // Any collision that deals no damage clatters, including the environment hit above.
            HandleGlassClatterSound();
        }

        if (collision.gameObject.name.Contains("Cube"))
        {
            // Matched by name, so any object whose name contains "Cube" counts as a block.
            onBlock = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // no longer resting on a block
        if (collision.gameObject.name.Contains("Cube"))
        {
            onBlock = false;
        }
    }

    /// <summary>
    /// Same throttle as GlassEffects: at most maxClatterPlays sounds per clatterCooldown window,
    /// with the window starting at the first sound after the last one ended.
    /// </summary>
    private void HandleGlassClatterSound()
    {
        // Reset play count if enough time has passed since the last play
        if (Time.time >= lastClatterTime + clatterCooldown)
        {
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
