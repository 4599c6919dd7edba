/*
 * Holds the player's hit points, draws them as an image fill, and turns HP at or below zero into
 * death by switching off movement and the player's collider and showing the game-over menu. Other
 * scripts subtract from currentPlayerHP directly and then call PlayHurtVignette, so Update finds
 * death by polling the value each frame. Respawn undoes a death at the last checkpoint that
 * OnTriggerEnter recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public Image playerHealth;
    public int currentPlayerHP;
    public int maxPlayerHP = 10;
    public bool isDead, isRespawn, isHurt;
    public Animator hurtAnim;
    public GameObject gameoverMenu;
    public Transform currentSpawnpoint, firstSpawnpoint;
    public Animator cameraPanAnim;
    public bool cameraPanning;
    public GameObject wand, crosshair;

    private PlayerMovement playerMovement;
    public PlayerCamera playerCamera;

    [Header("Audio")]
    public AudioClip[] playerPainVoice;
    public AudioClip[] playerHit;
    private AudioSource audioSource;

    private void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
        playerMovement = GetComponent<PlayerMovement>();
        currentSpawnpoint = firstSpawnpoint;
        // playerMovement.rb is assigned in PlayerMovement's own Start, so it must already be set
        // here, either because that Start ran first or because it was assigned in the Inspector.
        playerMovement.rb.MovePosition(currentSpawnpoint.position);
    }

    private void Update()
    {
        // While dead nothing below runs, so CameraPan cannot re-enable the movement that
        // playerDeath switched off.
        if(isDead)
        {
            return;
        }

        CameraPan();

        playerDeath();

        // The float cast avoids integer division: 7 of 10 HP gives a fill of 0.7, where int
        // division would give 0.
        playerHealth.fillAmount = (float)currentPlayerHP / maxPlayerHP;
    }
    
    public void PlayHurtVignette()
    {
        if(isDead)
        {
            return;
        }
        
        isHurt = true;
        hurtAnim.SetTrigger("isHurt");

        //play hurt sounds
        AudioUtility.PlayRandomSoundAndPitch(audioSource, playerPainVoice, Random.Range(0.95f, 1.05f));
        AudioUtility.PlayRandomSoundAndPitch(audioSource, playerHit, Random.Range(0.95f, 1.05f));

        if(EZCameraShake.CameraShaker.Instance != null)
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 4f, 0.4f, 0.5f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Spawnpoint")
        {
            currentSpawnpoint = other.gameObject.transform;
            // Disabling the checkpoint's collider makes each checkpoint fire once, and the object
            // must carry a CheckpointEffects component.
            other.gameObject.GetComponent<Collider>().enabled = false;
            other.gameObject.GetComponent<CheckpointEffects>().CheckpointActivate();
        }
    }

    private void playerDeath()
    {
        if(currentPlayerHP <= 0)
        {
            playerHealth.fillAmount = 0f / maxPlayerHP;
            isDead = true;
            playerMovement.enabled = false;
            GetComponentInChildren<Collider>().enabled = false;
            gameoverMenu.SetActive(true);
        }
    }

    public void Respawn()
    {
        if(currentSpawnpoint != null)
        {
            GetComponentInChildren<Collider>().enabled = true;
            playerMovement.rb.MovePosition(currentSpawnpoint.position);
            Time.timeScale = 1f;
            playerMovement.enabled = true;
            playerMovement.rb.velocity = Vector3.zero;
            // Copying the zeroed velocity into the fall tracker stops the landing after the
            // teleport from being charged as fall damage.
            playerMovement.beforeFallVelocity = playerMovement.rb.velocity;
            currentPlayerHP = maxPlayerHP;
            isDead = false;
            isRespawn = true;
            
            return;
        }
    }

    private void CameraPan()
    {
        // When not panning, movement, wand and crosshair are re-enabled on every live frame.
        if(cameraPanning)
        {
            playerMovement.enabled = false;
            wand.SetActive(false);
            crosshair.SetActive(false);
        }

        else
        {
            wand.SetActive(true);
            playerMovement.enabled = true;
            crosshair.SetActive(true);
        }
    }
}
