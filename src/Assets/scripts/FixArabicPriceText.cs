/*
 * Keeps a TextMeshPro price label right for right-to-left languages. The text found at Awake is
 * kept, and on Start and every language change it is shown either unchanged or passed through
 * FixTMProText.Fix when the current culture is right-to-left.
 */
using TMPro;
using UnityEngine;

public class FixArabicPriceText : MonoBehaviour {
	TextMeshProUGUI text;
	string startText;

	void Awake() {
		text = GetComponent<TextMeshProUGUI>();
		// The untouched text is stored so each language change converts from the text found at
		// Awake rather than from an already converted string.
		if(text != null) startText = text.text;
	}

	void Start() {
		SetUpText();
		// The handler is added only if a manager exists at Start; the label still gets one setup
		// either way.
		if(SmartLocalization.LanguageManager.HasInstance)
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
	}

	void OnDestroy() {
		if(SmartLocalization.LanguageManager.HasInstance)
			SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
	}

	void OnChangeLanguage(SmartLocalization.LanguageManager languageManager) {
		SetUpText();
	}

	void SetUpText() {
		if(text != null) text.text = StatsManager.languageManager.CurrentlyLoadedCulture.isRightToLeft ? FixTMProText.Fix(startText) : startText;
	}
}
