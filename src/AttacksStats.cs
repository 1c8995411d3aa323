/*
 * Asset holding one attack's button image and base damage value.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "AttacksStats", fileName = "AttackStats")]
public class AttacksStats : ScriptableObject
{
    public Sprite attackSprite;
    public float attackDamage;

}
