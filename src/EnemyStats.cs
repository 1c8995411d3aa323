/*
 * Asset with an enemy type's starting life and a damage value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyStats", fileName = "EnemyStats")]
public class EnemyStats : ScriptableObject
{
    public float maxLife;
    public float damage;
}
