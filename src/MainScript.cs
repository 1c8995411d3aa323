/*
 * Hides the levels canvas at start and, on any collision with this object, shows it, shows the
 * cursor and pauses time.
 */
using UnityEngine;

public class MainScript : MonoBehaviour
{
    [SerializeField] private GameObject levelsCanvas;

    private void Start()
    {
        levelsCanvas.SetActive(false);
    }
    private void Update()
    {
        
    }

    public void OnCollisionEnter(Collision other)
    {
        levelsCanvas.SetActive(true);
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
        Time.timeScale = 0;
        Debug.Log("dawdaw");

    }

}
