/*
 * Asset describing one playable character; health and points are changed during play, so every
 * reference to the same asset sees those changes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterData", menuName = "ScriptableObjects/CharacterData", order = 1)]
public class CharacterData : ScriptableObject
{
    public Sprite characterSprite; // Imagem do personagem
    public GameObject characterPrefab; // Modelo 3D do personagem
    public AttacksStats attack1; 
    public AttacksStats attack2;
    public float health;
    public float maxHealth;
    public float points;

    public float maxDistance;
}
