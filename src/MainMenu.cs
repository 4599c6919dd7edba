/*
 * Button handlers set the Animator's "Transition" flag, then after 1.5 seconds load build scene 1
 * or quit; the AudioManager is looked up once in Start, and the start sound plays only if one was
 * found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public Animator anim;

    private AudioManager audioManager;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();

        if (audioManager == null)
        {
            Debug.LogError("AudioManager not found in the scene.");
        }
    }

    // start game through UI buttons
    public void StartGame()
    {
        anim.SetBool("Transition", true);
        // Invoke finds the method by its name string, so renaming GoToFirstLevel or AppQuit
        // quietly stops the delayed call.
        Invoke("GoToFirstLevel", 1.5f);

        if(audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }

    public void GoToFirstLevel()
    {
        SceneManager.LoadScene(1);
    }

    // quit game through UI buttons
    public void QuitGame()
    {
        anim.SetBool("Transition", true);
        Invoke("AppQuit", 1.5f);
    }

    public void AppQuit()
    {
        Debug.Log("Quit Game");
        Application.Quit();
    }
}
