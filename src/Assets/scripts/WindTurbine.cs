/*
 * A paid power source whose coroutine ticks once a second. While lifetime lasts, each tick adds
 * the turbine's power production to StatsManager, counts the lifetime down and redraws the life
 * bar. At zero it shows the inactive colour. A tap renews it for its price, and counts
 * achiv_windTurbineClicks. A tick renews it instead once tech slot 3 is unlocked, auto replacing
 * is on and money suffices. Tick renewals are not counted. A tap on a running turbine does
 * nothing. The touch handler added in Awake is removed in OnDestroy.
 */
using Reactor;
using System.Collections;
using UnityEngine;
using GUI = Reactor.GUI;

public class WindTurbine : Building {
	public GameObject lifeBar;

	public Color inactiveColor;
	public Color activeColor;

	Vector2 barPosition;
	Vector2 barScale;

	SpriteRenderer spriteRenderer;

	float lifeTimebarTimer;

	Collider2D myCollider;

	Vector2 emptyBarPosition;
	Vector2 fullBarPosition;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		lifetime = StatsManager.Instance.windTurbine.lifeTime;
		emptyBarPosition = new Vector2(-12.5f, -12.8f); fullBarPosition = new Vector2(0, -12.8f);
		myCollider = GetComponent<Collider2D>();
		TouchEvents.OnTouch += OnTouch;
	}

	void Start() {
		StartCoroutine(ProducePower());
	}

	void OnDestroy() {
		TouchEvents.OnTouch -= OnTouch;
	}

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch) {
		if(touch.phase == TouchPhase.Ended) {
			// Only an undragged tap that ended on this turbine's collider counts, and only outside
			// build and delete modes.
			if(canTouch && hit && hit == myCollider && !touchMoved && !GUI.Instance.buildMode && !GUI.Instance.deleteMode) {
				if(lifetime <= 0) {
					if(StatsManager.Instance.money >= StatsManager.Instance.windTurbine.price) {
						spriteRenderer.color = activeColor;
						StatsManager.Instance.money -= StatsManager.Instance.windTurbine.price;
						GUI.Instance.UpdateTexts("MoneyText");
						lifetime = StatsManager.Instance.windTurbine.lifeTime;
						StatsManager.Instance.achiv_windTurbineClicks++;
						// Redrawn at once so the bar refills on the tap instead of on the next
						// tick.
						UpdateLifeBar();
						Sound.Instance.PlaceFrameAndRenewSound();
					} else {
						StartCoroutine(GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
					}
				}
			}
		}
	}

	IEnumerator ProducePower() {
		while(true) {
			if(lifetime > 0) {
				spriteRenderer.color = activeColor;
				StatsManager.Instance.AddPower(StatsManager.Instance.windTurbine.powerProduction);
				lifetime--;
				// The bar is drawn after the decrement, so a turbine with 1 second left produces
				// once and then shows an empty bar on the same tick.
				UpdateLifeBar();
			} else {
				UpdateLifeBar();
				spriteRenderer.color = inactiveColor;
				// A renewed lifetime starts producing on the next tick, after the wait below.
				if(ResearchGUI.Instance.unlockedTech[3] == 1 && StatsManager.Instance.money >= StatsManager.Instance.windTurbine.price && StatsManager.Instance.autoReplacing) {
					StatsManager.Instance.money -= StatsManager.Instance.windTurbine.price;
					GUI.Instance.UpdateTexts("MoneyText");
					lifetime = StatsManager.Instance.windTurbine.lifeTime;
				}
			}
			// Both branches share this one-second wait, so power, lifetime and auto renewal all
			// advance per second.
			yield return new WaitForSeconds(1.0f);
		}
	}

	public void UpdateLifeBar() {
		lifeTimebarTimer = (float)lifetime / (float)StatsManager.Instance.windTurbine.lifeTime;
		barPosition = Vector2.Lerp(emptyBarPosition, fullBarPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
