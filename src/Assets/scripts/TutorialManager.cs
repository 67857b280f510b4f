/*
 * Runs a one-time guided tutorial on a first launch, detected by PlayerPrefs having no
 * "DateString" key. Awake hides the overlay and starts TutorialCoroutine, which shows an intro
 * until OKButton is called and then hands off to TutorialStepsCoroutine. That coroutine walks a
 * fixed sequence: build a wind turbine, watch it run down, sell energy, renew it, buy an upgrade,
 * then unlock a research. Each step polls the GUI, the game data and the stats once per frame and
 * redraws or hides the overlay through ShowPanel and HidePanel. The static tutorialActive is true
 * from the start of the tutorial until the last step ends.
 */
using Reactor; //project assembly
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using GUI = Reactor.GUI;

public class TutorialManager : MonoBehaviour
{

    /// <summary>
    /// Static, so other scripts can read it without a reference. It is set true when the tutorial
    /// starts and is cleared only at the very end of TutorialStepsCoroutine.
    /// </summary>
    public static bool tutorialActive;

    public GameObject tutorialPanel;
    public GameObject okButton;

    public Transform hand;    
    public TMPro.TextMeshProUGUI text;

    public GameObject personImage;
    public GameObject textPanel;
    
    public Transform buildButton;
    public Transform buildTurbineButton;
    public Transform acceptBuildButton;
    public Transform sellEnergyButton;

    public Transform upgradesButton;
    public Transform researchButton;

    public Transform upgradeTurbineLifetimeButton;
    public Transform unlockResearchCenterButton;

    int tutorialSteps;
    int currentStep;

    /// <summary>
    /// Set by OKButton. Every wait for OK resets it to false first, so a click from an earlier step
    /// cannot skip a later one.
    /// </summary>
    bool okButtonClicked = false;
    
    // Use this for initialization
    void Awake ()
    {
        HidePanel();

        if (!PlayerPrefs.HasKey("DateString")) //if is first game load
        {
            StartCoroutine(TutorialCoroutine());
           
        }
    }

    IEnumerator TutorialCoroutine()
    {
        Debug.Log("Starting tutorial");
        tutorialActive = true;

        // Hides the bottom banner ad for the duration of the tutorial; nothing in this file shows
        // it again.
        FindObjectOfType<ADS_Manager>().HideBottomBanner();

        yield return new WaitForSeconds(1f);

        //wait until some panel is closed
        while (GUI.Instance.SomePanelOpen == true)
            yield return null;

        // Reset before the intro is shown so that only a click made during this step ends the
        // wait.
        okButtonClicked = false;
        ShowPanel(false, Vector3.zero, StatsManager.languageManager.GetTextValue("TUTORIAL_0"), true, false);
        while (!okButtonClicked)
            yield return null;                

        // The steps run as a separate coroutine; this one finishes right after starting it.
        StartCoroutine(TutorialStepsCoroutine());

        yield return null;
    }

   
    public void OKButton()
    {
        okButtonClicked = true;
    }

    /// <summary>
    /// With onlyHand set, the person image and text box are hidden and only the pointing hand
    /// remains. Callers pass either a UI transform's position or a WorldToScreenPoint result as
    /// handPosition. Most step loops call this every frame, so the hand keeps tracking its target.
    /// </summary>
    void ShowPanel(bool showHand, Vector3 handPosition, string text, bool showOkButton = false, bool onlyHand = false)
    {
        personImage.SetActive(!onlyHand);
        textPanel.SetActive(!onlyHand);
        
        okButton.SetActive(showOkButton);

        hand.position = handPosition;
        hand.gameObject.SetActive(showHand);
        this.text.text = text;

        tutorialPanel.SetActive(true);        
    }

    void HidePanel()
    {
        tutorialPanel.SetActive(false);        
    }

