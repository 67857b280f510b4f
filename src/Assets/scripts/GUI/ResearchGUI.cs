/*
 * Runs the research tree screen. Awake builds unlockedTech as 42 flags (1 = unlocked, with tech 0
 * unlocked from the start) and techPrices as the matching costs. Start loads the saved flags
 * unless the prestidge_load preference is 1, destroys the buttons of techs already unlocked and
 * shows the done or not-done objects. UnlockTech spends money for tech 1 and research points for
 * every other tech, then removes the clicked button (set beforehand through SetActualButton),
 * restacks the rest and refreshes the offer price text and panels. Save and Load copy the flags to
 * and from GameData.data.
 */
using System;
using System.Collections.Generic;
using Reactor;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResearchGUI : MonoBehaviour
{
    public static ResearchGUI Instance;

    /// <summary>
    /// Vertical step between stacked buttons; button i sits at yOffset * i + b0yOffset.
    /// </summary>
    public float yOffset = 4200;

    /// <summary>
    /// Cast to GameObject in HideIAPpanelWhenAllDone, so every entry here and in researchNotDone
    /// must be a GameObject.
    /// </summary>
    public UnityEngine.Object[] researchDone;
    public UnityEngine.Object[] researchNotDone;

    /// <summary>
    /// Buttons in display order, one per tech 1 to 41. The order does not follow tech numbers (see
    /// DeleteButtonsOnStart), and entries are destroyed and removed as techs unlock.
    /// </summary>
    public List<Button> buttons;
    /// <summary>
    /// Indexed by tech number; 1 means unlocked, 0 locked.
    /// </summary>
    public List<int> unlockedTech;

    /// <summary>
    /// Filled from code in SetTechPrices; indexed by tech number.
    /// </summary>
    [HideInInspector]
    public List<double> techPrices;

    public float b0yOffset;

    /// <summary>
    /// Index of actualButton within buttons, found by DeleteButton.
    /// </summary>
    private int actualNumber;
    private Button actualButton;

    public TextMeshProUGUI resPointsbyIAP;
    /// <summary>
    /// Price of the first locked tech, set by UpdateIAPText.
    /// </summary>
    public double resPointsIAP;

    public GameObject newOfferButton;

    public TextMeshProUGUI rescenterPriceTxt;
    public TextMeshProUGUI office1PriceTxt;
    public TextMeshProUGUI windTurbineManagerPriceTxt;
    public TextMeshProUGUI batteriesPriceTxt;
    public TextMeshProUGUI solarCellsPriceTxt;
    public TextMeshProUGUI solarCellsManagerPriceTxt;
    public TextMeshProUGUI coalBurnerPriceTxt;
    public TextMeshProUGUI office2PriceTxt;
    public TextMeshProUGUI coalBurnerManagerPriceTxt;
    public TextMeshProUGUI gasBurnerPriceTxt;
    public TextMeshProUGUI bigResCenterPriceTxt;
    public TextMeshProUGUI gasBurnerManagerPriceTxt;
    public TextMeshProUGUI nuclearReactorPriceTxt;
    public TextMeshProUGUI nuclearReactorManagerPriceTxt;
    public TextMeshProUGUI office3PriceTxt;
    public TextMeshProUGUI thermoNuclearPriceTxt;
    public TextMeshProUGUI thermoNuclearManagerPriceTxt;
    public TextMeshProUGUI office4PriceTxt;
    public TextMeshProUGUI fusionReactorPriceTxt;
    public TextMeshProUGUI fusionReactorManagerPriceTxt;
    public TextMeshProUGUI office5PriceTxt;
    public TextMeshProUGUI tokamakPriceTxt;
    public TextMeshProUGUI tokamakManagerPriceTxt;
    public TextMeshProUGUI stellaratorPriceTxt;
    public TextMeshProUGUI office6PriceTxt;
    public TextMeshProUGUI stellaratorManagerPriceTxt;
    public TextMeshProUGUI ufoReactorPriceTxt;
    public TextMeshProUGUI ufoReactorManagerPriceTxt;
    public TextMeshProUGUI arcReactorPriceTxt;
    public TextMeshProUGUI arcReactorManagerPriceTxt;
    public TextMeshProUGUI office7PriceTxt;
    public TextMeshProUGUI theBiggestResCenterPriceTxt;
    public TextMeshProUGUI cosmicRadiationReactorPriceTxt;
    public TextMeshProUGUI cosmicRadiationReactorManagerPriceTxt;
    public TextMeshProUGUI geothermalReactorPriceTxt;
    public TextMeshProUGUI geothermalReactorManagerPriceTxt;
    public TextMeshProUGUI teslaReactorPriceTxt;
    public TextMeshProUGUI teslaReactorManagerPriceTxt;
    public TextMeshProUGUI office8PriceTxt;
    public TextMeshProUGUI darkEnergyReactorPriceTxt;
    public TextMeshProUGUI darkEnergyReactorManagerPriceTxt;


    private void Awake()
    {
        Instance = this;

        unlockedTech = new List<int>();
        techPrices = new List<double>();

        // These defaults stay in use when Start skips Load.
        for (var i = 0; i < 42; i++)
        {
            if (i == 0)
            {
                unlockedTech.Add(1);
            }
            else
            {
                unlockedTech.Add(0);
            }
        }

        // Prices and labels are set here so they exist before any Start reads them.
        SetTechPrices();
    }

    /// <summary>
    /// Hooked to OnChangeLanguage in Start so the price labels are rewritten after a language
    /// change; the parameter is ignored.
    /// </summary>
    private void SetupLocalizedText(LanguageManager languageManager = null)
    {
        SetTechPrices();
    }

    /// <summary>
    /// With no flag at 0, shows the researchDone objects, hides researchNotDone and reports the
    /// all-research achievement on each call; otherwise the reverse visibility and no report.
    /// </summary>
    void HideIAPpanelWhenAllDone()
    {
        bool alldone = true;
        foreach(int unlocked in unlockedTech)
            if (unlocked==0)
                alldone = false;

        foreach (GameObject item in researchDone)
            item.SetActive(alldone);
        foreach (GameObject item in researchNotDone)
            item.SetActive(!alldone);

        if (alldone)
            SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_RESEARCH_ALL);
    }

    private void Start()
    {
        // When prestidge_load is 1 the saved flags are not loaded, so only tech 0 stays unlocked.
        if (PlayerPrefs.GetInt("prestidge_load") == 1)
        {

        }
        else
            Load();
        // Must follow the load so the buttons of already-unlocked techs are the ones removed.
        DeleteButtonsOnStart();
        HideIAPpanelWhenAllDone();
        StatsManager.languageManager.OnChangeLanguage += SetupLocalizedText;
    }

    /// <summary>
    /// Uses the price of the first locked tech, or 500 for tech 0. Example: flags 1,1,0,... give
    /// techPrices[2] = 500. With every tech unlocked the loop finds nothing and resPointsIAP keeps
    /// its previous value.
    /// </summary>
    public void UpdateIAPText()
    {
        for (int i = 0; i<unlockedTech.Count; i++)
        {
            if (unlockedTech[i]==0)
            {
                if (i>0)
                    resPointsIAP = techPrices[i];
                else
                    resPointsIAP = 500;
                break;
            }
        }
        // Localized buy label in upper case, then the formatted amount and an exclamation mark.
        resPointsbyIAP.text = StatsManager.languageManager.GetTextValue("STRING_OTHERS_BUY").ToUpper() + " " +
                                Reactor.GUI.Instance.IntegerSystem(resPointsIAP, true) + "!";
    }

    /// <summary>
    /// GameData.data.unlockedTechs must hold at least as many entries as unlockedTech (42); Load
    /// has the same requirement.
    /// </summary>
    public void Save()
    {
        for (var i = 0; i < unlockedTech.Count; i++)
        {
            GameData.data.unlockedTechs[i] = unlockedTech[i];
        }

    }

    private void Load()
    {
        for (var i = 0; i < unlockedTech.Count; i++)
        {
            unlockedTech[i] = GameData.data.unlockedTechs[i];
        }
    }

    /// <summary>
    /// Scans the whole list for actualButton, then destroys and removes that entry and restacks the
    /// rest. SetActualButton must have been called with the clicked button; if no match is found,
    /// actualNumber keeps its previous value.
    /// </summary>
    private void DeleteButton()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            if (buttons[i] == actualButton)
            {
                actualNumber = i;
            }
        }

        Destroy(buttons[actualNumber].gameObject);
        buttons.RemoveAt(actualNumber);
        RecalculatePos();
    }

    public void SetActualButton(Button button)
    {
        actualButton = button;
    }

    /// <summary>
    /// Example: with yOffset 4200 and b0yOffset 0, the third button (i = 2) moves to y = 8400.
    /// </summary>
    private void RecalculatePos()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, yOffset * i + b0yOffset);
        }
    }

    /// <summary>
    /// Tech 1 is bought with money and every other number with research points. When funds are
    /// short, it logs, plays the wrong sound and leaves the flag unchanged.
    /// </summary>
    public void UnlockTech(int number)
    {
        if (number == 1)
        {
            if (StatsManager.Instance.money >= techPrices[number])
            {
                unlockedTech[number] = 1;
                StatsManager.Instance.money -= techPrices[number];
                Reactor.GUI.Instance.UpdateTexts("MoneyText");
                StatsManager.Instance.achiv_researchedTech += 1;
                DeleteButton();
                SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_RESEARCH_1);
            }
            else
            {
                Debug.Log("not enough money!");
                Sound.Instance.WrongSound();
            }
        }
        else
        {
            if (StatsManager.Instance.researchPoints >= techPrices[number])
            {
                unlockedTech[number] = 1;
                StatsManager.Instance.researchPoints -= techPrices[number];
                DeleteButton();
                Reactor.GUI.Instance.UpdateTexts("ResearchText");
                StatsManager.Instance.achiv_researchedTech += 1;
                // The five-tech achievement is checked only in the research-point branch, against
                // the running count of researched techs.
                if (StatsManager.Instance.achiv_researchedTech>=5)
                    SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_RESEARCH_5);
            }
            else
            {
                Debug.Log("not enough research points!");
                Sound.Instance.WrongSound();
            }
        }


        // These run whenever the flag is 1 after the purchase attempt: tech 2 shows the new offer
        // button, and tech 3 turns on auto replacing.
        if (number == 2 && unlockedTech[number] == 1)
        {
            newOfferButton.SetActive(true);
        }

        if (number==3 && unlockedTech[number] == 1)
        {
            StatsManager.Instance.autoReplacing = true;
        }


        // Refreshed after every attempt, whether or not it succeeded.
        UpdateIAPText();
        HideIAPpanelWhenAllDone();
    }

    /// <summary>
    /// Appends one price per tech, with the index equal to the tech number; index 0 is 0 for the
    /// tech that starts unlocked. The labels below cover techs 1 to 41.
    /// </summary>
    private void SetTechPrices()
    {
        techPrices.Add(0);
        techPrices.Add(100);
        techPrices.Add(500);
        techPrices.Add(300);
        techPrices.Add(250);
        techPrices.Add(2500);
        techPrices.Add(1000);
        techPrices.Add(50000);
        techPrices.Add(50000);
        techPrices.Add(15000);
        techPrices.Add(2000000);
        techPrices.Add(3000000);
        techPrices.Add(1000000);
        techPrices.Add(200000000);
        techPrices.Add(100000000);
        techPrices.Add(400000000);
        techPrices.Add(5000000000);
        techPrices.Add(2000000000);
        techPrices.Add(10000000000.0);
        techPrices.Add(500000000000.0);
        techPrices.Add(8000000000.0);
        techPrices.Add(500000000000.0);
        techPrices.Add(10000000000000.0);
        techPrices.Add(800000000000.0);
        techPrices.Add(5000000000000000.0);
        techPrices.Add(500000000000000.0);
        techPrices.Add(80000000000000.0);
        techPrices.Add(8000000000000000.0);
        techPrices.Add(100000000000000.0);
        techPrices.Add(10000000000000000.0);
        techPrices.Add(120000000000000.0);
        techPrices.Add(1000000000000000.0);
        techPrices.Add(10000000000000000.0);
        techPrices.Add(100000000000000000.0);
        techPrices.Add(1e+16);
        techPrices.Add(1000000000000000000.0);
        techPrices.Add(500000000000000000.0);
        techPrices.Add(1e+20);
        techPrices.Add(1e+18);
        techPrices.Add(500000000000000000000.0);
        techPrices.Add(1000000000000000000000.0);
        techPrices.Add(1e+19);

        UpdatePriceText(rescenterPriceTxt, techPrices[1]);
        UpdatePriceText(office1PriceTxt, techPrices[2]);
        UpdatePriceText(windTurbineManagerPriceTxt, techPrices[3]);
        UpdatePriceText(batteriesPriceTxt, techPrices[4]);
        UpdatePriceText(solarCellsPriceTxt, techPrices[5]);
        UpdatePriceText(solarCellsManagerPriceTxt, techPrices[6]);
        UpdatePriceText(coalBurnerPriceTxt, techPrices[7]);
        UpdatePriceText(office2PriceTxt, techPrices[8]);
        UpdatePriceText(coalBurnerManagerPriceTxt, techPrices[9]);
        UpdatePriceText(gasBurnerPriceTxt, techPrices[10]);
        UpdatePriceText(bigResCenterPriceTxt, techPrices[11]);
        UpdatePriceText(gasBurnerManagerPriceTxt, techPrices[12]);
        UpdatePriceText(nuclearReactorPriceTxt, techPrices[13]);
        UpdatePriceText(nuclearReactorManagerPriceTxt, techPrices[14]);
        UpdatePriceText(office3PriceTxt, techPrices[15]);
        UpdatePriceText(thermoNuclearPriceTxt, techPrices[16]);
        UpdatePriceText(thermoNuclearManagerPriceTxt, techPrices[17]);
        UpdatePriceText(office4PriceTxt, techPrices[18]);
        UpdatePriceText(fusionReactorPriceTxt, techPrices[19]);
        UpdatePriceText(fusionReactorManagerPriceTxt, techPrices[20]);
        UpdatePriceText(office5PriceTxt, techPrices[21]);
        UpdatePriceText(tokamakPriceTxt, techPrices[22]);
        UpdatePriceText(tokamakManagerPriceTxt, techPrices[23]);
        UpdatePriceText(stellaratorPriceTxt, techPrices[24]);
        UpdatePriceText(office6PriceTxt, techPrices[25]);
        UpdatePriceText(stellaratorManagerPriceTxt, techPrices[26]);
        UpdatePriceText(ufoReactorPriceTxt, techPrices[27]);
        UpdatePriceText(ufoReactorManagerPriceTxt, techPrices[28]);
        UpdatePriceText(arcReactorPriceTxt, techPrices[29]);
        UpdatePriceText(arcReactorManagerPriceTxt, techPrices[30]);
        UpdatePriceText(office7PriceTxt, techPrices[31]);
        UpdatePriceText(theBiggestResCenterPriceTxt, techPrices[32]);
        UpdatePriceText(cosmicRadiationReactorPriceTxt, techPrices[33]);
        UpdatePriceText(cosmicRadiationReactorManagerPriceTxt, techPrices[34]);
        UpdatePriceText(geothermalReactorPriceTxt, techPrices[35]);
        UpdatePriceText(geothermalReactorManagerPriceTxt, techPrices[36]);
        UpdatePriceText(teslaReactorPriceTxt, techPrices[37]);
        UpdatePriceText(teslaReactorManagerPriceTxt, techPrices[38]);
        UpdatePriceText(office8PriceTxt, techPrices[39]);
        UpdatePriceText(darkEnergyReactorPriceTxt, techPrices[40]);
        UpdatePriceText(darkEnergyReactorManagerPriceTxt, techPrices[41]);
    }

    private void UpdatePriceText(TextMeshProUGUI priceText, double price) {
        priceText.text = Reactor.GUI.Instance.IntegerSystem(price, true);
    }

    /// <summary>
    /// Pairs each tech number with its button index, since display order differs from tech order
    /// (tech 12 is button 10, tech 11 is button 11, tech 13 is button 12). Calls go from button 40
    /// down to button 0 because RemoveAt shifts only later entries, so each lower index still names
    /// the right button. Tech 0 has no button. RecalculatePos runs once at the end to close the
    /// gaps.
    /// </summary>
    private void DeleteButtonsOnStart()
    {
        DeleteButtonOnStart(41, 40);
        DeleteButtonOnStart(40, 39);
        DeleteButtonOnStart(39, 38);
        DeleteButtonOnStart(38, 37);
        DeleteButtonOnStart(37, 36);
        DeleteButtonOnStart(36, 35);
        DeleteButtonOnStart(35, 34);
        DeleteButtonOnStart(34, 33);
        DeleteButtonOnStart(33, 32);
        DeleteButtonOnStart(32, 31);
        DeleteButtonOnStart(31, 30);
        DeleteButtonOnStart(30, 29);
        DeleteButtonOnStart(29, 28);
        DeleteButtonOnStart(28, 27);
        DeleteButtonOnStart(27, 26);
        DeleteButtonOnStart(26, 25);
        DeleteButtonOnStart(25, 24);
        DeleteButtonOnStart(24, 23);
        DeleteButtonOnStart(23, 22);
        DeleteButtonOnStart(22, 21);
        DeleteButtonOnStart(21, 20);
        DeleteButtonOnStart(20, 19);
        DeleteButtonOnStart(19, 18);
        DeleteButtonOnStart(18, 17);
        DeleteButtonOnStart(17, 16);
        DeleteButtonOnStart(16, 15);
        DeleteButtonOnStart(15, 14);
        DeleteButtonOnStart(14, 13);
        DeleteButtonOnStart(13, 12);
        DeleteButtonOnStart(11, 11);
        DeleteButtonOnStart(12, 10);
        DeleteButtonOnStart(10, 9);
        DeleteButtonOnStart(8, 8);
        DeleteButtonOnStart(9, 7);
        DeleteButtonOnStart(7, 6);
        DeleteButtonOnStart(6, 5);
        DeleteButtonOnStart(4, 4);
        DeleteButtonOnStart(5, 3);
        DeleteButtonOnStart(2, 2);
        DeleteButtonOnStart(3, 1);
        DeleteButtonOnStart(1, 0);
        RecalculatePos();
    }

    /// <summary>
    /// Removes the button only for an unlocked tech; buttonNumber must be valid for the list as it
    /// stands after the earlier removals.
    /// </summary>
    private void DeleteButtonOnStart(int techNumber, int buttonNumber)
    {
        if (unlockedTech[techNumber] == 1)
        {
            Destroy(buttons[buttonNumber].gameObject);
            buttons.RemoveAt(buttonNumber);
        }
    }
}
