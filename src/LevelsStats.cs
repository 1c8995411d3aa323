/*
 * Asset passing the chosen level number to character selection.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "LevelsStats", fileName = "LevelsStats")]
public class LevelsStats : ScriptableObject
{
    public int _currentLevel;
}