    /// <summary>
    /// Most steps share one polling pattern: test the exit condition, yield a frame, then show or
    /// hide the overlay depending on which panel is open. Because the test comes before the yield,
    /// the overlay update still runs once more in the frame the condition became true.
    /// </summary>
    IEnumerator TutorialStepsCoroutine()
    {
        //----------BUILD WIND TURBINE---------

        bool openBuildPanel = false;
        bool chooseWindTurbine = false;
        bool buildWindTurbine = false;

        while (!openBuildPanel)
        {
            if (GUI.Instance.buildPanelOpen == true)
            {
                openBuildPanel = true;
            }
            yield return null;

            //show tutorial panel while build panel isn't open
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(true, buildButton.position, StatsManager.languageManager.GetTextValue("TUTORIAL_1"), false);
            else
                HidePanel();
        }
        
        // The hand points at the turbine button only while the build panel is open, and the loop
        // ends once build mode is entered.
        while (!chooseWindTurbine)
        {
            if (GUI.Instance.buildMode == true)
            {
                chooseWindTurbine = true;
            }
            yield return null;

            if (GUI.Instance.buildPanelOpen == true)
                ShowPanel(true, buildTurbineButton.position, string.Empty, false, true);
            else
                HidePanel();

        }

        yield return new WaitForSeconds(0.5f);

        while (!buildWindTurbine)
        {
            //check existing wind turbine
            if (GameData.data.buildingsScripts.Count(b => b.buildingType == Constants.BuildingType.WIND_TURBINE) > 0)
                buildWindTurbine = true;

            yield return null;

            if (GUI.Instance.buildMode == true)
            {
                // Once any placement frame exists, the hand moves to the accept button. Until then
                // it points at a fixed world point, converted to screen space each frame so it
                // follows camera movement.
                if (BuildingSystem.Instance.framesDict.Count > 0)
                {
                    ShowPanel(true, acceptBuildButton.position, string.Empty, false, true);
                }
                else
                {
                    ShowPanel(true, Camera.main.WorldToScreenPoint(new Vector2(-16, 16)), string.Empty, false, true);
                }
            }
            else
                HidePanel();
        }

        bool findWindTurbine = false;
        WindTurbine windTurbine = null;
        //Wait until new wind turbine is finded in the scene - it is slightly moved to down
        while (!findWindTurbine)
        {
            // FindObjectOfType returns any active WindTurbine. The loop keeps polling until one
            // exists in the scene, and that first match is the turbine the remaining steps track.
            if (FindObjectOfType<WindTurbine>() != null)
            {
                findWindTurbine = true;
                windTurbine = FindObjectOfType<WindTurbine>();
            }
            yield return null;
        }

        //show explanation about electricity        
        while (windTurbine.lifetime > 0)
        {
            ShowPanel(false, Vector3.zero, StatsManager.languageManager.GetTextValue("TUTORIAL_2"), false);
            yield return null;
        }
              
        // The selling hint loops until money rises above 2.
        while (StatsManager.Instance.money <= 2)
        {
            //show text about selling
            yield return null;

            if (GUI.Instance.SomePanelOpen == false)            
                ShowPanel(true, sellEnergyButton.position, StatsManager.languageManager.GetTextValue("TUTORIAL_3"), false);
            else
                HidePanel();
        }

        HidePanel();

        //move camera over the wind turbine
        Camera.main.transform.DOMoveX(windTurbine.transform.position.x, 0.5f).SetEase(Ease.InOutSine);
        Camera.main.transform.DOMoveY(windTurbine.transform.position.y, 0.5f).SetEase(Ease.InOutSine);

        yield return new WaitForSeconds(0.5f);

        // The turbine's lifetime rising above 0 again means it was renewed, which ends this step.
        while (windTurbine.lifetime <= 0)
        {
            //show renew explanation
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(true, Camera.main.WorldToScreenPoint(windTurbine.transform.position), StatsManager.languageManager.GetTextValue("TUTORIAL_4"), false);
            else
                HidePanel();

            yield return null;
        }

        HidePanel();

        //let user to find himself how it works
        yield return new WaitForSeconds(5f);

        // Waits for any open panel to close, so the OK message does not appear over it.
        while (GUI.Instance.SomePanelOpen == true)
            yield return null;


        okButtonClicked = false;
        while (!okButtonClicked)
        {
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(false, Vector3.zero, StatsManager.languageManager.GetTextValue("TUTORIAL_5"), true, false);
            else
                HidePanel();

            yield return null;
        }
        //----------UPGRADES---------

        HidePanel();
        // Money is checked once per second rather than every frame; the step continues at 40 or
        // more.
        while (StatsManager.Instance.money < 40)
            yield return new WaitForSeconds(1f);

        while (GUI.Instance.SomePanelOpen == true)
                yield return null;

        while (GUI.Instance.upgradePanelOpen == false)
        {
            //show tutorial panel while upgrade panel isn't open
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(true, upgradesButton.position, StatsManager.languageManager.GetTextValue("TUTORIAL_6"), false);
            else
                HidePanel();

            yield return null;
        }
        HidePanel();
        yield return null;

        // Ends when the wind turbine lifetime upgrade level in StatsManager is above 0.
        while (StatsManager.Instance.windTurbine.LifeTimelvl <= 0)
        {            
            if (GUI.Instance.upgradePanelOpen == true)            
                ShowPanel(true, upgradeTurbineLifetimeButton.position, string.Empty, false, true);            
            else
                HidePanel();

            yield return null;
        }
        HidePanel();
        //let user to find himself how it works
        yield return new WaitForSeconds(15f);
        //----------RESEARCHES---------

        while (StatsManager.Instance.money < 150f)
            yield return new WaitForSeconds(1f);

        // Waits until no panel is open, then points at the research button.
        while (GUI.Instance.SomePanelOpen == true)
            yield return null;

        while (GUI.Instance.researchPanelOpen == false)
        {
            //show tutorial panel while research panel isn't open
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(true, researchButton.position, StatsManager.languageManager.GetTextValue("TUTORIAL_7"), false);
            else
                HidePanel();

            yield return null;
        }
        HidePanel();
        yield return null;

        // Ends once entry 1 of unlockedTech is above 0.
        while (ResearchGUI.Instance.unlockedTech[1] <= 0)
        {
            if (GUI.Instance.researchPanelOpen == true)
                ShowPanel(true, unlockResearchCenterButton.position, string.Empty, false, true);
            else
                HidePanel();

            yield return null;
        }
        HidePanel();
        //let user to find himself how it works
        yield return new WaitForSeconds(1f);

        while (GUI.Instance.SomePanelOpen == true)
            yield return null;

        // Reset so that only a click on this final message completes the tutorial.
        okButtonClicked = false;
        while (!okButtonClicked)
        {
            if (GUI.Instance.SomePanelOpen == false)
                ShowPanel(false, Vector3.zero, StatsManager.languageManager.GetTextValue("TUTORIAL_8"), true, false);
            else
                HidePanel();

            yield return null;
        }
        HidePanel();

        // The flag is cleared only here, after the final OK.
        tutorialActive = false;
    }


}
