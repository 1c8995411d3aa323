/*
 * Mirrors the assigned character's points on a slider every frame, so SetData must be called
 * before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsScript : MonoBehaviour
{
    [SerializeField] private Slider slider;

    private CharacterData _data;
    
    public void SetData(CharacterData data)
    {
        _data = data;
    }
    
    private void Start()
    {
        
    }
    
    private void Update()
    {
        slider.value = _data.points;
    }
}
