/*
 * Drives the level's character side: for each character in the shared selection asset it spawns a
 * model and fills a portrait, health bar, points counter and two attack buttons, slot i matching
 * list entry i. Attack buttons arm attack 1 or 2, SetSelectedCharacter picks which character later
 * queries use, and enemies read the armed attack, that character's position and its points from
 * here. Each frame it records a loss and loads the result scene once every counted character's
 * health is at or below zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DisplaySelectedCharacters : MonoBehaviour
{
    /// <summary>
    /// characterDisplaySlots length sets how many characters are shown; spawnPoints, healthBar and
    /// points need an entry for each shown slot.
    /// </summary>
    [SerializeField] private Image[] characterDisplaySlots; // Slots para mostrar as personagens selecionadas
    [SerializeField] private HealthBarScript[] healthBar;
    [SerializeField] private PointsScript[] points;
    [SerializeField] private Image[] attackDisplaySlots1; // Slots para os botões de ataque 1
    [SerializeField] private Image[] attackDisplaySlots2; // Slots para os botões de ataque 2

    [SerializeField] private CharacterSelectionData characterSelectionData;
    [SerializeField] private Transform[] spawnPoints; // Pontos de spawn para cada personagem

    /// <summary>
    /// Stays null until SetSelectedCharacter is called; attack, position and point queries use it.
    /// </summary>
    private CharacterData _selectedCharacter;

    [SerializeField] private RuntimeAnimatorController animatorController;
    private Animator _animator;

    private List<GameObject> spawnedCharacters = new List<GameObject>(); // Lista para rastrear os personagens spawnados

    /// <summary>
    /// At most one of these is true; both false means no attack is armed.
    /// </summary>
    bool _attack1 = false;
    bool _attack2 = false;

    private void Start()
    {
        
        UpdateCharacterDisplays();
    }
    private void Update()
    {
        //Carregar a cena "AfterLevelScene" quando todas as personagens selecionadas morrem

        var charactersSelected = characterSelectionData.selectedCharacters;

        int countDeadCharacters = 0;

        // Only characters up to the number of display slots are checked, matching how many were
        // spawned.
        for(int i = 0; i < characterDisplaySlots.Length; i++)
        {
            if(i < charactersSelected.Count)
            {
                if(charactersSelected[i].health <= 0)
                {
                    countDeadCharacters++;
                }
            }
        }
        // With three characters this fires only once all three have health at or below zero; an
        // empty list gives 0 equals 0, so the loss is recorded on the first frame.
        if(countDeadCharacters == charactersSelected.Count)
        {
            
            PlayerPrefs.SetInt("LastLevelStatus",1);
            SceneManager.LoadScene("AfterLevelScene");
        }

    }


    public void UpdateCharacterDisplays()
    {
        // Eliminar qualquer modelo 3D anterior que tenha sido spawnado
        foreach (var character in spawnedCharacters)
        {
            // Clearing the earlier models first keeps spawnedCharacters in selection order when
            // this runs again.
            Destroy(character);
        }
        spawnedCharacters.Clear();

        var charactersSelected = characterSelectionData.selectedCharacters;
       
        for (int i = 0; i < characterDisplaySlots.Length; i++)
        {
            if (i < charactersSelected.Count)
            {
                characterDisplaySlots[i].sprite = charactersSelected[i].characterSprite;
                characterDisplaySlots[i].enabled = true;

                // Instanciar o modelo 3D da personagem no ponto de spawn correspondente
                GameObject spawnedCharacter = Instantiate(charactersSelected[i].characterPrefab, spawnPoints[i].position, Quaternion.identity);
                spawnedCharacters.Add(spawnedCharacter); 
                Debug.Log($"Spawned character: {spawnedCharacter.name} at position: {spawnPoints[i].position}");

                if (healthBar[i] != null)
                {
                    // Health is reset to maxHealth only when a health bar exists for the slot;
                    // otherwise the asset keeps whatever health it already had.
                    charactersSelected[i].health = charactersSelected[i].maxHealth;
                    healthBar[i].SetData(charactersSelected[i]);
                }
                if (points[i] != null)
                {
                    // Points start at 3, the same value ResetPoints restores.
                    charactersSelected[i].points = 3;
                    points[i].SetData(charactersSelected[i]);
                }


                //Atualiza os slots de ataque
                UpdateAttackSlots(i, charactersSelected[i]);
            }
            else
            {
                characterDisplaySlots[i].enabled = false;
                ClearAttackSlots(i); // Limpar slots de ataque se não houver personagem selecionada
            }
        }
    }
    /// <summary>
    /// Shows each attack's sprite and rewires its button to arm it; an attack without a sprite
    /// hides its slot, and indices past a slot array are skipped. Each slot needs a Button on its
    /// GameObject.
    /// </summary>
    public void UpdateAttackSlots(int characterIndex, CharacterData characterData)
    {
        // Atualizar slot de ataque 1
        if (characterIndex < attackDisplaySlots1.Length && characterData.attack1.attackSprite != null)
        {
            attackDisplaySlots1[characterIndex].sprite = characterData.attack1.attackSprite;
            attackDisplaySlots1[characterIndex].enabled = true;

            // Removing old listeners first keeps repeated refreshes from stacking callbacks on one
            // button.
            attackDisplaySlots1[characterIndex].GetComponent<Button>().onClick.RemoveAllListeners();
            attackDisplaySlots1[characterIndex].GetComponent<Button>().onClick.AddListener(() => OnAttackButtonClicked(characterIndex, 0));
        }
        else if (characterIndex < attackDisplaySlots1.Length)
        {
            attackDisplaySlots1[characterIndex].enabled = false;
        }

        // Atualizar slot de ataque 2
        if (characterIndex < attackDisplaySlots2.Length && characterData.attack2.attackSprite != null)
        {
            attackDisplaySlots2[characterIndex].sprite = characterData.attack2.attackSprite;
            attackDisplaySlots2[characterIndex].enabled = true;
            attackDisplaySlots2[characterIndex].GetComponent<Button>().onClick.RemoveAllListeners();
            attackDisplaySlots2[characterIndex].GetComponent<Button>().onClick.AddListener(() => OnAttackButtonClicked(characterIndex, 1));
        }
        else if (characterIndex < attackDisplaySlots2.Length)
        {
            attackDisplaySlots2[characterIndex].enabled = false;
        }
    }
    public void ClearAttackSlots(int characterIndex)
    {
        // Limpar slot de ataque 1
        if (characterIndex < attackDisplaySlots1.Length)
        {
            attackDisplaySlots1[characterIndex].enabled = false;
        }

        // Limpar slot de ataque 2
        if (characterIndex < attackDisplaySlots2.Length)
        {
            attackDisplaySlots2[characterIndex].enabled = false;
        }
    }
    /// <summary>
    /// attackIndex 0 arms attack 1 and any other value arms attack 2; characterIndex only feeds the
    /// log.
    /// </summary>
    void OnAttackButtonClicked(int characterIndex, int attackIndex)
    {
        Debug.Log($"Attack button {attackIndex} clicked for character: {characterSelectionData.selectedCharacters[characterIndex].name}");
        if (attackIndex == 0) Attack1(); else Attack2();
    }

    /// <summary>
    /// Hides every slot, then shows the given character's attacks in slot 0 of each array; those
    /// buttons log character index 0 whatever is passed, and null leaves all slots hidden.
    /// </summary>
    public void UpdateAttackSlotsForSelectedCharacter(CharacterData characterData)
    {
        //Limpar slots de attack antes de atualizar
        for (int i = 0; i < attackDisplaySlots1.Length; i++)
        {
            attackDisplaySlots1[i].enabled = false;
        }
        for (int i = 0; i < attackDisplaySlots2.Length; i++)
        {
            attackDisplaySlots2[i].enabled = false;
        }

        //Atualiza os slots com o persona correta
        if (characterData != null)
        {
            if (characterData.attack1.attackSprite != null)
            {
                attackDisplaySlots1[0].sprite = characterData.attack1.attackSprite;
                attackDisplaySlots1[0].enabled = true;
                attackDisplaySlots1[0].GetComponent<Button>().onClick.RemoveAllListeners();
                attackDisplaySlots1[0].GetComponent<Button>().onClick.AddListener(() => OnAttackButtonClicked(0, 0));
            }

            if (characterData.attack2.attackSprite != null)
            {
                attackDisplaySlots2[0].sprite = characterData.attack2.attackSprite;
                attackDisplaySlots2[0].enabled = true;
                attackDisplaySlots2[0].GetComponent<Button>().onClick.RemoveAllListeners();
                attackDisplaySlots2[0].GetComponent<Button>().onClick.AddListener(() => OnAttackButtonClicked(0, 1));
            }
        }
    }
    public void SetSelectedCharacter(CharacterData characterData)
    {
        _selectedCharacter = characterData;
        
    }
    public void Attack1()
    {
        _attack1 = true;
        _attack2 = false;
    }
    public void Attack2()
    {
        _attack2 = true;
        _attack1 = false;
    }

    /// <summary>
    /// Returns the selected character's armed attack, e.g. attack2 after Attack2, or null when
    /// nothing is armed; a selected character must be set before an attack is armed.
    /// </summary>
    public AttacksStats AttackSelected()
    {
        if (_attack1)
        {
            return _selectedCharacter.attack1;
        }
        else if (_attack2)
        {
            return _selectedCharacter.attack2;
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// Finds the selected character's index in the selection list and reads the spawned model at
    /// that index, e.g. the second entry uses the second model.
    /// </summary>
    public Vector3 GetSelectedCharacterPosition()
    {
        // spawnedCharacters follows the order of the selected characters.
        return spawnedCharacters[characterSelectionData.selectedCharacters.IndexOf(_selectedCharacter)].transform.position;
    }
    //Usada para quando o jogador clica num enimigo do personagem selecionado
    //usado para verificar os pontos do xaracter
    public CharacterData GetSelectedCharacter()
    {
        return _selectedCharacter;
    }

    /// <summary>
    /// Called after an attack resolves, so further enemy clicks do nothing until another attack is
    /// armed.
    /// </summary>
    public void DeselectAttack()
    {
        _attack1 = false;
        _attack2 = false;
    }
    public void TakePoint(int num)
    {
        _selectedCharacter.points -= num;
    }


    /// <summary>
    /// Sets points back to 3 for each shown character, bounded by both the slot count and the list
    /// length.
    /// </summary>
    public void ResetPoints()
    {
        var charactersSelected = characterSelectionData.selectedCharacters;

        for (int i = 0; i < characterDisplaySlots.Length && i < charactersSelected.Count; i++)
        {
           charactersSelected[i].points = 3;
        }
    }
}
