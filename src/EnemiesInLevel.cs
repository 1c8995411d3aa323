/*
 * Asset counting the enemies still alive in a level; the count resets to the configured total when
 * the asset is enabled, and each death lowers it, stopping at zero.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "EnemiesInLevel")]
public class EnemiesInLevel : ScriptableObject
{
    [SerializeField] private int enemiesInLevel = 3;
    [SerializeField] private int currentEnemiesInLevel;


    private void OnEnable()
    {
        ResetEnemies();
    }
    public int GetCurrentEnemiesInLevel()
    {
        return currentEnemiesInLevel;
    }

    //  usar isto nos inimigos depois de morrerem
    public void DecrementEnemies()
    {
        if (currentEnemiesInLevel > 0)
        {
            currentEnemiesInLevel--;
        }
    }

    public void ResetEnemies()
    {
        currentEnemiesInLevel = enemiesInLevel;
    }
}
