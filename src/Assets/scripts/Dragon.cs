/*
 * Controls the dragon that points to the remove-banner offer. Each frame Update shows or hides the
 * offer panels from haveNewOffer, then copies haveNewOffer from GameData.data.bannerShow, so the
 * panels follow the saved flag one frame later. Tapping the dragon when there is no offer shows a
 * no-offer panel for three seconds. The offer panel itself is driven by Show and Hide animator
 * triggers, and buying goes through MyIAPManager.
 */
using Reactor;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Dragon : MonoBehaviour {
	public bool haveNewOffer = true;

	bool touchMoved = false;
	bool noOfferPanelOpen = false;

	public GameObject newOfferPanel;
	public GameObject noNewOfferPanel;
	public GameObject actualOfferPanel;

	Animator offerPanelAnim;

	void Awake() {
		TouchEvents.OnTouch += OnTouch;
		offerPanelAnim = actualOfferPanel.GetComponent<Animator>();
	}

	void OnDestroy() {
		TouchEvents.OnTouch -= OnTouch;
	}

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch) {
		// Taps over UI are rejected through the EventSystem, and noOfferPanelOpen stops a second
		// tap from starting an overlapping coroutine.
		if(touch.phase == TouchPhase.Ended && !touchMoved && !haveNewOffer && !noOfferPanelOpen && !EventSystem.current.IsPointerOverGameObject() && hit && hit.name == "Dragon") {
			StartCoroutine(ShowNoOfferPanel());
		}
		touchMoved = false;
	}

	// Use this for initialization
	void Start() {
		noNewOfferPanel.SetActive(false);
		newOfferPanel.SetActive(false);
	}

	// Update is called once per frame
	void Update() {
		if(haveNewOffer) {
			// When an offer exists, any visible no-offer panel is closed right away.
			noNewOfferPanel.SetActive(false);
			newOfferPanel.SetActive(true);
		} else {
			newOfferPanel.SetActive(false);
		}

		// This overwrites any value set from outside, so bannerShow from the saved game data
		// decides whether an offer exists.
		if(GameData.data.bannerShow)
			haveNewOffer = true;
		else
			haveNewOffer = false;
	}

	IEnumerator ShowNoOfferPanel() {
		// The flag stays set for the full three seconds, which blocks further taps until the panel
		// closes.
		noOfferPanelOpen = true;
		noNewOfferPanel.SetActive(true);
		yield return new WaitForSeconds(3);
		noNewOfferPanel.SetActive(false);
		noOfferPanelOpen = false;
	}

	public void ShowOffer() {
		offerPanelAnim.SetTrigger("Show");
	}

	public void IAPButton() {
		offerPanelAnim.SetTrigger("Hide");
		// The panel animates out before the purchase request is made.
		MyIAPManager.Instance.Buy_RemoveBanner();
	}

	public void NoButton() {
		offerPanelAnim.SetTrigger("Hide");
	}
}
