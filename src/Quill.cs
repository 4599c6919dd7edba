/*
 * Runs a boss driven by the Animator integer "state": 0 while idle or chasing, 1 for a stab, 2 for
 * the charge wind-up, 3 while charging, 4 on taking damage and 5 on death. Update does nothing
 * until inBattle is set by PlayerMovement's boss trigger. After that, while the player is inside
 * sightRange, the boss faces the player, rolls an attack once the cooldown has run out, chases in
 * state 0 and starts charge movement in state 3. Animation-event methods here and in
 * QuillAnimation move the state back to idle or on to charging, and QuillTip ends a charge on
 * contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Quill : MonoBehaviour
{
    public GameObject player;
    public LayerMask groundLayer, playerLayer;
    public GameObject barrier;

    /// <summary>
    /// currentCooldown counts down to zero during battle, and an attack roll needs it at or below
    /// zero with hasHit set.
    /// </summary>
    public float attackCooldown, currentCooldown;
    public bool hasAttacked, inBattle;
    public int stabDamage, chargeDamage;
    public bool slowingDown;
    public float sightRange;
    public bool inSightRange;
    /// <summary>
    /// setMoveSpeed is the chase speed, and moveSpeed is the working value that charges, hits and
    /// stops overwrite.
    /// </summary>
    public float setMoveSpeed, moveSpeed = 3f;
    private float chargeSpeed = 2f;
    public float chargeDistance = 5f;
    /// <summary>
    /// Applied once per frame while slowing, so the decay depends on frame rate.
    /// </summary>
    public float slowDownFactor = 0.95f;
    public int chargeAttackChance;
    public bool inState;
    private bool charging;

    public float attackRange = 0.5f;
    public bool hasHit = true;

    public int maxHealth = 20, currentHealth = 20;

    public GameObject BossTrigger;

    public Animator anim;

    public Image bossHP;
    public GameObject bossBar;

    [Header("Audio")]
    private AudioSource audioSource;
    public AudioClip[] hurtSounds;
    public AudioClip chargeAttackSound, stabSound, deathSound;

    [Header("VFX")]
    public GameObject hitVFX, deathVFX, chargeVFX;

    void Start()
    {
        moveSpeed = setMoveSpeed;
        anim = GetComponentInChildren<Animator>();
        audioSource = GetComponent<AudioSource>();
        bossBar.SetActive(false);
        barrier.SetActive(false);
    }

    void Update()
    {
        //if player is in battle with the boss
        if(inBattle)
        {
            // Forced on every battle frame, which is why TakeDamage's death branch and ResetQuill
            // also clear inBattle.
            bossBar.SetActive(true);
            barrier.SetActive(true);
            // For example, 15 of 20 HP gives a fill of 0.75.
            bossHP.fillAmount = (float)currentHealth / maxHealth;

            //if game object and anim are not null
            if(gameObject != null && anim != null)
            {
                //check if player is in sight range
                inSightRange = Physics.CheckSphere(transform.position, sightRange, playerLayer);

                //if player is in sight range
                if(inSightRange)
                {
                    //if quill can attack and cooldown is 0
                    if(hasHit && currentCooldown <= 0)
                    {
                        // Cleared before the roll so no new roll happens until the cooldown block
                        // sets hasHit again after attackCooldown has elapsed.
                        hasHit = false;
                        RandomizeAttack();
                    }

                    //rotate towards player
                    Vector3 targetPoint = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
                    // The target uses the boss's own height so it turns only about the vertical
                    // axis.
                    transform.LookAt(targetPoint);

                    //if quill is charging
                    if(anim.GetInteger("state") == 3)
                    {
                        //if quill is close to player while charging
                        if(!charging && Vector3.Distance(transform.position, player.transform.position) <= chargeDistance)
                        {
                            // Started once per charge; the coroutine clears the flag when the
                            // charge ends.
                            charging = true;
                            StartCoroutine(ChargeTowardsPlayer());
                        }
                    }

                    //if quill is idle, chase player
                    else if (anim.GetInteger("state") == 0)
                        ChasePlayer();
                }
            }

            //cooldown between attacks
            if(currentCooldown > 0)
            {
                // Runs whether or not the player is in sight, so the cooldown keeps elapsing out
                // of range.
                currentCooldown -= Time.deltaTime;
            }

            else
            {
                hasHit = true;
            }
        }
    }

    private void RandomizeAttack()
    {
        // Integer Random.Range excludes its upper bound, so values 0 to 4 come out and a charge is
        // chosen one time in five. Otherwise the roll only resets the cooldown and chasing carries
        // on.
        chargeAttackChance = Random.Range(0, 5);
        inState = true;
        
        //random chance for a charge attack
        if(chargeAttackChance == 2)
        {
            anim.SetInteger("state", 2);
            audioSource.PlayOneShot(chargeAttackSound);
            chargeVFX.SetActive(true);
        }

        currentCooldown = attackCooldown;
        chargeAttackChance = 0;
    }

    private void ChasePlayer()
    {
        //player is far away, move closer
        if(Vector3.Distance(transform.position, player.transform.position) > attackRange)
        {
            moveSpeed = setMoveSpeed;
            Vector3 targetPoint = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
            transform.LookAt(targetPoint);
            // MoveTowards never overshoots and covers setMoveSpeed units per second toward the
            // player's full position, height included.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, moveSpeed * Time.deltaTime);
            anim.SetInteger("state", 0);
        }

        else
        {
            moveSpeed = 0f;            

            // hasAttacked allows one stab until ResetIdle clears it. While state is 1, Update does
            // not call this method, so the next stab waits for that event.
            if(hasAttacked == false)
            {
                hasAttacked = true;
                anim.SetInteger("state", 1);
                audioSource.PlayOneShot(stabSound);
            }

            else
            {
                anim.SetInteger("state", 0);
            }
        }
    }

    public IEnumerator ChargeTowardsPlayer()
    {
        while(anim.GetInteger("state") == 3)
        {
            //gradually slow down
            if(slowingDown)
            {
                // After SlowDown the speed decays geometrically: from 2 with a factor of 0.95 it
                // is about 1.2 after ten frames. Before SlowDown, each frame resets the speed to
                // chargeSpeed.
                moveSpeed *= slowDownFactor;
            }

            //full speed
            else
            {
                moveSpeed = chargeSpeed;
            }

            Vector3 toTarget = (player.transform.position - transform.position).normalized;
            // The direction is recomputed every frame, so the charge homes in on the player.
            transform.position += toTarget * moveSpeed * Time.deltaTime;

            yield return null;
        }
        // Reached once the state leaves 3, for example through ResetIdle or TakeDamage, and
        // clearing charging lets Update start the next charge.
        charging = false;
    }

    //go into charge animation
    void ChargeAnim()
    {
        anim.SetInteger("state", 3);
    }

    //animation event
    public void ResetIdle()
    {
        // hasHit only permits a roll, and the cooldown still has to reach zero.
        hasAttacked = false;
        slowingDown = false;
        hasHit = true;

        //idle animation
        anim.SetInteger("state", 0);
    }

    //animation event
    void SlowDown()
    {
        slowingDown = true;
    }

    public void TakeDamage(int dmg)
    {
        AudioUtility.PlayRandomSound(audioSource, hurtSounds);
        // The spawned hit effect is destroyed after two seconds.
        Destroy(Instantiate(hitVFX, transform.position, Quaternion.identity), 2f);
        currentHealth -= dmg;
        // State 4 also ends a running charge loop.
        anim.SetInteger("state", 4);
        moveSpeed = 0;

        if(currentHealth <= 0)
        {
            // Set after the hurt state, so death's state 5 is the value that remains.
            anim.SetInteger("state", 5);
            inBattle = false;
            moveSpeed = 0;
            bossBar.SetActive(false);
            barrier.SetActive(false);
            audioSource.PlayOneShot(deathSound);
            deathVFX.SetActive(true);
        }
    }

    public void ResetQuill()
    {
        ResetIdle();
        bossBar.SetActive(false);
        barrier.SetActive(false);
        moveSpeed = 0;
        inBattle = false;
        currentHealth = maxHealth;
        // Layer -1 with normalized time 0 restarts the idle state from its first frame.
        anim.Play("Quill_Idle", -1, 0f);
        // Re-enabling the trigger lets PlayerMovement start the battle again.
        BossTrigger.SetActive(true);
        chargeVFX.SetActive(false);
    }

    public void ChargeHit()
    {
        // HP never drops below zero here: 3 HP against a chargeDamage of 5 leaves 0.
        if(player.GetComponent<PlayerHealth>().currentPlayerHP >= chargeDamage)
        {
            player.GetComponent<PlayerHealth>().currentPlayerHP -= chargeDamage;
        }

        else
        {
            player.GetComponent<PlayerHealth>().currentPlayerHP = 0;
        }

        player.GetComponent<PlayerHealth>().PlayHurtVignette();
    }
}
