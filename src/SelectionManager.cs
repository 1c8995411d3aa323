/*
 * Scene-wide registry of selected characters, reached through Instance, that switches their
 * selection on and off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectionManager : MonoBehaviour
{
    public static SelectionManager Instance { get; private set; }
    private List<MouseMovement> selectedCharacters = new List<MouseMovement>();

    private void Awake()
    {
        // A second instance logs a warning and removes only this component, leaving its GameObject
        // in place.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("Mais de uma instância de SelectionManager encontrada!");
            Destroy(this);
        }
    }

    /// <summary>
    /// Turns selection off on every listed character before emptying the list.
    /// </summary>
    public void DeselectAll()
    {
        foreach (var character in selectedCharacters)
        {
            character.SetSelected(false);
        }
        selectedCharacters.Clear();
    }

    public void SelectCharacter(MouseMovement character)
    {
        selectedCharacters.Add(character);
        character.SetSelected(true);
    }
}
