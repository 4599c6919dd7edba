/*
 * Receives animation events and forwards them to the Quill component on the quill object. It
 * repeats Quill's charge, slow-down and reset-idle steps, applies stab damage to the player, and
 * shows the end-game menu, which Start hides.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuillAnimation : MonoBehaviour
{
    public GameObject quill, player;
    public GameObject gameEndMenu;

    private void Start()
    {
        gameEndMenu.SetActive(false);
    }
    void ChargeAnim()
    {
        quill.GetComponent<Quill>().anim.SetInteger("state", 3);
    }

    void SlowDown()
    {
        quill.GetComponent<Quill>().slowingDown = true;
    }

    void ResetIdle()
    {
        quill.GetComponent<Quill>().hasAttacked = false;
        quill.GetComponent<Quill>().slowingDown = false;
        quill.GetComponent<Quill>().hasHit = true;
        //idle animation
        quill.GetComponent<Quill>().anim.SetInteger("state", 0);
    }

    public void StabHit()
    {
        Debug.Log(player.GetComponent<PlayerHealth>().currentPlayerHP);
        // Subtracts stabDamage, or sets HP to 0 when HP is smaller: 2 HP against a stab of 3 gives
        // 0.
        if (player.GetComponent<PlayerHealth>().currentPlayerHP >= quill.GetComponent<Quill>().stabDamage)
        {
            player.GetComponent<PlayerHealth>().currentPlayerHP -= quill.GetComponent<Quill>().stabDamage;
            Debug.Log(player.GetComponent<PlayerHealth>().currentPlayerHP);
        }

        else
        {
            player.GetComponent<PlayerHealth>().currentPlayerHP = 0;
        }

        player.GetComponent<PlayerHealth>().PlayHurtVignette();
    }

    void EndGame()
    {
        gameEndMenu.SetActive(true);
    }
}
