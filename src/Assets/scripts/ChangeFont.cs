/*
 * Swaps a TextMeshPro label's font and material to match the current language. Setup strips
 * bracketed, quoted and parenthesised parts from material names. It then finds where this label's
 * material sits in the standard list, and that index picks the matching material from the other
 * language's list. Start has to run Setup before it subscribes and applies once, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;

public class ChangeFont : MonoBehaviour
{
    TextMeshProUGUI text;
    int currentMaterial;
    Material startMaterial;
    string suffix;
    /// <summary>
    /// Removes any [..], "..", '..' or (..) span, so a ToString result like "Foo (Instance)
    /// (UnityEngine.Material)" reduces to "Foo".
    /// </summary>
    string regex = @"(\[.*\])|(\"".*\"")|('.*')|(\(.*\))";
    bool setup;

    void Setup()
    {
        text = GetComponent<TextMeshProUGUI>();
        string ourMaterial = Regex.Replace(text.fontMaterial.ToString(), regex, string.Empty).Trim();
        // If no name matches, currentMaterial stays 0, and the first material of each list is
        // used.
        for (int i = 0; i < FontsAssets.Instance.standardMaterials.Count; i++)
        {
            string otherMaterial = Regex.Replace(FontsAssets.Instance.standardMaterials[i].ToString(), regex, string.Empty).Trim();
            if (ourMaterial.Equals(otherMaterial))
            {
                currentMaterial = i;
                break;
            }
        }
    }

    void Start()
    {
        Setup();
        SmartLocalization.LanguageManager.Instance.OnChangeLanguage += Instance_OnChangeLanguage;
        Instance_OnChangeLanguage(SmartLocalization.LanguageManager.Instance);
    }

    void OnDestroy()
    {
        if (SmartLocalization.LanguageManager.HasInstance)
            SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= Instance_OnChangeLanguage;
    }

    void Instance_OnChangeLanguage(SmartLocalization.LanguageManager thisLanguageManager)
    {
        // Guards against events that arrive before Setup has assigned text.
        if(text == null)
        {
            return;
        }
        // The font follows the static StatsManager.languageCode, not the manager passed in.
        switch (StatsManager.languageCode)
        {
            case "ar":
                text.font = FontsAssets.Instance.arabicFont;
                text.fontMaterial = FontsAssets.Instance.arabicMaterials[currentMaterial];
                break;
            case "ko":
                text.font = FontsAssets.Instance.koreanFont;
                text.fontMaterial = FontsAssets.Instance.koreanMaterials[currentMaterial];
                break;
            case "ru":
            case "uk":
            case "bg":
                text.font = FontsAssets.Instance.russianFont;
                text.fontMaterial = FontsAssets.Instance.russianMaterials[currentMaterial];
                break;
            case "zh-CN":
            case "zh-TW":
            case "zh":
                text.font = FontsAssets.Instance.chineseFont;
                text.fontMaterial = FontsAssets.Instance.chineseMaterials[currentMaterial];
                break;
            case "he":
                text.font = FontsAssets.Instance.hebrewFont;
                text.fontMaterial = FontsAssets.Instance.hebrewMaterials[currentMaterial];
                break;
            case "th":
                text.font = FontsAssets.Instance.thaiFont;
                text.fontMaterial = FontsAssets.Instance.thaiMaterials[currentMaterial];
                break;
            // Any other code falls back to the standard font. When that font is already set, the
            // material is left untouched as well.
            default:
                if(text.font != FontsAssets.Instance.standardFont)
                {
                    text.font = FontsAssets.Instance.standardFont;
                    text.fontMaterial = FontsAssets.Instance.standardMaterials[currentMaterial];
                }
                break;
        }
    }
}
