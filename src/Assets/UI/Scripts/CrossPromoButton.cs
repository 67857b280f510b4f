/*
 * Button handler that calls the GUI's more panel, then shows the cross-promo panel.
 */
using UnityEngine;

public class CrossPromoButton : MonoBehaviour {
	void Awake() {

	}

	public void ShowCrossPromo() {
		Reactor.GUI.Instance.MorePanel();
		CrossPromo.Instance.ShowCrossPromo();
	}
}
