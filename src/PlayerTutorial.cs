/*
 * Sorts the children of tutorialList by name into tutorial and dialogue arrays in child order,
 * hides them all, and reveals one each time the player enters a trigger tagged Tutorial. At
 * tutorial indexes 2 and 3 a trigger may show a dialogue instead, and the index does not move.
 * Elsewhere the current tutorial fades in and the index advances. Update keeps currentTutorial
 * pointing at tutorials[currentTutorialNo], so at least one tutorial child is needed.
 */
using UnityEngine;

public class PlayerTutorial : MonoBehaviour
{
    public Transform tutorialList;
    public GameObject[] list, tutorials, dialogues;
    /// <summary>
    /// Only currentDialogueNo gets an initializer, so the other three start at 0, and noOfTutorials
    /// and noOfDialogues serve as fill cursors in getTutorials.
    /// </summary>
    public int noOfTutorials, noOfDialogues, currentTutorialNo, currentDialogueNo = 1;
    public GameObject currentTutorial;
    // Start is called before the first frame update
    void Start()
    {
        getTutorials();
    }

    // Update is called once per frame
    void Update()
    {
        currentTutorial = tutorials[currentTutorialNo];
    }

    void getTutorials()
    {
        // Counts first, then allocates, then fills in a separate pass, because arrays cannot grow.
        int tutorialCount = 0, dialogueCount = 0;

        //get no of tutorials
        for(int i = 0; i < tutorialList.childCount; i++)
        {
            if(tutorialList.GetChild(i).gameObject.name.Contains("Tutorial"))
            {
                tutorialCount++;
            }
        }

        //set tutorial array size
        tutorials = new GameObject[tutorialCount];

        dialogueCount = 0;

        for(int i = 0; i < tutorialList.childCount; i++)
        {
            if(tutorialList.GetChild(i).gameObject.name.Contains("Dialogue"))
            {
                dialogueCount++;             
            }
        }

        //set dialogue array size
        dialogues = new GameObject[dialogueCount];

        //populate tutorial arrays
        for(int i = 0; i < tutorialList.childCount; i++)
        {
            if(tutorialList.GetChild(i).gameObject.name.Contains("Tutorial"))
            {
                tutorials[noOfTutorials] = tutorialList.GetChild(i).gameObject;
                noOfTutorials++;
            }
            else if(tutorialList.GetChild(i).gameObject.name.Contains("Dialogue"))
            {
                dialogues[noOfDialogues] = tutorialList.GetChild(i).gameObject;
                noOfDialogues++;
            }

            tutorialList.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Tutorial")
        {
            if(currentTutorialNo == 2 || currentTutorialNo == 3)
            {
                // && binds tighter than ||, so this is true at tutorial 2 with any positive
                // dialogue number, or at tutorial 3 once the dialogue number is above 3. With
                // currentDialogueNo 1 at tutorial 2, dialogues[0] is shown only if its name
                // contains Dialogue_3.
                if(currentDialogueNo > 0 && currentTutorialNo == 2 || currentDialogueNo > 3 && currentTutorialNo == 3)
                {
                    string nextDialogue = "Dialogue_" + (currentTutorialNo + 1);

                    if(dialogues[currentDialogueNo - 1].name.Contains(nextDialogue))
                    {
                        dialogues[currentDialogueNo - 1].SetActive(true);
                        dialogues[currentDialogueNo - 1].GetComponent<Animator>().Play("DialogueFade");
                    }
                }
            }

            else
            {
                currentTutorial.SetActive(true);
                currentTutorial.GetComponent<Animator>().Play("TutorialFade");
                // The index stops at the last entry: with 5 tutorials it goes no higher than 4,
                // and later triggers show that last one again.
                if(noOfTutorials - 1 > currentTutorialNo)
                {
                    currentTutorialNo++;
                }
            }

            // The trigger is hidden so that each one fires once.
            other.gameObject.SetActive(false);
        }
    }
}
