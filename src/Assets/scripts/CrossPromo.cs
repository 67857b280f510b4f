/*
 * Singleton that shows and hides the cross-promo panel with an Animator. It also sets the GUI's
 * crossPromoOpen flag and can open an external store link.
 */
using UnityEngine;

public class CrossPromo : MonoBehaviour {
	public static CrossPromo Instance;

	Animator anim;
	string crossPromoLink = "https://play.google.com/store/apps/details?id=com.example.zombiecity";

	void Awake() {
		// The last instance to wake becomes the shared Instance used by CrossPromoButton.
		Instance = this;
		anim = GetComponent<Animator>();
	}

	public void ShowCrossPromo() {
		// Each opening is recorded as a GameAnalytics design event before the panel animates in.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("CrossPromoLaunch");
		Reactor.GUI.Instance.crossPromoOpen = true;
		anim.SetTrigger("Show");
	}

	public void HideCrossPromo() {
		Reactor.GUI.Instance.crossPromoOpen = false;
		anim.SetTrigger("Hide");
	}

	public void OKButtonClick() {
		// The link opens first, then the panel is hidden and the GUI flag cleared.
		Application.OpenURL(crossPromoLink);
		HideCrossPromo();
	}
}
