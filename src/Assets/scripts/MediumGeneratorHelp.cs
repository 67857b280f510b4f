/*
 * Shows this text only while the button is non-interactable, checked on enable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MediumGeneratorHelp : MonoBehaviour
{
    public Button button;

    void OnEnable()
    {
        GetComponent<TextMeshProUGUI>().enabled = !button.interactable;
    }
}
