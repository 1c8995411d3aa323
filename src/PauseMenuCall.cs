/*
 * Toggles the pause menu with Escape, freezing time with a timeScale of 0 and freeing the cursor
 * while the menu is shown, then locking and hiding the cursor and resuming time when it is closed.
 */
using UnityEngine;

public class PauseMenuCall : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenu;
    
    /// <summary>
    /// Set on key down and cleared on key up, so one press toggles the menu only once.
    /// </summary>
    private bool _escapeKeyPressed;
    
    private void Start()
    {
        
    }
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_escapeKeyPressed)
        {
            _escapeKeyPressed = true;
            
            if (pauseMenu.activeSelf)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                pauseMenu.SetActive(false);
                Time.timeScale = 1;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
                pauseMenu.SetActive(true);
                Time.timeScale = 0;
            }
        }

        // ReSharper disable once InvertIf
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            _escapeKeyPressed = false;
        }
    }
}
