/*
 * Writes the two dropdowns' selected indices to a label on button click, or an error text when no
 * choice has been made.
 */
using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    // ReSharper disable once UnusedMember.Global
    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked here, and a value of -1 or below counts as no
        // selection; for example, values 2 and 0 show "2 - 0".
        text.text = dropdownWithPlaceholder.value <= -1
            ? "Error: Please make a selection"
            : ("Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value);
    }
}
