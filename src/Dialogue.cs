/*
 * Advances the tutorial dialogue whose state is held in PlayerTutorial.
 */
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    public PlayerTutorial playerTutorial;



    /// <summary>
    /// Dialogue numbers 3 and 6 show the current tutorial instead and move the tutorial number on,
    /// stopping at the last one. Otherwise the number goes up, and the matching entry is shown only
    /// if its name holds the next tutorial's label. For example, from dialogue 4 with tutorial 1,
    /// entry index 4 must contain Dialogue_2.
    /// </summary>
    void NextDialogue() {

        if (playerTutorial.currentDialogueNo == 3 || playerTutorial.currentDialogueNo == 6)
        {
            playerTutorial.currentTutorial.SetActive(true);
            playerTutorial.currentTutorial.GetComponent<Animator>().Play("TutorialFade");

            if ((playerTutorial.noOfTutorials - 1) > playerTutorial.currentTutorialNo)
            {
                playerTutorial.currentTutorialNo++;
            }
            playerTutorial.currentDialogueNo++;

        } else { 

                playerTutorial.currentDialogueNo++;

            string nextDialogue = "Dialogue_" + (playerTutorial.currentTutorialNo + 1);

            if (playerTutorial.dialogues[playerTutorial.currentDialogueNo - 1].name.Contains(nextDialogue))
            {
                playerTutorial.dialogues[playerTutorial.currentDialogueNo - 1].SetActive(true);
                playerTutorial.dialogues[playerTutorial.currentDialogueNo - 1].GetComponent<Animator>().Play("DialogueFade");
            }
        }

    }
}
