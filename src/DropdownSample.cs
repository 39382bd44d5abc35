/*
 * On button click, writes both dropdowns' selected indices to the label, or shows an error.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;


public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;


    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked. For example, values 2 and 0 show "2 - 0".
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString()
            : "Error: Please make a selection";
    }
}
