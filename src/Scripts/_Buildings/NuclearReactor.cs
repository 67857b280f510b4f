using System.Collections;
using UnityEngine;

/// <summary>
/// Nuclear Reactor Logic
/// </summary>
public class NuclearReactor : Building {

    #region variables

    UniversalPlantManager plantManager;			// Plant Manager reference

    public GameObject lifeBar;                  // Life bar object
    public Color inactiveColor;                 // Animation color for reactor after ending its life
    public Color activeColor;                   // Normal reactor color
    Vector2 barPosition;                        // Variable for lerp between bar positions
    Vector2 barScale;                           // Variable for lerp between bar scales
    SpriteRenderer spriteRenderer;              // Reactor SpriteRenderer reference

    Vector3 cameraStartPoint;					// Start position for Reactors animation
    Vector3 cameraEndPoint;						// End position for Reactors animation

    float lifeTimebarTimer;                             // Variable for lerp

    bool canTouch;
    Collider2D myCollider;

    Vector2 pos1;
    Vector2 pos2;

    #endregion variables

    #region startup
    void Awake () {
		plantManager = this.GetComponent<UniversalPlantManager> ();		// Get component

        spriteRenderer = this.GetComponent<SpriteRenderer>();       // Set references
        lifetime = StatsManager.Instance.nuclearReactor.lifeTime;   // Create lifetime

        // pos1 is where the bar sits when empty and pos2 when full; only x changes.
        pos1 = new Vector2(-12.5f, -12.8f);     // Bar position range
        pos2 = new Vector2(0f, -12.8f);

        myCollider = this.GetComponent<Collider2D>();       // Set collider 

        // The event is static, so this subscription is removed in OnDestroy to stop calls into a
        // destroyed reactor.
        TouchEvents.OnTouch += OnTouch;     // subscribe touch event
    }

	//Unsubscribe touch event
	void OnDestroy () {
        TouchEvents.OnTouch -= OnTouch;
    }

    //Do on touch event
    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        //check for inpputs
        if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == this.gameObject.GetComponent<Collider2D>() && !touchMoved && !Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode)
        {
            //если реактор не работает - продлить его срок службы
            if (lifetime <= 0) {
                // Renewing is offered only to a spent reactor; a running one shows its info window
                // instead.
                if (StatsManager.Instance.money >= StatsManager.Instance.nuclearReactor.price)
                {
                    spriteRenderer.color = activeColor;                                         //sprite color to "active"
                    StatsManager.Instance.money -= StatsManager.Instance.nuclearReactor.price;  //take money
                    Reactor.GUI.Instance.UpdateTexts("MoneyText");                              //update texts
                    lifetime = StatsManager.Instance.nuclearReactor.lifeTime;                   //renew lifetime
                    Sound.Instance.PlaceFrameAndRenewSound();                                   //sound
                }
                else
                {
                    StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
                }
            }
            else
            //если реактор работает - просто показать инфу о нем
            {
                InfoWindow.Instance.ShowPPWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_NUCLEAR_REACTOR"), StatsManager.Instance.nuclearReactor.heatProduction, plantManager.generatorsAmount, plantManager.sumEffectiveness, transform.position);
            }
        }
       
    }

    #endregion

    #region logic

    // Heat exporting
    private void Start () {
        StartCoroutine(ExportHeat());
    }

    /// <summary>
    /// Runs once per second for the reactor's whole life; each active tick hands out heat and then
    /// consumes one unit of lifetime.
    /// </summary>
    IEnumerator ExportHeat() {
        while (true) {
            if (lifetime > 0) {
                spriteRenderer.color = activeColor;   //set active color

                //take heat and add to generator
                foreach (GameObject generator in plantManager.generators) {
                    if (generator != null) {
                        // Heat is split evenly, e.g. a production of 12 with 3 generators gives 4
                        // to each.
                        generator.GetComponent<Generator1>().AddHeat(StatsManager.Instance.nuclearReactor.heatProduction / plantManager.generatorsAmount, this.gameObject);
                    }
                }
                lifetime--;				// Lifetime system
                UpdateLifeBar();		// Update lifebar of the reactor
                yield return new WaitForSeconds(1);   // wait tick time
                // Runs after the wait, so the generator list is refreshed before the next tick
                // hands out heat.
                plantManager.CheckPositions();  //update plant
            }
            else {
                // The bar is still refreshed while spent, so it shows empty.
                UpdateLifeBar();	    	// Update lifebar of the reactor
                spriteRenderer.color = inactiveColor;   // Reactor will be blink on inactive mode
                //автозамена на премиуме
                if (ResearchGUI.Instance.unlockedTech[14] == 1 && StatsManager.Instance.money >= StatsManager.Instance.nuclearReactor.price && StatsManager.Instance.autoReplacing) {
                    StatsManager.Instance.money -= StatsManager.Instance.nuclearReactor.price;      //take money
                    Reactor.GUI.Instance.UpdateTexts("MoneyText");                                  //Update Money text
                    lifetime = StatsManager.Instance.nuclearReactor.lifeTime;                       //renew lifetime
                }
                // Without this wait the spent branch would loop forever inside one frame.
                yield return new WaitForSeconds(1);   // wait tick time
            }          
        }

    }

	// Performs lerp between old bar position/scale and new ones // THIS FUNCTION SHOULD BE CALLED AFTER TIME CONSUME
	public void UpdateLifeBar()
	{
		// The float casts matter, because integer division would give 0 for any partly used life.
		// For example, 30 of 120 gives t = 0.25, bar x = -9.375 and scale (0.25, 1). Lerp clamps t
		// to 0..1.
		lifeTimebarTimer = (float)lifetime / (float)StatsManager.Instance.nuclearReactor.lifeTime;	// lerp timer
		barPosition = Vector2.Lerp(pos1, pos2, lifeTimebarTimer);			// set new position of bar
		barScale = Vector2.Lerp(Vector2.up, Vector2.one, lifeTimebarTimer);			// set new bar state
		lifeBar.transform.localPosition = barPosition;									// apply position
		lifeBar.transform.localScale = barScale;									    // apply scale

	}
    #endregion
}
