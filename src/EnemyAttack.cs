using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Sits on the enemy object and relays hits both ways: player damage by enemy size, and damage,
/// sounds and card drop for the enemy itself.
/// </summary>
public class EnemyAttack : MonoBehaviour
{
    // GameObjects
    public GameObject player;
    public GameObject enemy;

    // Card
    public GameObject attachedCard;

    // Audio
    [Header("Audio")]
    public AudioClip[] slimeHurt;
    public AudioClip[] slimeDeath;
    private AudioSource audioSource;

    // Particles
    public ParticleSystem hitParticles;
    public GameObject deathParticles;

    // Script
    private Rigidbody rb;

    void Start()
    {
        // if inspector does not assign the player, then find it by game object
        if(player == null)
        {
            // Looked up by name, so the scene object must be called exactly "Player" or later
            // calls on player will fail.
            player = GameObject.Find("Player");
        }

        // get audio
        audioSource = GetComponent<AudioSource>();

        // get components
        rb = GetComponent<Rigidbody>();

        // card initial prop assignment
        if (attachedCard != null)
        {
            // The card rides along with the enemy and must not fall or push anything until the
            // enemy dies.
            attachedCard.GetComponent<Rigidbody>().useGravity = false;
            attachedCard.GetComponent<Rigidbody>().isKinematic = true;
            attachedCard.GetComponent<Rigidbody>().mass = 0;
        }
    }

    /// <summary>
    /// Runs after movement and animation each frame, so the card sits on the enemy's final pose for
    /// that frame.
    /// </summary>
    private void LateUpdate()
    {
        // keep the attached card's position and rotation same as the enemy
        if(attachedCard != null && enemy.GetComponent<Enemy>().health > 0 && attachedCard.transform.parent != null)
        {
            // Only while the card is parented and the enemy lives; once unparented or dead it is
            // left to physics.
            attachedCard.transform.position = transform.position;
            attachedCard.transform.rotation = transform.rotation;
        }
    }

    // if the player collides with the enemy during its attack:
    public void EnemyHit()
    {
        // can't hurt player more than once
        if (player.GetComponent<PlayerHealth>().currentPlayerHP > 0) {

            // what enemy scale is it?
            if (gameObject.name.Contains("Small"))
            {
                // Damage depends on the object's name: "Small" costs 1 HP, "Medium" costs 3, any
                // other name costs nothing but still plays the vignette.
                player.GetComponent<PlayerHealth>().currentPlayerHP--;
            }
            else if (gameObject.name.Contains("Medium"))
            {
                // can't get a negative health
                if (player.GetComponent<PlayerHealth>().currentPlayerHP > 2)
                {
                    // Subtracting 3 only above 2 keeps HP from going negative; at 2 or less it
                    // drops straight to 0.
                    player.GetComponent<PlayerHealth>().currentPlayerHP -= 3;
                }
                else
                {
                    player.GetComponent<PlayerHealth>().currentPlayerHP = 0;
                }
            }
            // Played for every hit while HP was above zero, even when the name matched no size.
            player.GetComponent<PlayerHealth>().PlayHurtVignette();
        }
    }

    // if the player hits the enemy with the glass:
    public void TakeDamage(int dmg)
    {
        // deal damage to the enemy
        enemy.GetComponent<Enemy>().health -= dmg;

        // play hurt animation and stop moving
        enemy.GetComponent<Enemy>().anim.SetBool("isHurt", true);
        // Stops the enemy until ContinueWalking restores the speed at the end of the hurt
        // animation.
        enemy.GetComponent<Enemy>().moveSpeed = 0;

        // play death sound if dies
        if (enemy.GetComponent<Enemy>().health <= 0)
        {
            // Pitch varies by up to 5 percent either way so repeated deaths do not sound
            // identical.
            AudioUtility.PlayRandomSoundAndPitch(audioSource, slimeDeath, Random.Range(0.95f, 1.05f));

            // The enemy is not destroyed here; DestroyEnemy is private and has no caller in this
            // class, so the death animation is expected to trigger it.
            enemy.GetComponent<Enemy>().anim.SetBool("isDead", true);
        }
        // play hurt sound
        else
        {
            AudioUtility.PlayRandomSoundAndPitch(audioSource, slimeHurt, Random.Range(0.95f, 1.05f));
        }

        // if assigned, play hit particles
        if (hitParticles != null)
        {
            hitParticles.Play();
        }
    }

    // destroys enemy (if dies)
    private void DestroyEnemy()
    {
        // drop the card when dies
        if (attachedCard)
        {
            // Reverses the settings from Start so the card falls and can be picked up.
            attachedCard.GetComponent<Rigidbody>().mass = 2;
            attachedCard.GetComponent<Rigidbody>().useGravity = true;
            attachedCard.GetComponent<Rigidbody>().isKinematic = false;
        }

        // if assigned, play death particles
        if (deathParticles != null)
        {
            // Rotated -90 on X so the particle system's forward axis points up.
            Instantiate(deathParticles, transform.position, Quaternion.Euler(-90, 0, 0));
        }

        // camera shake when enemy dies
        if (EZCameraShake.CameraShaker.Instance != null)
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2.5f, 3f, 0.2f, 0.3f);
        }

        // destroy
        Destroy(gameObject);
    }

    // called at the end of the hit animation
    public void ContinueWalking()
    {
        enemy.GetComponent<Enemy>().anim.SetBool("isHurt", false);
        // Restored walking speed is fixed at 0.5 rather than remembered from before the hit.
        enemy.GetComponent<Enemy>().moveSpeed = 0.5f;
    }


    // seperate the enemy models from doing physics with anything
    private void OnCollisionEnter(Collision collision)
    {
        // ignore collision with other enemies
        if (collision.gameObject.tag == "Enemy") {
            // Once two enemies touch, their contact is ignored from then on, so enemies pass
            // through each other.
            Physics.IgnoreCollision(GetComponentInChildren<MeshCollider>(), collision.collider, true);
        }
    }

    // make player not to go where the collider goes and thus u cannot hit while moving against them
    private void OnCollisionStay(Collision collision)
    {
        // freeze the enemy while touching the player
        if (collision.gameObject.tag == "Player")
        {
            // The freeze is never lifted in this class, so an enemy that has touched the player
            // stays frozen.
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
