/*
 * Copies the bound character's health into the slider every frame; SetData must run before the
 * first Update.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthBarScript: MonoBehaviour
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
        slider.value = _data.health;
    }
}
