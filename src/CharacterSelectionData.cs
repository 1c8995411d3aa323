/*
 * Asset that carries the confirmed character list from the selection scene into the level scenes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterSelectionData", menuName = "ScriptableObjects/CharacterSelectionData", order = 1)]
public class CharacterSelectionData : ScriptableObject
{
    public List<CharacterData> selectedCharacters = new List<CharacterData>();
}
