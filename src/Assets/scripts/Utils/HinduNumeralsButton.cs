/*
 * Keeps a saved on/off choice for Hindu numerals in PlayerPrefs and exposes it as a public static
 * flag. The toggle button is shown only while the language code is "ar". A click flips the flag,
 * saves it and re-applies Arabic, so language-change listeners refresh.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HinduNumeralsButton : MonoBehaviour
{
    public Button hinduButton;
    public Image checkImage;
    public TextMeshProUGUI text;

    const string hinduNumeralsText = "أرقام هندية";

    public static bool hinduNumerals;
    const string hinduNumeralsKey = "hindu_numerals";

    void Awake()
    {
        // Loaded in Awake, so the static flag holds the saved choice before any Start runs; a
        // missing key counts as off.
        hinduNumerals = GetHinduNumeralsValue();
    }

    void Start()
    {
        if (LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;

        // The label is a fixed constant and is not looked up through localization.
        text.text = hinduNumeralsText;

        SetupButton();
    }

    void OnChangeLanguage(LanguageManager languageManager)
    {
        SetupButton();
    }

    void SetHinduNumeralsValue(bool value)
    {
        PlayerPrefs.SetInt(hinduNumeralsKey, value ? 1 : 0);
    }

    bool GetHinduNumeralsValue()
    {
        return PlayerPrefs.GetInt(hinduNumeralsKey, 0) == 1;
    }

    void SetupHindu()
    {
        SetHinduNumeralsValue(hinduNumerals);
        StatsManager.languageManager.ChangeLanguage("ar"); //force chnage language to update language text
    }

    void SetupButton()
    {
        checkImage.enabled = hinduNumerals;

        // Visibility depends on the current language code, so OnChangeLanguage re-runs this after
        // every switch.
        hinduButton.gameObject.SetActive(StatsManager.languageCode.Equals("ar"));
    }

    public void HinduButtonClick()
    {
        hinduNumerals = !hinduNumerals;
        SetupHindu();
    }

    void OnDestroy()
    {
        if (LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
    }
}
