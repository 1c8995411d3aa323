/*
 * Button handlers for the pause menu: resume and return-to-menu restore normal time scale, and
 * quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public void ResumeButton()
    {
        Time.timeScale = 1;
    }
    
    public void HomeButton()
    {
        SceneManager.LoadScene("MainMenuScene");
        Time.timeScale = 1;
    }
    
    public void QuitButton()
    {
        Application.Quit();
    }
}
