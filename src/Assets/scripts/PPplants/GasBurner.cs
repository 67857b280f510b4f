/*
 * Gas burner plant that feeds heat to nearby generators while its lifetime lasts. Awake sets the
 * lifetime from the burner stats and subscribes to touch events. A coroutine started in Start runs
 * once per second, splitting the burner's heat production evenly among plantManager's generators
 * and counting lifetime down. When lifetime reaches zero the sprite turns grey. The burner is
 * refuelled either by a tap that pays the price or automatically when tech 12 is unlocked, money
 * covers the price and auto-replacing is on.
 */
using UnityEngine;
using System.Collections;

public class GasBurner : Building {

	UniversalPlantManager plantManager;
	public GameObject lifeBar;
	public Color inactiveColor = new Color(145f/255f,148f/255f,153f/255f);
	public Color activeColor = new Color(248f/255f,164f/255f,46f/255f);

	Vector2 barPosition;
	Vector2 barScale;
	SpriteRenderer spriteRenderer;
	Vector3 cameraStartPoint;
	Vector3 cameraEndPoint;

	float lifeTimebarTimer;

	bool canTouch;
	Collider2D myCollider;


	void Awake () {
		plantManager = GetComponent<UniversalPlantManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		lifetime = StatsManager.Instance.gasBurner.lifeTime;
		lifeBarStartPoint = new Vector2(-12.5f,-12.8f);
		lifeBarEndPoint = new Vector2(0,-12.8f);
		myCollider = GetComponent<Collider2D>();

		// Paired with the unsubscribe in OnDestroy so a destroyed burner is not left on the static
		// event.
		TouchEvents.OnTouch += OnTouch;
	}

	void OnDestroy(){
		TouchEvents.OnTouch -= OnTouch;
	}

	Vector2 lifeBarStartPoint;
	Vector2 lifeBarEndPoint;

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch){
		// Only a finished, undragged tap on this burner's own collider outside build and delete
		// modes counts; a spent burner is refuelled, a running one opens the info window.
		if (touch.phase == TouchPhase.Ended && canTouch){
			if (hit && hit == gameObject.GetComponent<Collider2D>()){
				if (!touchMoved){
					if (!Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode){
					if (lifetime <= 0){
						if (StatsManager.Instance.money >= StatsManager.Instance.gasBurner.price){
							spriteRenderer.color = activeColor;
							StatsManager.Instance.money -= StatsManager.Instance.gasBurner.price;
							Reactor.GUI.Instance.UpdateTexts("MoneyText");
							lifetime = (float)StatsManager.Instance.gasBurner.lifeTime;
							Sound.Instance.PlaceFrameAndRenewSound();
						}else{
							StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
						}
					}
					else {
						InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_GAS_BURNER"), StatsManager.Instance.gasBurner.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
					}
					}
				}
			}
		}
	}
	void Start(){
		StartCoroutine(ExportHeat());
	}

	// przekazywanie ciepła do generatorów w odległości jednego kwa na 1 wiórek ciepła
	IEnumerator ExportHeat(){
		while (true){
			if (lifetime > 0){
				spriteRenderer.color = activeColor;
				foreach(GameObject generator in plantManager.generators){
					if (generator != null){
						// Each live generator gets heatProduction divided by generatorsAmount;
						// e.g. 12 heat over 3 generators gives 4 each, and null entries for
						// destroyed generators are skipped.
						generator.GetComponent<Generator1>().AddHeat(StatsManager.Instance.gasBurner.heatProduction/plantManager.generatorsAmount, gameObject);
					}
				} // foreach
				// The bar is drawn before the decrement, so it shows the lifetime at the start of
				// this second.
				UpdateLifeBar();
				lifetime--;
				yield return new WaitForSeconds(1);
				plantManager.CheckPositions();
			}
			else{
				UpdateLifeBar();
				spriteRenderer.color = inactiveColor;
				if (ResearchGUI.Instance.unlockedTech[12] == 1 && StatsManager.Instance.money >= StatsManager.Instance.gasBurner.price && StatsManager.Instance.autoReplacing){
					StatsManager.Instance.money -= StatsManager.Instance.gasBurner.price;
					Reactor.GUI.Instance.UpdateTexts("MoneyText");
					lifetime = StatsManager.Instance.gasBurner.lifeTime;
				}
				yield return new WaitForSeconds(1);
			}
		} // while
	} // ienumerator

	public void UpdateLifeBar(){
			// Example: half the lifetime left gives 0.5, placing the bar at (-6.25, -12.8) with x
			// scale 0.5; at zero it sits at x -12.5 with zero width.
			lifeTimebarTimer = (float)lifetime / (float)StatsManager.Instance.gasBurner.lifeTime;
			barPosition = Vector2.Lerp(lifeBarStartPoint, lifeBarEndPoint, lifeTimebarTimer);
			barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
			lifeBar.transform.localPosition = barPosition;
			lifeBar.transform.localScale = barScale;
	}
}
