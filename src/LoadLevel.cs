using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns the first UnlockedLevel child buttons of levelButtons on and all others off.
/// </summary>
public class LoadLevel : MonoBehaviour
{
    [SerializeField] private GameObject levelButtons;
    [SerializeField] private LevelsStats levelsStats;
    private Button[] buttons;

    //Vamos buscar os butoes aos scriptables
    private void Awake()
    {
        ButtonsToArray();

        // Any stored progress above zero is forced to 2, regardless of the value saved.
        if(PlayerPrefs.GetInt("UnlockedLevel") > 0)
        {
            PlayerPrefs.SetInt("UnlockedLevel",2);
        }

        // The default of 1 applies only when the key is missing; a saved 0 keeps every button
        // disabled.
        int unlockedLevel = PlayerPrefs.GetInt("UnlockedLevel",1);

        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = false; 
        }

        // Throws if unlockedLevel exceeds the number of buttons.
        for(int i = 0; i < unlockedLevel; i++)
        {
            buttons[i].interactable = true;
        }
    }


    //Depois destas duas funções que atribuiram o valor ao scriptable
    //Dirijem-te a pagina das personagens e depois dos personagens escolhidos vais ver o scriptable para ver o currentlevel 
    public void LoadSelectCaracterByTutorial()
    {
        //Buscar a cena dos personagens
        //Store a numero na variavel do nivel
        levelsStats._currentLevel = 0;
        SceneManager.LoadScene("CharacterSelectionScene");

    }
    public void LoadSelectCaracterByLevel1()
    {
        //Buscar a cena dos personagens
        //Store a numero na variavel do nivel
        levelsStats._currentLevel = 1;
        SceneManager.LoadScene("CharacterSelectionScene");

    }


    private void ButtonsToArray()
    {
        int numberButtons = levelButtons.transform.childCount;
        buttons = new Button[numberButtons];

        for(int i = 0; i < numberButtons; i++)
        {
            // Child order in the hierarchy sets the level order.
            buttons[i] = levelButtons.transform.GetChild(i).gameObject.GetComponent<Button>();
        }
    }
}
