/*
 * Moves a rigidbody player by raw axis input relative to orientation. Update samples ground state
 * and input and handles jumping, landing sounds, fall damage and footsteps, while FixedUpdate
 * applies the movement force and caps speed on slopes. While airborne, beforeFallVelocity keeps
 * the lowest vertical velocity seen, and on the frame the player becomes grounded that value
 * decides how much HP is taken from PlayerHealth. exitingSlope is set by Jump and cleared on
 * landing, and it keeps the slope force and speed cap off during a jump. Collision callbacks also
 * start the boss battle and let the player pass through shard objects.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Movement")]
    public float moveSpeed;
    public float groundDrag;
    /// <summary>
    /// Landing with a downward speed greater than this costs HP.
    /// </summary>
    public float fallThresholdVelocity = 5f;
    public float jumpForce, airMultiplier;
    bool canJump;
    public Vector3 beforeFallVelocity, beforebeforeFallVelocity;

    [Header("Wand Animator")]
    public Animator wandAnim;

    public Transform groundCheck;
    public LayerMask groundLayer;
    /// <summary>
    /// Written both by the CheckSphere in PlayerInput and by the layer-10 collision callbacks, and
    /// whichever ran last holds.
    /// </summary>
    public bool isGrounded;

    [Header("Ground Check")]
    public float playerHeight = 2f;
    float groundDistance = 0.05f;

    [Header("Slope Handling")]
    public float maxSlopeAngle;
    private RaycastHit slopeHit;
    private bool exitingSlope;

    public Transform orientation;
    float horizontalInput, verticalInput;

    Vector3 moveDirection;

    public Rigidbody rb;

    [Header("Audio")]
    public AudioClip[] jumpSounds;
    public AudioClip[] landingSounds;
    public AudioClip[] leftFootstepSounds;
    public AudioClip[] rightFootstepSounds;
    private AudioSource audioSource;
    public float footstepInterval = 0.1f;
    private float footstepTimer;
    private bool isLeftFoot = true;
    public bool wasGroundedLastFrame;

    public GameObject gameEndMenu;
    public Quill quill;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        canJump = true;
        audioSource = GetComponent<AudioSource>();
        wasGroundedLastFrame = isGrounded;
        beforebeforeFallVelocity = Vector3.zero;
        beforeFallVelocity = Vector3.zero;
        footstepTimer = 0f;
    }

    private void Update()
    {
        beforebeforeFallVelocity = rb.velocity;
        // Keeps the most downward velocity of the current airborne stretch: a frame at y -7
        // replaces a stored -4, but a frame at -3 does not.
        if(!isGrounded && beforebeforeFallVelocity.y < beforeFallVelocity.y)
        {
            beforeFallVelocity = rb.velocity;
        }
        
        PlayerInput();

        if(!wasGroundedLastFrame && isGrounded)
        {
            // grounded again after a jump, so the slope branches apply again
            exitingSlope = false;

            if(beforeFallVelocity.y < -fallThresholdVelocity)
            {
                // Damage is three per unit of speed past the threshold, truncated by the int cast.
                // With threshold 5, landing at -9 gives abs(-9 + 5) * 3 = 12 HP, and landing at
                // -6.5 gives 4.5, so 4 HP.
                float beforeHurt = Mathf.Abs(beforeFallVelocity.y + fallThresholdVelocity) * 3;

                GetComponent<PlayerHealth>().PlayHurtVignette();
                GetComponent<PlayerHealth>().currentPlayerHP -= (int)beforeHurt;
                // Both trackers are reset to zero so the same fall is not charged twice: the
                // ground check sees the floor while the player still falls.
                beforebeforeFallVelocity = Vector3.zero;
                beforeFallVelocity = Vector3.zero;
            }

            AudioUtility.PlayRandomSound(audioSource, landingSounds);
        }

        HandleFootsteps();

        // Stored after the landing check so the next frame can see the change from airborne to
        // grounded.
        wasGroundedLastFrame = isGrounded;

        if(!isGrounded)
        {
            beforebeforeFallVelocity = beforeFallVelocity;
        }
    }

    private void FixedUpdate()
    {
        MovePlayer();
        SpeedControl();
    }

    private void PlayerInput()
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundLayer);

        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical");

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
        {
            Jump();
        }
        
        // Drag applies only on the ground, so in the air momentum is not damped by drag.
        rb.drag = isGrounded ? groundDrag : 0;
    }

    private bool OnSlope()
    {
        // The ray reaches half the height plus 0.3 below the centre. A hit at an angle above 0 and
        // under maxSlopeAngle counts as a slope, so flat ground and too-steep faces do not. The
        // call also fills slopeHit, which GetSlopeMoveDirection reads, so that method must run
        // after this one in the same step.
        if (Physics.Raycast(transform.position, Vector3.down, out slopeHit, playerHeight * 0.5f + 0.3f))
        {
            float angle = Vector3.Angle(Vector3.up, slopeHit.normal);
            return angle < maxSlopeAngle && angle != 0;
        }

        return false;
    }

    private Vector3 GetSlopeMoveDirection()
    {
        return Vector3.ProjectOnPlane(moveDirection, slopeHit.normal).normalized;
    }

    private void MovePlayer()
    {
        moveDirection = orientation.forward * verticalInput + orientation.right * horizontalInput;

        if(OnSlope() && !exitingSlope)
        {
            // The input is projected onto the slope surface so the force follows the incline, and
            // the downward push while rising keeps the body from lifting off the slope.
            rb.AddForce(GetSlopeMoveDirection() * moveSpeed * 10f, ForceMode.Force);

            if(rb.velocity.y > 0)
                rb.AddForce(Vector3.down * 80f, ForceMode.Force);
        }

        else if(isGrounded)
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f, ForceMode.Force);

        else if(!isGrounded)
            rb.AddForce(moveDirection.normalized * moveSpeed * airMultiplier, ForceMode.Force);

        // Gravity is off on a slope, so the body does not slide down it when no input is given.
        rb.useGravity = !OnSlope();
    }
    private void SpeedControl()
    {
        // Only horizontal speed is capped, and only on slopes: a flat velocity of (6, 8) with
        // moveSpeed 5 becomes (3, 4), and y is kept.
        if(OnSlope() && !exitingSlope)
        {
            Vector3 flatVel = new Vector3(rb.velocity.x, 0f, rb.velocity.z);

            if(flatVel.magnitude > moveSpeed)
            {
                Vector3 limitedVel = flatVel.normalized * moveSpeed;
                rb.velocity = new Vector3(limitedVel.x, rb.velocity.y, limitedVel.z);
            }
        }
    }

    private void Jump()
    {
        // exitingSlope holds off the slope branches until the player lands.
        exitingSlope = true;

        if (isGrounded)
        {
            // Setting y outright gives the same jump height whatever vertical speed the body had.
            rb.velocity = new Vector3(rb.velocity.x, jumpForce, rb.velocity.z);
            AudioUtility.PlayRandomSound(audioSource, jumpSounds);
        }
        
    }

    private void HandleFootsteps()
    {
        if ((horizontalInput != 0 || verticalInput != 0) && isGrounded)
        {
            wandAnim.SetBool("isWalking", true);
            // A step plays once the timer has counted down to zero, and the timer then restarts
            // from footstepInterval. Stopping leaves the timer where it was.
            footstepTimer -= Time.deltaTime;
            if (footstepTimer <= 0)
            {
                PlayFootstepSound();
                footstepTimer = footstepInterval;
            }
        }

        // isWalking stays true in the air while keys are held and only turns false when there is
        // no input.
        if(horizontalInput == 0 && verticalInput == 0)
        {
            wandAnim.SetBool("isWalking", false);
        }
    }

    private void PlayFootstepSound()
    {
        if(isLeftFoot)
        {
            AudioUtility.PlayRandomSound(audioSource, leftFootstepSounds);
        }
        else
        {
            AudioUtility.PlayRandomSound(audioSource, rightFootstepSounds);
        }
        isLeftFoot = !isLeftFoot;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "BossTrigger")
        {
            // Hiding the trigger makes it fire once, and Quill.Update acts only while inBattle is
            // set.
            other.gameObject.SetActive(false);
            quill.inBattle = true;
        }      
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name.Contains("Shards"))
        {
            // After first contact, the player's child collider ignores this shard collider for
            // good.
            Physics.IgnoreCollision(GetComponentInChildren<Collider>(), collision.collider, true);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if(collision.gameObject.layer == 10)
        {
            isGrounded = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.layer == 10)
        {
            isGrounded = false;
        }
    }
}
