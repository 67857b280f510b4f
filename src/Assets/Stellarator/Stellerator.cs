/*
 * Runs a stellarator plant: a coroutine ticks each second, splitting heat among the
 * UniversalPlantManager's generators and counting the inherited lifetime down. Once the lifetime
 * is spent, it greys the sprite and may auto-renew. Taps come through the static
 * TouchEvents.OnTouch event: a tap buys a new lifetime for a spent plant or opens the info window
 * for a live one.
 */
using System.Collections;
using UnityEngine;

public class Stellerator : Building {
	private UniversalPlantManager	plantManager;
	public GameObject				lifeBar;
	public Color                    inactiveColor;
	public Color					activeColor;
	private Vector2					barPosition;
	private Vector2					barScale;
	private SpriteRenderer			spriteRenderer;
	private Vector3					cameraStartPoint;
	private Vector3					cameraEndPoint;
	private float					lifeTimebarTimer;
	private bool					canTouch;
	private Collider2D				myCollider;

	private Vector2 pointA;
    private Vector2 pointB;


	/// <summary>
	/// Setup and the touch subscription happen here, before Start launches the heat loop.
	/// </summary>
	void Awake(){   
		plantManager = GetComponent<UniversalPlantManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		lifetime = StatsManager.Instance.stellarator.lifeTime;
        pointA = new Vector2 (-12.5f, -12.8f);
        pointB = new Vector2 (0f, -12.8f);
		myCollider = GetComponent<Collider2D> ();

		// The event is static, so OnDestroy must remove this handler, or a destroyed plant would
		// still be called.
		TouchEvents.OnTouch += OnTouch;
	}

	void OnDestroy(){
		TouchEvents.OnTouch -= OnTouch;
	}

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch){
		// Acts only on a finished, unmoved tap on this plant's own collider, with canTouch set and
		// neither build nor delete mode on.
		if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == gameObject.GetComponent<Collider2D>() && !touchMoved && !Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode) {
            if (lifetime <= 0) {
                if (StatsManager.Instance.money >= StatsManager.Instance.stellarator.price) {
                    spriteRenderer.color = activeColor;
                    StatsManager.Instance.money -= StatsManager.Instance.stellarator.price;
                    Reactor.GUI.Instance.UpdateTexts ("MoneyText");
                    lifetime = StatsManager.Instance.stellarator.lifeTime;
                    Sound.Instance.PlaceFrameAndRenewSound ();
                } else {
                    StartCoroutine (Reactor.GUI.Instance.ShowMessage (StatsManager.languageManager.GetTextValue ("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper ()));
                }
			} else {
                InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_STELLARATOR"), StatsManager.Instance.stellarator.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
			}
		}
	}

	void Start(){
		StartCoroutine (ExportHeat ());
	}
	/// <summary>
	/// Each active pass gives heatProduction / generatorsAmount to each non-null generator, e.g.
	/// 100 over 4 gives 25 each, then draws the bar before the decrement. The loop never exits; it
	/// ends when Unity stops the object's coroutines.
	/// </summary>
	IEnumerator ExportHeat(){
		while (true) {
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;
                foreach (GameObject generator in plantManager.generators)
                {
                    if (generator != null)
                    {
                        generator.GetComponent<Generator1>().AddHeat(StatsManager.Instance.stellarator.heatProduction / plantManager.generatorsAmount, this.gameObject);
                    }
                }
                UpdateLifeBar();
                lifetime--;
				yield return new WaitForSeconds (1f);
                plantManager.CheckPositions();
            }
            else
            {
                UpdateLifeBar();
                spriteRenderer.color = inactiveColor;
                // Auto-renewal needs research flag 26 set to 1, enough money and autoReplacing on;
                // otherwise the plant waits a second and checks again.
                if (ResearchGUI.Instance.unlockedTech[26] == 1 && StatsManager.Instance.money >= StatsManager.Instance.stellarator.price && StatsManager.Instance.autoReplacing)
                {
                    StatsManager.Instance.money -= StatsManager.Instance.stellarator.price;
                    Reactor.GUI.Instance.UpdateTexts ("MoneyText");
                    lifetime = StatsManager.Instance.stellarator.lifeTime;
                }
                yield return new WaitForSeconds(1f);
			}
		}
	}
	/// <summary>
	/// With t = lifetime / lifeTime, clamped by Vector2.Lerp, t = 0.5 puts the bar at x -6.25 with
	/// width scale 0.5; t = 0 gives x -12.5 and zero width.
	/// </summary>
	public void UpdateLifeBar(){
		lifeTimebarTimer = ((float)lifetime / (float)StatsManager.Instance.stellarator.lifeTime);
		barPosition = Vector2.Lerp (pointA, pointB, lifeTimebarTimer);
		barScale = Vector2.Lerp (Vector2.up, Vector2.one, lifeTimebarTimer);
		lifeBar.transform.localPosition = barPosition;
		lifeBar.transform.localScale = barScale;
	}
}
