/*
 * A reactor building that, while its lifetime is above zero, sends heat each second to the
 * neighbouring generators found by the UniversalPlantManager on the same object, and lowers its
 * lifetime by one per tick. Tapping it while empty buys a refill at the StatsManager price;
 * tapping it while running opens the info window. With tech 28 unlocked, auto-replacing on and
 * enough money, ExportHeat refills it without a tap. The life bar slides and shrinks with the
 * fraction of lifetime left.
 */
using UnityEngine;
using System.Collections;
using Reactor;
using GUI = Reactor.GUI;

public class UFOReactor : Building
{
    /// <summary>
    /// Component on the same object that supplies generators, generatorsAmount and
    /// sumEffectiveness.
    /// </summary>
    private UniversalPlantManager plantManager;

    public GameObject lifeBar;

    public Color inactiveColor; // kolor lampki, gdy elektrownia nie dziala

    public Color activeColor; // kolor lampki, gdy elektrownia jest wlaczona

    private Vector2 barPosition;

    private Vector2 barScale;

    private SpriteRenderer spriteRenderer;

    private Vector3 cameraStartPoint;

    private Vector3 cameraEndPoint;

    /// <summary>
    /// Holds the fraction of lifetime left, from 0 (empty) to 1 (full).
    /// </summary>
    private float lifeTimebarTimer;

    private bool canTouch;

    private Collider2D myCollider;

    private Vector2 barEmptyPosition;

    private Vector2 barFullPosition;

    #region Awake OnDestroy
    private void Awake()
    {
        plantManager = GetComponent<UniversalPlantManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // A newly placed reactor starts with a full lifetime.
        lifetime = StatsManager.Instance.ufoReactor.lifeTime;

        // As lifetime drains, the bar's local x moves from 0 (full) to -12.5 (empty) at the same
        // height.
        barEmptyPosition = new Vector2(-12.5f, -12.8f);
        barFullPosition = new Vector2(0f, -12.8f);

        myCollider = GetComponent<Collider2D>();

        // Subscribed in Awake and removed in OnDestroy, so a destroyed reactor no longer receives
        // touches.
        TouchEvents.OnTouch += OnTouch;
    }

    private void OnDestroy()
    {
        TouchEvents.OnTouch -= OnTouch;
    }
    #endregion
        
    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        // Reacts only to a finished tap, not a drag, that lands on this object's collider.
        // canTouch must be true, and neither build mode nor delete mode may be active.
        if (touch.phase == TouchPhase.Ended &&
            canTouch &&
            hit &&
            hit == gameObject.GetComponent<Collider2D>() &&
            !touchMoved &&
            !GUI.Instance.buildMode &&
            !GUI.Instance.deleteMode)
        {
            if (lifetime <= 0) //if empty
            {
                //buy reactor
                if (StatsManager.Instance.money >= StatsManager.Instance.ufoReactor.price)
                {
                    spriteRenderer.color = activeColor;

                    StatsManager.Instance.money -= StatsManager.Instance.ufoReactor.price;
                    GUI.Instance.UpdateTexts("MoneyText");
                    lifetime = StatsManager.Instance.ufoReactor.lifeTime;
                    
                    Sound.Instance.PlaceFrameAndRenewSound();
                }
                else
                {
                    StartCoroutine(GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                }
            }
            else
            {
                //show info
                InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_UFOREACTOR"), StatsManager.Instance.ufoReactor.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
            }
        }
    }

    private void Start()
    {
        StartCoroutine(ExportHeat());
    }

    //obnizenie lifetime o 1 co okreslona ilosc czasu, dodanie paliwa
    IEnumerator ExportHeat()
    {
        while (true)
        {
            if (lifetime > 0)
            {
                spriteRenderer.color = activeColor;
                foreach (var generator in plantManager.generators)
                {
                    if (generator != null)
                    {
                        // Heat is split evenly across connected generators, and empty slots are
                        // skipped. For example, heatProduction 100 with generatorsAmount 2 gives
                        // each generator 50.
                        generator.GetComponent<Generator1>().AddHeat(StatsManager.Instance.ufoReactor.heatProduction / plantManager.generatorsAmount, gameObject);  
                    }

                }

                // The bar is updated before the decrement, so it shows the value at the start of
                // the tick.
                UpdateLifeBar();

                lifetime -= 1;

                yield return new WaitForSeconds(1f);
                // Neighbours are re-scanned after each tick, so removed generators stop receiving
                // heat.
                plantManager.CheckPositions();


            }
            else
            {
                UpdateLifeBar();
                spriteRenderer.color = inactiveColor;

                // Auto-refill happens only when tech 28 is unlocked, the player can pay the price
                // and auto-replacing is on. It is checked once per second while the reactor is
                // empty.
                if (ResearchGUI.Instance.unlockedTech[28] == 1 &&
                    StatsManager.Instance.money >= StatsManager.Instance.ufoReactor.price && 
                    StatsManager.Instance.autoReplacing)
                {
                    StatsManager.Instance.money -= StatsManager.Instance.ufoReactor.price;
                    GUI.Instance.UpdateTexts("MoneyText");
                    lifetime = StatsManager.Instance.ufoReactor.lifeTime;
                }

                yield return new WaitForSeconds(1f);
            }
        }
    }

    public void UpdateLifeBar()
    {
        // For example, lifetime 30 out of 120 gives 0.25. The bar's x becomes -12.5 + 0.25 × 12.5
        // = -9.375, and its scale becomes (0.25, 1), since the scale goes from Vector2.up to
        // Vector2.one.
        lifeTimebarTimer = (float) lifetime / (float) StatsManager.Instance.ufoReactor.lifeTime;
        barPosition = Vector2.Lerp(barEmptyPosition,barFullPosition,lifeTimebarTimer);
        barScale = Vector2.Lerp(Vector2.up,Vector2.one,lifeTimebarTimer);
        lifeBar.transform.localPosition = barPosition;
        lifeBar.transform.localScale = barScale;
    }
}
