/*
 * Drives a slime enemy that wanders between the children of waypointParent until the player comes
 * within sightRange. It then plays a detect sound and trigger once and walks toward the player.
 * Start collects the waypoints, picks a target and makes all Enemy-tagged objects ignore each
 * other's colliders. Each frame a sphere check on playerLayer chooses between FollowWaypoints and
 * ChasePlayer, which set the walking and attacking animator flags.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Transform player;
    public LayerMask groundLayer, playerLayer;
    public float moveSpeed = 3f;
    public int health = 3;

    public float distance;

    public Transform waypointParent;
    public Transform[] waypoints;
    public Transform targetWP;
    public int targetWPIndex = 0;

    public bool hasDetected = false;
    public AudioClip slimeDetect;
    public AudioSource audioSource;

    private int noOfWPs = 3;

    public float attackRange = 0.5f;
    public float attackCooldown;
    public bool hasAttacked;

    public float sightRange;
    public bool inSightRange;

    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        getWaypoints();

        //pick first waypoint
        targetWP = waypoints[targetWPIndex];

        //ignore slime collision
        GameObject[] slimeObjects = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i < slimeObjects.Length; i++)
        {
            Collider[] slimecolliders = slimeObjects[i].GetComponentsInChildren<Collider>();
            // j starts at i + 1, so each pair of enemies is handled once.
            for (int j = i + 1; j < slimeObjects.Length; j++)
            {
                Collider[] otherColliders = slimeObjects[j].GetComponentsInChildren<Collider>();
                foreach (Collider a in slimecolliders)
                {
                    foreach (Collider b in otherColliders)
                    {
                        Physics.IgnoreCollision(a, b);
                    }
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject != null && anim != null) { 

            inSightRange = Physics.CheckSphere(transform.position, sightRange, playerLayer);

            if (!inSightRange)
            {
                // Clearing the flag lets the detect sound and trigger play again the next time the
                // player comes into range.
                hasDetected = false;
                FollowWaypoints();
            } else
            {
                if (!hasDetected)
                {
                    if (slimeDetect != null && audioSource != null)
                    {
                        audioSource.PlayOneShot(slimeDetect);
                    }
                    anim.SetTrigger("isDetected");
                    hasDetected = true;
                }

                ChasePlayer();
            }
        }
    }

    void FollowWaypoints()
    {
        distance = Vector3.Distance(transform.position, waypoints[targetWPIndex].position);

        transform.LookAt(targetWP);
        anim.SetBool("isWalking", true);

        // Within 1 unit the waypoint counts as reached, and a new one is picked.
        if (distance > 1)
        {

            Vector3 direction = targetWP.position - transform.position;
            Vector3 directionNormal = direction.normalized;

            transform.Translate(directionNormal * moveSpeed * Time.deltaTime, Space.World);
        }
        else
        {

            int rng = Random.Range(0, noOfWPs);

            // A draw equal to the current index moves on to the next one, wrapping: with 3
            // waypoints and index 2, a draw of 2 becomes 0. With a single waypoint the index stays
            // 0.
            if (rng == targetWPIndex)
            {
                rng = rng + 1;
                if (rng >= noOfWPs)
                {
                    rng = 0;
                }
            }
            targetWPIndex = rng;
            targetWP = waypoints[targetWPIndex];

        }
    }
    void getWaypoints()
    {
        noOfWPs = waypointParent.childCount;
        waypoints = new Transform[noOfWPs];

        //add waypoints
        for (int i = 0; i < noOfWPs; i++)
        {
            waypoints[i] = waypointParent.GetChild(i);
        }

        //random index
        int rng = Random.Range(0, noOfWPs);

        if (rng == targetWPIndex)
        {
            rng = rng + 1;
            if (rng >= noOfWPs)
            {
                rng = 0;
            }
        }
        targetWPIndex = rng;

        //pick random waypoint
        targetWP = waypoints[targetWPIndex];
    }

    void ChasePlayer() {
        if (Vector3.Distance(transform.position, player.position) > attackRange)
        {
            // The look target uses the enemy's own height so it turns without tilting; the move
            // itself goes toward the player's full position.
            Vector3 targetPoint = new Vector3(player.position.x, transform.position.y, player.position.z);

            transform.LookAt(targetPoint);

            transform.position = Vector3.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);
            anim.SetBool("isWalking", true);
            anim.SetBool("isAttacking", false);
        }
        else
        {
            anim.SetBool("isWalking", false);

            // isAttacking is set for one frame only; while hasAttacked holds, later frames in
            // range clear it until ResetAttack runs after attackCooldown seconds.
            if (!hasAttacked)
            {
                hasAttacked = true;
                anim.SetBool("isAttacking", true);
                Invoke("ResetAttack", attackCooldown);
            } else
            {
                anim.SetBool("isAttacking", false);
            }
            
        }
    }

    void ResetAttack()
    {
        hasAttacked = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, sightRange);
    }
}
