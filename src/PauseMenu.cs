using UnityEngine;

/// <summary>
/// Escape shows the pause panel and stops time; Escape again hides it and lets time run. The goal
/// and ending triggers switch the toggle off for good with pauseTogglePossible.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public bool gameIsPaused;
    public bool pauseTogglePossible = true;
    public GameObject pauseMenuUI;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && pauseTogglePossible == true)
        {
            if (gameIsPaused == true)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        gameIsPaused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        // Scaled time stops, so tweens, waits and the walk hold until the game resumes.
        Time.timeScale = 0f;
        gameIsPaused = true;
    }
}
