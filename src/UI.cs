/*
 * Runs the in-game menus. The pause, game over and game end panels start hidden, and Update then
 * checks every frame whether to freeze time and free the cursor: it does so when a game over or
 * game end panel is showing, or when 1 or Escape is pressed. Button handlers set the animator's
 * Transition flag and play a whoosh sound. After a delay they reload the scene, load the first
 * scene, respawn the player or quit. The coroutine delays use real time, so they still finish
 * while Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour
{
    public GameObject PauseMenu;
    public GameObject GameoverMenu;
    public GameObject GameendMenu;
    public Animator anim;
    public PlayerHealth playerHealth;
    private AudioManager audioManager;
    public Quill quill;

    private void Start()
    {
        if (PauseMenu != null)
        {
            PauseMenu.SetActive(false);
        }

        if (GameoverMenu != null)
        {
            GameoverMenu.SetActive(false);
        }

        if (GameendMenu != null)
        {
            GameendMenu.SetActive(false);
        }

        if (anim != null)
        {
            anim.Play("TransitionIn");
        }

        // Find the AudioManager in the scene
        audioManager = FindObjectOfType<AudioManager>();
    }

    private void Update()
    {
        // The panel checks come before the key test, so an open game over or game end panel takes
        // priority over pausing. GameOver or GameEnd is called again each frame while its panel
        // stays active, which keeps time frozen and the cursor free.
        if (GameoverMenu.activeSelf == true)
        {
            // Unscaled time lets the transition animation keep playing after the next call sets
            // timeScale to 0.
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            GameOver();
        }
        else if (GameendMenu.activeSelf == true)
        {
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            GameEnd();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Escape))
        {
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            Pause();
        }
    }
    void Pause()
    {
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        PauseMenu.SetActive(true);
        Time.timeScale = 0f;
    }
    public void Resume()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PauseMenu.SetActive(false);
        GameendMenu.SetActive(false);
        Time.timeScale = 1f;
    }
    public void Restart()
    {
        // Moves the spawn point back to the first one before the delayed scene reload.
        playerHealth.currentSpawnpoint = playerHealth.firstSpawnpoint;
        anim.SetBool("Transition", true);
        StartCoroutine(RestartAfterDelay(1.0f));
        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    public void Exit()
    {
        Resume();
        Application.Quit();
    }
    public void StartGame()
    {
        anim.SetBool("Transition", true);
        // Invoke counts scaled time, unlike the coroutines, so this 1.5 second delay only runs
        // down while timeScale is above 0.
        Invoke("GoToFirstLevel", 1.5f);
        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    public void GoToFirstLevel()
    {
        SceneManager.LoadScene("Main");
    }
    public void QuitGame()
    {
        anim.SetBool("Transition", true);
        Invoke("AppQuit", 1.5f);
        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    public void AppQuit()
    {
        Debug.Log("Quit Game");
        Application.Quit();
    }
    public void BacktoMainMenu()
    {
        anim.SetBool("Transition", true);
        StartCoroutine(MainMenuAfterDelay(1.0f));
        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    public void GameEnd()
    {
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        GameendMenu.SetActive(true);
        Time.timeScale = 0f;
    }
    public void GameOver()
    {
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        GameoverMenu.SetActive(true);
        Time.timeScale = 0f;
    }
    public void RespawnGame()
    {
        quill.ResetQuill();
        anim.SetBool("Transition", true);
        StartCoroutine(RespawnAfterDelay(1.0f));
        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    private IEnumerator RespawnAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        // Reset to gameplay
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        GameoverMenu.SetActive(false);
        GameendMenu.SetActive(false);
        // Clearing the flag lets the animator leave the transition once the panels are hidden and
        // the player has respawned.
        anim.SetBool("Transition", false);
        playerHealth.Respawn();

        if (audioManager != null)
        {
            audioManager.Play("TransitionWooshReverse");
        }
    }
    private IEnumerator RestartAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        // Time.timeScale is global and is kept across a scene load, so Resume sets it back to 1
        // and relocks the cursor before the active scene is reloaded by name.
        Resume();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    private IEnumerator MainMenuAfterDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        PauseMenu.SetActive(false);
        GameendMenu.SetActive(false);
        Time.timeScale = 1f;
        // Loads build index 0, the first scene in the build settings.
        SceneManager.LoadScene(0);
    }
}
