/*
 * Runs the character selection screen: each button toggles one character in a list that the first
 * entry of characterDatas always heads, capped at three, and the slot images mirror that list
 * after every change. Confirming copies the list into the shared selection asset and loads the
 * scene for the level number that LevelsStats holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CharacterSelectionManager : MonoBehaviour
{
    /// <summary>
    /// Button i maps to characterDatas[i], so characterButtons must not be longer than
    /// characterDatas.
    /// </summary>
    [SerializeField] Button[] characterButtons; 
    [SerializeField] Image[] selectedSlots; // Slots para mostrar a seleção das personagens
    [SerializeField] Button confirmButton; // Botão para confirmar as seleções
    [SerializeField] CharacterData[] characterDatas; // Lista de todas as personagens disponíveis
    [SerializeField] CharacterSelectionData characterSelectionData;// Data passada entre cenas
    [SerializeField] LevelsStats levelStats;

    private List<CharacterData> selectedCharacters = new List<CharacterData>();
    /// <summary>
    /// The cap includes the always-active character, so at most two others can be added.
    /// </summary>
    private int maxSelections = 3;
    private CharacterData alwaysActiveCharacter;
    private void Start()
    {
        alwaysActiveCharacter = characterDatas[0];
        selectedCharacters.Add(alwaysActiveCharacter);

        for (int i = 0; i < characterButtons.Length; i++)
        {
            // Copying the loop variable gives each listener its own index instead of the final
            // value of i.
            int index = i;
            characterButtons[i].onClick.AddListener(() => OnCharacterButtonClicked(index));
        }

        confirmButton.onClick.AddListener(OnConfirmButtonClicked);
        UpdateSelectedSlots();
    }

    void OnCharacterButtonClicked(int index)
    {
        CharacterData character = characterDatas[index];

        if (character == alwaysActiveCharacter)
        {
            Debug.Log("Esta personagem está sempre ativa e não pode ser desativada.");
            return; 
        }

        if (selectedCharacters.Contains(character))
        {
            selectedCharacters.Remove(character);
        }
        else
        {
            if (selectedCharacters.Count >= maxSelections)
            {
                Debug.Log("Número máximo de seleções atingido.");
                return;
            }
            selectedCharacters.Add(character);
        }

        UpdateSelectedSlots();
    }
    void UpdateSelectedSlots()
    {
        for (int i = 0; i < selectedSlots.Length; i++)
        {
            if (i < selectedCharacters.Count)
            {
                selectedSlots[i].sprite = selectedCharacters[i].characterSprite;
                selectedSlots[i].enabled = true;
            }
            else
            {
                selectedSlots[i].enabled = false;
                selectedSlots[i].sprite = null;
            }
        }
    }
    void OnConfirmButtonClicked()
    {
        if (selectedCharacters.Count < 1)
        {
            Debug.Log("Selecione pelo menos uma personagem antes de confirmar.");
            return;
        }
        
        // A new list is made so later edits here do not change the list the level reads.
        characterSelectionData.selectedCharacters = new List<CharacterData>(selectedCharacters);

        //Vai ver aqui o numero do nivel armazenado depois de clicar nos butoes da cena anterior
        if(levelStats._currentLevel == 0)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Tuturial");

        }
        if(levelStats._currentLevel == 1)
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Level1");
        } 
    }
}
