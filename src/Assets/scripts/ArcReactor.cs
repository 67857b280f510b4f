/*
 * A paid heat source whose coroutine ticks once a second for as long as the object lives. While
 * its lifetime lasts, each tick shares its heat output among the generators in its plant manager,
 * redraws the life bar, counts the lifetime down and then rechecks positions. At zero it shows the
 * inactive colour and can be renewed for its price. Renewal happens on a tap, or on a tick once
 * tech slot 30 is unlocked, auto replacing is on and there is enough money. A tap on a running
 * reactor opens its info window instead. The touch handler added in Awake is removed in OnDestroy.
 */
using Reactor;
using System.Collections;
using UnityEngine;
using GUI = Reactor.GUI;

public class ArcReactor : Building {
	UniversalPlantManager plantManager;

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
		plantManager = GetComponent<UniversalPlantManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		lifetime = StatsManager.Instance.arcReactor.lifeTime;
		// The life bar runs from x -12.5 when empty to x 0 when full, at the same height;
		// UpdateLifeBar interpolates between these.
		emptyBarPosition = new Vector2(-12.5f, -12.8f); fullBarPosition = new Vector2(0, -12.8f);
		myCollider = GetComponent<Collider2D>();
		TouchEvents.OnTouch += OnTouch;
	}

	void Start() {
		StartCoroutine(ExportHeat());
	}

	void OnDestroy() {
		TouchEvents.OnTouch -= OnTouch;
	}

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch) {
		if(touch.phase == TouchPhase.Ended) {
			// Only a tap that ended on this reactor's own collider, without a drag, counts. It
			// must also come while neither build nor delete mode is on.
			if(canTouch && hit && hit == myCollider && !touchMoved && !GUI.Instance.buildMode && !GUI.Instance.deleteMode) {
				if(lifetime <= 0) {
					if(StatsManager.Instance.money >= StatsManager.Instance.arcReactor.price) {
						spriteRenderer.color = activeColor;
						StatsManager.Instance.money -= StatsManager.Instance.arcReactor.price;
						GUI.Instance.UpdateTexts("MoneyText");
						lifetime = StatsManager.Instance.arcReactor.lifeTime;
						Sound.Instance.PlaceFrameAndRenewSound();
					} else {
						StartCoroutine(GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
					}
				} else {
					InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_ARC_REACTOR"), StatsManager.Instance.arcReactor.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
				}
			}
		}
	}

	IEnumerator ExportHeat() {
		while(true) {
			if(lifetime > 0) {
				spriteRenderer.color = activeColor;
				foreach(GameObject item in plantManager.generators) {
					// Each non-null generator gets an equal share: a production of 90 with
					// generatorsAmount 3 gives 30 to each.
					if(item != null) item.GetComponent<Generator1>().AddHeat(StatsManager.Instance.arcReactor.heatProduction / plantManager.generatorsAmount, gameObject);
				}
				// The bar is drawn before the decrement, so it shows the lifetime at the start of
				// this second.
				UpdateLifeBar();
				lifetime--;
				yield return new WaitForSeconds(1.0f);
				// Positions are rechecked only after an active second's wait, so a reactor that
				// has run out stops rechecking.
				plantManager.CheckPositions();
			} else {
				UpdateLifeBar();
				spriteRenderer.color = inactiveColor;
				// Automatic renewal needs all three conditions: tech slot 30 unlocked, enough
				// money, and auto replacing on. The new lifetime starts producing on the next
				// tick, after the wait.
				if(ResearchGUI.Instance.unlockedTech[30] == 1 && StatsManager.Instance.money >= StatsManager.Instance.arcReactor.price && StatsManager.Instance.autoReplacing) {
					StatsManager.Instance.money -= StatsManager.Instance.arcReactor.price;
					GUI.Instance.UpdateTexts("MoneyText");
					lifetime = StatsManager.Instance.arcReactor.lifeTime;
				}
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	public void UpdateLifeBar() {
		// The casts make this a float ratio. For example, 30 left of 60 gives 0.5, so the bar
		// moves to x -6.25 and gets scale (0.5, 1). Only the width shrinks.
		lifeTimebarTimer = (float)lifetime / (float)StatsManager.Instance.arcReactor.lifeTime;
		barPosition = Vector2.Lerp(emptyBarPosition, fullBarPosition, lifeTimebarTimer);
		barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
