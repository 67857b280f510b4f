/*
 * Keeps a UI Image showing the flag sprite of the current language. It finds the Image in Awake,
 * subscribes to language changes in Start and applies the current language at once, then
 * unsubscribes on destroy.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FlagImageManager : MonoBehaviour {
	Image image;
	void Awake() {
		image = GetComponent<Image>();
	}

	// Use this for initialization
	void Start() {
		LanguageManager lm = LanguageManager.Instance;
		lm.OnChangeLanguage += OnChangeLanguage;
		OnChangeLanguage(LanguageManager.Instance);
	}

	void OnDestroy() {
		// HasInstance is checked before Instance is touched, so teardown skips the manager once it
		// no longer exists.
		if(LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
	}

	void OnChangeLanguage(LanguageManager languageManager) {
		if(image != null) {
			// Resources.Load returns null when no sprite exists at flags/<languageCode>, and that
			// null is assigned as the sprite.
			image.sprite = Resources.Load<Sprite>("flags/" + LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		}
	}
}
