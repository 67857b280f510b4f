/*
 * Runs a repeating timed gift: a coroutine counts a timer down once per second, and when it
 * reaches zero the gift becomes tappable and a notification is shown. Update keeps the countdown
 * label, tap hint and gift animation in step with that state and records the highest money gain
 * seen. Tapping pays a prize scaled by that peak gain. Closing the panel rearms the timer and
 * restarts the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class GiftSystem : MonoBehaviour {

	public static GiftSystem Instance;
	public GameObject giftPanel;
	public GameObject giftImage;
	public GameObject tapTxt;
	public GameObject prizePanel;
	public TextMeshProUGUI titleTxt;
	public TextMeshProUGUI counter1Txt;
	public TextMeshProUGUI prizeTxt;
	Animator giftAnimator;
	Animator giftPanelAnim;
	public Button giftButton;
	/// <summary>
	/// Seconds left until the next gift; starts between 90 and 120 and is reset to 100..139 after
	/// each gift.
	/// </summary>
	public float timer;
	bool giftAvailable;
	bool giftTapped;
	/// <summary>
	/// Highest currentMoneyGain seen in any frame; it is never lowered, so prizes follow the peak
	/// rather than the current rate.
	/// </summary>
	public double maxGain;

	bool counter1Active;

	void Awake () {
		Instance = this;
		timer = Random.Range(90f, 120f);
		giftAnimator = giftImage.GetComponent<Animator>();
		giftPanelAnim = giftPanel.GetComponent<Animator>();
	}
	
	void Start () {
		counter1Txt.gameObject.SetActive(false);
		prizePanel.SetActive(false);

		StartCoroutine(Counter());
		counter1Txt.gameObject.SetActive(true);
		counter1Active = true;
	}

	void Update () {
	
		if (giftAvailable){
			counter1Txt.gameObject.SetActive(false);
			
			if (!giftTapped){
				tapTxt.SetActive(true);
			}
		}else{
			if (counter1Active){
				counter1Txt.gameObject.SetActive(true);
			}
			tapTxt.SetActive(false);
		}

		if (giftImage.activeInHierarchy){
			giftAnimator.SetBool("GAvailable", giftAvailable);
		}

		// Example: a timer of 125 gives 2 minutes and 5 seconds, shown as 02:05.
		float minutes = Mathf.Floor(timer / 60);
		float seconds = Mathf.Floor(timer % 60);
		counter1Txt.text = minutes.ToString("00")+":"+seconds.ToString("00");

		if (Reactor.GUI.Instance.currentMoneyGain > maxGain){
			maxGain = Reactor.GUI.Instance.currentMoneyGain;
		}
	}

	IEnumerator Counter () {
		// The loop exits once the gift becomes available, so each countdown needs its own
		// coroutine, which ClosePanel starts.
		while (!giftAvailable){
			yield return new WaitForSeconds(1);
			timer--;
			if (timer <= 0){
				giftAvailable = true;
				giftButton.interactable = true;
				NotifySystem.instance.ShowNotification(NotifySystem.NotifyType.Gift);
			}	
		}
	}

	public void ClickOkButton(){
	}

	public void OpenPanel(){
		Reactor.GUI.Instance.giftPanelOpen = true;
		giftPanelAnim.SetTrigger("Show");
	}

	public void TapOnGift(){
		if (!giftAvailable){
			return;
		}
		giftButton.interactable = false;
		giftTapped = true;
		giftAnimator.SetTrigger("Tap");
		Invoke("PrizePanelSetActive", 0.5f);
		timer = Random.Range(100, 140);
		tapTxt.SetActive(false);
		Sound.Instance.SellSound();
	
		// Integer Random.Range excludes the upper bound: a peak gain of 20 or less pays 150..299,
		// otherwise maxGain times 20..99, e.g. maxGain 50 pays 1000..4950.
		if (maxGain <= 20){
			double prize = Random.Range(150, 300);
			prizeTxt.text = "+" + Reactor.GUI.Instance.IntegerSystem(prize, true);
			StatsManager.Instance.money += prize;
		}else{
			double prize = maxGain*Random.Range(20, 100);
			prizeTxt.text = "+ " + Reactor.GUI.Instance.IntegerSystem(prize, true);
			StatsManager.Instance.money += prize;
		}
	}

	void PrizePanelSetActive(){
		prizePanel.SetActive(true);
	}

	public void ClosePanel(){
		Reactor.GUI.Instance.giftPanelOpen = false;
		prizePanel.SetActive(false);
		giftPanelAnim.SetTrigger("Hide");
		timer = Random.Range(100, 140);
		giftButton.interactable = false;
		// Cleared before StartCoroutine because the new coroutine checks giftAvailable at once and
		// would end immediately if it were still true.
		giftAvailable = false;
		StartCoroutine(Counter());
		giftTapped = false;
	}
}
