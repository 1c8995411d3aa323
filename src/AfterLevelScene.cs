/*
 * Shows the victory or loss panel from the outcome the level scenes stored in PlayerPrefs, raises
 * the unlock counter after a win, and returns to the base scene on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AfterLevelScene : MonoBehaviour
{
    [SerializeField] private GameObject victoryPanel;
    [SerializeField] private GameObject lostPanel;
    void Start()
    {
        
        if(PlayerPrefs.GetInt("LastLevelStatus") == 0)
        {
            victoryPanel.SetActive(true);
            lostPanel.SetActive(false);

            int levelCompleted = PlayerPrefs.GetInt("LastLevelNumber",0);
            // Only ever raises the unlock value, so replaying an earlier level never lowers it.
            if(levelCompleted > PlayerPrefs.GetInt("UnlockedLevel"))
            {
                PlayerPrefs.SetInt("UnlockedLevel",levelCompleted);

            }
        }
        else
        {

            victoryPanel.SetActive(false);
            lostPanel.SetActive(true);
        }
        
    }

    public void BackToBaseButton()
    {
       SceneManager.LoadScene("BaseScene");
    }
    
}
