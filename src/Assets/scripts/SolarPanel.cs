/*
 * Runs a solar panel building. Each second while lifetime is above zero, it splits heat production
 * evenly among its plant manager's generators, counts lifetime down and updates the life bar. Once
 * expired it shows the inactive colour, and it renews automatically when tech 6 is unlocked,
 * auto-replacing is on and money suffices. Tapping an expired panel renews it for the panel price,
 * and tapping a live one opens the info window.
 */
using System.Collections;
using UnityEngine;

public class SolarPanel : Building {

    UniversalPlantManager plantManager;

    public GameObject lifeBar;
    public Color inactiveColor;
    public Color activeColor;

    /// <summary>
    /// Bar anchors: empty sits at x -12.5 and full at x 0, both at y -12.8.
    /// </summary>
    private Vector2 emptyBarPosition;
    private Vector2 fullBarPosition;

    private Vector2 barPosition;
    private Vector2 barScale;
    SpriteRenderer spriteRenderer;


    private Vector3 cameraStartPoint;
    private Vector3 cameraEndPoint;

    private float lifeTimebarTimer;


    bool canTouch;

    Collider2D myCollider;

    void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // A new panel starts with the full lifetime from the stats.
        lifetime = StatsManager.Instance.solarPanel.lifeTime;
        emptyBarPosition = new Vector2(-12.5f, -12.8f);
        fullBarPosition = new Vector2(0f, -12.8f);
        myCollider = GetComponent<Collider2D>();
        // OnDestroy removes this handler again, so destroyed panels stop getting touch events.
        TouchEvents.OnTouch += OnTouch;
    }

    void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }

    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch)
        {
            if (hit)
            {
                if (hit == gameObject.GetComponent<Collider2D>())
                {
                    // Acts only on a tap that ended on this collider without moving, and only
                    // outside build and delete modes.
                    if (!touchMoved && !Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode)
                    {
                        if (lifetime <= 0)
                        {
                            if (StatsManager.Instance.money >= StatsManager.Instance.solarPanel.price)
                            {
                                spriteRenderer.color = activeColor;
                                // Manual renewal charges the price, refreshes the money text and
                                // restores the full lifetime.
                                StatsManager.Instance.money -= StatsManager.Instance.solarPanel.price;
                                Reactor.GUI.Instance.UpdateTexts("MoneyText");
                                lifetime = StatsManager.Instance.solarPanel.lifeTime;
                                Sound.Instance.PlaceFrameAndRenewSound();
                            }
                            else
                            {
                                StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                            }
                        }
                        else
                        {
                            InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_SOLAR_PANEL"), StatsManager.Instance.solarPanel.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
                        }
                    }
                }
            }
        }
    }

    void Start ()
    {
        StartCoroutine(ExportHeat());
	}

    IEnumerator ExportHeat()
    {
        while(true)
        {
            if (lifetime > 0)
            {
                UpdateLifeBar();
                spriteRenderer.color = activeColor;
                foreach (GameObject item in plantManager.generators)
                {
                    if (item != null)
                    {
                        // Heat is divided by generatorsAmount, for example 12 across 3 generators
                        // gives 4 each. Null entries are skipped but still counted in
                        // generatorsAmount.
                        item.GetComponent<Generator1>().AddHeat(StatsManager.Instance.solarPanel.heatProduction / plantManager.generatorsAmount, gameObject);
                    }
                }
                lifetime--;
                yield return new WaitForSeconds(1);
                // Runs after each one-second wait to refresh the generators before the next tick.
                plantManager.CheckPositions();
            }
            else
            {
                UpdateLifeBar();
                spriteRenderer.color = inactiveColor;
                if (ResearchGUI.Instance.unlockedTech[6] == 1)
                {
                    if(StatsManager.Instance.money >= StatsManager.Instance.solarPanel.price)
                    {
                        if(StatsManager.Instance.autoReplacing)
                        {
                            // Auto-renewal needs the unlocked tech, enough money and the
                            // autoReplacing setting. It charges the same price as a manual
                            // renewal.
                            StatsManager.Instance.money -= StatsManager.Instance.solarPanel.price;
                            Reactor.GUI.Instance.UpdateTexts("MoneyText");
                            lifetime = StatsManager.Instance.solarPanel.lifeTime;
                        }
                    }
                }
                
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void UpdateLifeBar()
    {
        // Fraction of life left. For 30 of 60 seconds this gives 0.5, so the bar moves to x -6.25
        // and scales to (0.5, 1). Vector2.Lerp clamps the fraction to 0..1.
        lifeTimebarTimer = (float)lifetime / (float)StatsManager.Instance.solarPanel.lifeTime;
        barPosition = Vector2.Lerp(emptyBarPosition, fullBarPosition, lifeTimebarTimer);
        barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
