/*
 * Fills the build menu's labels and controls which building gets picked for placement. Start
 * launches Setup, which waits two frames, loads upper-cased localized phrases, writes every label
 * from StatsManager's building stats, and copies each building price into a list indexed by
 * building number; it then subscribes to language changes so phrases and labels are rebuilt on
 * every switch. ChooseBuilding checks money against that list, turns on build mode in Reactor.GUI,
 * stores the chosen number and hides the panel, while a one-second coroutine blocks a second pick.
 * The static Instance lets other code read the chosen number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using UnityEngine.UI;
using TMPro;

public class BuildGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several BuildGUI objects exist, the one awakened last is the one kept.
    /// </summary>
    public static BuildGUI Instance;
    /// <summary>
    /// Index into buildingsPrices of the last building accepted by ChooseBuilding; a refused choice
    /// leaves the previous value in place.
    /// </summary>
    public int buildingNumber;

    public GameObject buildPanel;
    /* ---------- LIFETIME ---------- */
    public TextMeshProUGUI wTurbineLifeTimeText;

    public TextMeshProUGUI solarPanelLifeTimeTxt;
    public TextMeshProUGUI gen1MaxHeatTxt;
    public TextMeshProUGUI coalBurnerLifeTimeTxt;

    public TextMeshProUGUI gasBurnerLifeTimeTxt;
    public TextMeshProUGUI gen2MaxHeatTxt;
    public TextMeshProUGUI nuclearReactorLifeTimeTxt;
    public TextMeshProUGUI gen3MaxHeatText;
    public TextMeshProUGUI thermoLifeTimeTxt;
    public TextMeshProUGUI fusionLifeTimeTxt;
    public TextMeshProUGUI tokamakLifeTimeTxt;
    public TextMeshProUGUI stellaratorLifeTimeTxt;

    public TextMeshProUGUI gen4MaxHeatText;
    public TextMeshProUGUI gen5MaxHeatTxt;

    // 1.03 v
    public TextMeshProUGUI ufoReactorLifeTimeTxt;
    public TextMeshProUGUI arcReactorLifeTimeTxt;

    // 1.03.1
    public TextMeshProUGUI cosmicRadiationReactorLifeTimeTxt;
    public TextMeshProUGUI geoThermalReactorLifeTimeTxt;
    public TextMeshProUGUI teslaReactorLifeTimeTxt;

    // 1.03.2
    public TextMeshProUGUI darkEnergyReactorLifeTimeTxt;


    /* ---------- OTHER DESC---------- */
    public TextMeshProUGUI wTurbineDesc;
    public TextMeshProUGUI solarPanelDesc;
    public TextMeshProUGUI gen1Desc;
    public TextMeshProUGUI coalBUrnerDesc;
    public TextMeshProUGUI gasBurnerDesc;
    public TextMeshProUGUI gen2Desc;
    public TextMeshProUGUI nuclearReactorDesc;
    public TextMeshProUGUI gen3Desc;
    public TextMeshProUGUI thermoDesc;
    public TextMeshProUGUI fusionDesc;
    public TextMeshProUGUI tokamakDesc;
    public TextMeshProUGUI stellaratorDesc;

    public TextMeshProUGUI ufoReactorDesc;
    public TextMeshProUGUI arcReactorDesc;

    public TextMeshProUGUI cosmicRadiationDesc;
    public TextMeshProUGUI geoThermalDesc;
    public TextMeshProUGUI teslaDesc;

    public TextMeshProUGUI darkEnergyDesc;

    public TextMeshProUGUI office1Desc;
    public TextMeshProUGUI office2Desc;
    public TextMeshProUGUI office3Desc;
    public TextMeshProUGUI office4Desc;
    public TextMeshProUGUI office5Desc;

    public TextMeshProUGUI office6Desc;
    public TextMeshProUGUI office7Desc;

    public TextMeshProUGUI office8Desc;

    public TextMeshProUGUI gen4Desc;
    public TextMeshProUGUI gen5Desc;

    public TextMeshProUGUI smallResCenterDesc;
    public TextMeshProUGUI bigResCenterDesc;

    public TextMeshProUGUI theBiggestResCenterDesc;

    public TextMeshProUGUI batteryDesc;


    /// <summary>
    /// Price per building number, in the exact order AddPricesToList appends them: 0 wind turbine,
    /// 1 to 5 offices one to five, 6 and 7 small and big research centers, 8 battery, and so on up
    /// to 33 dark energy reactor. Numbers passed to ChooseBuilding must follow this order, and a
    /// new building must be appended at the end so existing numbers stay valid.
    /// </summary>
    public List<double> buildingsPrices;
    /// <summary>
    /// True for one second after an accepted choice, so repeated clicks in that window are refused
    /// with the wrong sound.
    /// </summary>
    bool cantChooseBuilidng = false;

    /// <summary>
    /// Localized phrases, upper-cased; all of them except STRING_BUILD_LIFETIME are used as
    /// string.Format patterns, so their translations need a {0} slot for the number to appear.
    /// </summary>
    private string STRING_BUILD_PRODUCESPOWER,
        STRING_BUILD_PRODUCESRESEARCH,
        STRING_BUILD_SELLS, STRING_BUILD_PRODUCESHEAT,
        STRING_BUILD_CONVERTS,
        STRING_BUILD_INCREASESPOWER,
        STRING_BUILD_LIFETIME, STRING_STATS_MAXHEAT;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The list starts empty here and is filled only after Setup's two-frame wait, so a
        // ChooseBuilding call before then indexes an empty list and throws.
        buildingsPrices = new List<double>();

        StartCoroutine(Setup());
    }

    IEnumerator Setup()
    {
        // Two empty yields push the first reads of StatsManager and its language manager to two
        // frames after Start.
        yield return null;
        yield return null;
        // Runs once directly, so labels are filled right away; the subscription below repeats it
        // on each later language change.
        SetupLocalizedText();
        // Prices are read once here, so the list holds the values read at this moment rather than
        // following later changes to the StatsManager prices.
        AddPricesToList();
        StatsManager.languageManager.OnChangeLanguage += SetupLocalizedText;
    }

    /// <summary>
    /// The optional LanguageManager parameter lets this method act as the OnChangeLanguage handler;
    /// its argument is ignored and the strings always come from StatsManager.languageManager.
    /// Labels are refreshed at the end because they embed these phrases.
    /// </summary>
    private void SetupLocalizedText(SmartLocalization.LanguageManager languageManager = null)
    {
        STRING_BUILD_PRODUCESPOWER = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESPOWER").ToUpper();
        STRING_BUILD_PRODUCESRESEARCH = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESRESEARCH").ToUpper();
        STRING_BUILD_SELLS = StatsManager.languageManager.GetTextValue("STRING_BUILD_SELLS").ToUpper();
        STRING_BUILD_PRODUCESHEAT = StatsManager.languageManager.GetTextValue("STRING_BUILD_PRODUCESHEAT").ToUpper();
        STRING_BUILD_CONVERTS = StatsManager.languageManager.GetTextValue("STRING_BUILD_CONVERTS").ToUpper();
        STRING_BUILD_INCREASESPOWER = StatsManager.languageManager.GetTextValue("STRING_BUILD_INCREASESPOWER").ToUpper();
        STRING_BUILD_LIFETIME = StatsManager.languageManager.GetTextValue("STRING_BUILD_LIFETIME").ToUpper();
        STRING_STATS_MAXHEAT = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEAT").ToUpper();

        UpdateAllTexts();
    }

    public void ChooseBuilding(int bNumber)
    {
        // The 0.1 tolerance lets a balance slightly below the price pass: with price 100, money of
        // 99.95 is accepted and 99.85 refused. The lock flag must also be clear, and bNumber must
        // be a valid index into buildingsPrices or the lookup throws.
        if (StatsManager.Instance.money >= buildingsPrices[bNumber] - 0.1f && !cantChooseBuilidng)
        {
            // The lock is released by ButtonBlockingCoroutine one second later.
            cantChooseBuilidng = true;

            StartCoroutine(ButtonBlockingCoroutine());
            // Build mode and buildingNumber together tell Reactor.GUI what to place; this method
            // only checks money and does not deduct it.
            Reactor.GUI.Instance.buildMode = true;
            buildingNumber = bNumber;
            // The panel is hidden through its animator trigger and also marked closed, so
            // Reactor.GUI's open flag matches the animation.
            Reactor.GUI.Instance.buildPanelAnim.SetTrigger("Hide");
            Reactor.GUI.Instance.buildPanelOpen = false;


            Debug.Log("PRICE: " + buildingsPrices[buildingNumber]);
        }
        else
        {
            // Refusal covers both too little money and a click made during the one-second lock.
            Sound.Instance.WrongSound();
            // CHOOSE BUILD ERROR!
        }
    }

    IEnumerator ButtonBlockingCoroutine()
    {
        // WaitForSeconds runs on scaled time, so while Time.timeScale is zero the lock stays on.
        yield return new WaitForSeconds(1);
        cantChooseBuilidng = false;
    }

    /// <summary>
    /// Appends one price per building; a second call would add another 34 entries after the first
    /// ones instead of replacing them, which is why Setup calls it only once.
    /// </summary>
    void AddPricesToList()
    {
        buildingsPrices.Add(StatsManager.Instance.windTurbine.price);

        buildingsPrices.Add(StatsManager.Instance.office1.price);
        buildingsPrices.Add(StatsManager.Instance.office2.price);
        buildingsPrices.Add(StatsManager.Instance.office3.price);
        buildingsPrices.Add(StatsManager.Instance.office4.price);
        buildingsPrices.Add(StatsManager.Instance.office5.price);
        buildingsPrices.Add(StatsManager.Instance.smallResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.bigResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.battery.price);
        buildingsPrices.Add(StatsManager.Instance.coalMine.price);
        buildingsPrices.Add(StatsManager.Instance.coalBurner.price);
        buildingsPrices.Add(StatsManager.Instance.gasTank.price);
        buildingsPrices.Add(StatsManager.Instance.gasBurner.price);
        buildingsPrices.Add(StatsManager.Instance.smallGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.mediumGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.bigGenerator.price);
        buildingsPrices.Add(StatsManager.Instance.nuclearReactor.price);
        buildingsPrices.Add(StatsManager.Instance.thermoNuclear.price);
        buildingsPrices.Add(StatsManager.Instance.fusionReactor.price);
        buildingsPrices.Add(StatsManager.Instance.tokamak.price);
        buildingsPrices.Add(StatsManager.Instance.stellarator.price);
        buildingsPrices.Add(StatsManager.Instance.solarPanel.price);

        // Later buildings are appended after the first block, so office6 is number 22, not the
        // number after office5.
        buildingsPrices.Add(StatsManager.Instance.office6.price);

        buildingsPrices.Add(StatsManager.Instance.office7.price);

        buildingsPrices.Add(StatsManager.Instance.theBiggestGenerator.price);

        buildingsPrices.Add(StatsManager.Instance.ufoReactor.price);
        buildingsPrices.Add(StatsManager.Instance.arcReactor.price);

        buildingsPrices.Add(StatsManager.Instance.theBiggestResearchCenter.price);
        buildingsPrices.Add(StatsManager.Instance.cosmicRadiationReactor.price);
        buildingsPrices.Add(StatsManager.Instance.geoThermalReactor.price);
        buildingsPrices.Add(StatsManager.Instance.teslaReactor.price);

        buildingsPrices.Add(StatsManager.Instance.ultraGenerator.price);

        buildingsPrices.Add(StatsManager.Instance.office8.price);

        // Last entry, index 33.
        buildingsPrices.Add(StatsManager.Instance.darkEnergyReactor.price);
    }

    // ###################################### UPDATE LIFETIME TEXT ###################################
    void UpdateLifeTimeText(TextMeshProUGUI lifetimeText, double lifeTime)
    {
        // Plain concatenation rather than string.Format: the lifetime phrase, a colon and a space,
        // then IntegerSystem's text for the value. This is the only call here that passes false as
        // the second argument; every other label passes true.
        lifetimeText.text = STRING_BUILD_LIFETIME + ": " + Reactor.GUI.Instance.IntegerSystem(lifeTime, false);
    }

    void UpdateMaxHeatText(TextMeshProUGUI maxHeatText, double maxHeat)
    {
        // Unlike the lifetime label, the max-heat phrase is a format pattern, so the value goes
        // into its {0} slot.
        maxHeatText.text = string.Format(STRING_STATS_MAXHEAT, Reactor.GUI.Instance.IntegerSystem(maxHeat, true));
    }

    // ###################################### UPDATE OTHER TEXT ###################################
    public void UpdateAllTexts()
    {
        // Rewrites every label from current StatsManager values and reads Reactor.GUI.Instance, so
        // both must exist whenever a language change triggers it; every label field must be
        // assigned, because a null one throws and leaves the rest unwritten.
        UpdateLifeTimeText(wTurbineLifeTimeText, StatsManager.Instance.windTurbine.lifeTime);

        UpdateLifeTimeText(solarPanelLifeTimeTxt, StatsManager.Instance.solarPanel.lifeTime);
        // Generators show max heat from heatCapacitance instead of a lifetime line.
        UpdateMaxHeatText(gen1MaxHeatTxt, StatsManager.Instance.smallGenerator.heatCapacitance);
        UpdateLifeTimeText(coalBurnerLifeTimeTxt, StatsManager.Instance.coalBurner.lifeTime);

        UpdateLifeTimeText(gasBurnerLifeTimeTxt, StatsManager.Instance.gasBurner.lifeTime);
        UpdateMaxHeatText(gen2MaxHeatTxt, StatsManager.Instance.mediumGenerator.heatCapacitance);
        UpdateLifeTimeText(nuclearReactorLifeTimeTxt, StatsManager.Instance.nuclearReactor.lifeTime);
        UpdateMaxHeatText(gen3MaxHeatText, StatsManager.Instance.bigGenerator.heatCapacitance);
        UpdateLifeTimeText(thermoLifeTimeTxt, StatsManager.Instance.thermoNuclear.lifeTime);
        UpdateLifeTimeText(fusionLifeTimeTxt, StatsManager.Instance.fusionReactor.lifeTime);
        UpdateLifeTimeText(tokamakLifeTimeTxt, StatsManager.Instance.tokamak.lifeTime);
        UpdateLifeTimeText(stellaratorLifeTimeTxt, StatsManager.Instance.stellarator.lifeTime);
        UpdateMaxHeatText(gen4MaxHeatText, StatsManager.Instance.theBiggestGenerator.heatCapacitance);

        UpdateLifeTimeText(ufoReactorLifeTimeTxt, StatsManager.Instance.ufoReactor.lifeTime);
        UpdateLifeTimeText(arcReactorLifeTimeTxt, StatsManager.Instance.arcReactor.lifeTime);

        UpdateLifeTimeText(cosmicRadiationReactorLifeTimeTxt, StatsManager.Instance.cosmicRadiationReactor.lifeTime);
        UpdateLifeTimeText(geoThermalReactorLifeTimeTxt, StatsManager.Instance.geoThermalReactor.lifeTime);
        UpdateLifeTimeText(teslaReactorLifeTimeTxt, StatsManager.Instance.teslaReactor.lifeTime);

        UpdateLifeTimeText(darkEnergyReactorLifeTimeTxt, StatsManager.Instance.darkEnergyReactor.lifeTime);
        UpdateMaxHeatText(gen5MaxHeatTxt, StatsManager.Instance.ultraGenerator.heatCapacitance);

        //// DESCRIPTION
        office1Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office1.powerConversion, true));
        // Offices fill the sells phrase from powerConversion.
        office2Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office2.powerConversion, true));
        office3Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office3.powerConversion, true));
        office4Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office4.powerConversion, true));
        office5Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office5.powerConversion, true));

        office6Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office6.powerConversion, true));

        office7Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office7.powerConversion, true));

        office8Desc.text = string.Format(STRING_BUILD_SELLS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.office8.powerConversion, true));


        // Research centers fill the research phrase from resPointsProduction.
        smallResCenterDesc.text = string.Format(STRING_BUILD_PRODUCESRESEARCH, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.smallResearchCenter.resPointsProduction, true));
        bigResCenterDesc.text = string.Format(STRING_BUILD_PRODUCESRESEARCH, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.bigResearchCenter.resPointsProduction, true));

        theBiggestResCenterDesc.text = string.Format(STRING_BUILD_PRODUCESRESEARCH, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.theBiggestResearchCenter.resPointsProduction, true));

        // The wind turbine is the only building shown with the produces-power phrase, filled from
        // powerProduction; the heat buildings, from solar panel to dark energy reactor, use the
        // produces-heat phrase with heatProduction.
        wTurbineDesc.text = string.Format(STRING_BUILD_PRODUCESPOWER, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.windTurbine.powerProduction, true));
        solarPanelDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.solarPanel.heatProduction, true));
        coalBUrnerDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.coalBurner.heatProduction, true));
        gasBurnerDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.gasBurner.heatProduction, true));
        nuclearReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.nuclearReactor.heatProduction, true));
        thermoDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.thermoNuclear.heatProduction, true));
        fusionDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.fusionReactor.heatProduction, true));
        tokamakDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.tokamak.heatProduction, true));
        stellaratorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.stellarator.heatProduction, true));

        ufoReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.ufoReactor.heatProduction, true));
        arcReactorDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.arcReactor.heatProduction, true));

        cosmicRadiationDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.cosmicRadiationReactor.heatProduction, true));
        geoThermalDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.geoThermalReactor.heatProduction, true));
        teslaDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.teslaReactor.heatProduction, true));

        darkEnergyDesc.text = string.Format(STRING_BUILD_PRODUCESHEAT, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.darkEnergyReactor.heatProduction, true));

        // Generators fill the converts phrase from heatConversion.
        gen1Desc.text = string.Format(STRING_BUILD_CONVERTS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.smallGenerator.heatConversion, true));
        gen2Desc.text = string.Format(STRING_BUILD_CONVERTS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.mediumGenerator.heatConversion, true));
        gen3Desc.text = string.Format(STRING_BUILD_CONVERTS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.bigGenerator.heatConversion, true));
        gen4Desc.text = string.Format(STRING_BUILD_CONVERTS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.theBiggestGenerator.heatConversion, true));
        gen5Desc.text = string.Format(STRING_BUILD_CONVERTS, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.ultraGenerator.heatConversion, true));

        // The battery fills the increases-power phrase from its Capacity.
        batteryDesc.text = string.Format(STRING_BUILD_INCREASESPOWER, Reactor.GUI.Instance.IntegerSystem(StatsManager.Instance.battery.Capacity, true));
    }
}
