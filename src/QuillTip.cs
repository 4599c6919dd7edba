/*
 * The quill's tip trigger: touching the player during a charge (state 3) applies charge damage and
 * returns the boss to idle, and touching a layer-11 object zeroes the boss's speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class QuillTip : MonoBehaviour
{
    public GameObject quill;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && quill.GetComponent<Quill>().anim.GetInteger("state") == 3)
        {       
            Debug.Log("hit");
            quill.GetComponent<Quill>().moveSpeed = 0;
            quill.GetComponent<Quill>().ChargeHit();
            // Setting state 0 here ends the loop in ChargeTowardsPlayer.
            quill.GetComponent<Quill>().ResetIdle();
            StopCoroutine(quill.GetComponent<Quill>().ChargeTowardsPlayer());
        }

        //if it hits a wall
        else if (other.gameObject.layer == 11)
        {
            quill.GetComponent<Quill>().moveSpeed = 0;
        }
    }
}
