/*
 * Drives a statistics panel that lists each building type's owned count, its upgrade levels, its
 * per-building output and the count times that output, plus panel-wide totals, all as short
 * suffixed numbers. After a startup delay, a coroutine caches uppercased localized caption
 * templates, counts the buildings in GameData.data.buildingsScripts by numeric type code, and
 * rewrites every label. UpdateBuildingsAmount is the public entry point that repeats this
 * count-and-redraw. Each label is a caption passed through string.Format with a number shaped by
 * IntegerSystem. Update only keeps the auto-replace button and its checkmark in step with research
 * state and StatsManager's flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Awake publishes the component through the static Instance, so other scripts can call
/// UpdateBuildingsAmount without a scene reference. The TextMeshProUGUI fields are assigned in the
/// Inspector. UpdateTexts writes to them one after another with no null checks, so an unassigned
/// field throws at that label and leaves every label after it unchanged for that redraw.
/// </summary>
public class StatsPanel : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has woken. If more than one panel
    /// exists, the one whose Awake ran last is kept.
    /// </summary>
    public static StatsPanel Instance;

    /// <summary>
    /// Update rewrites its interactable state every frame from research slot index 3. A value set
    /// elsewhere is overwritten within one frame.
    /// </summary>
    public Button autoreplaceButton;

    /// <summary>
    /// Shown or hidden every frame to mirror StatsManager.Instance.autoReplacing. It reflects the
    /// flag and does not store state of its own.
    /// </summary>
    public GameObject checkmark;

    /// <summary>
    /// Each producer row has six labels: production level, lifetime level, per-building output,
    /// lifetime, count owned, and count times per-building output. UpdateTexts fills one prefix
    /// group from one StatsManager building entry, and the block for that entry shows which one.
    /// </summary>
    public TextMeshProUGUI wTProdLvlTxt, wTLifeTimeLvlTxt, wTProdTxt, wTLifeTxt, wTAmoTxt, wTAllProdTxt;
    public TextMeshProUGUI sPProdLvlTxt, sPLifeTimeLvlTxt, sPProdTxt, sPLifeTxt, sPAmoTxt, sPAllProdTxt;
    public TextMeshProUGUI cBProdLvlTxt, cBLifeTimeLvlTxt, cBProdTxt, cBLifeTxt, cBAmoTxt, cBAllProdTxt;
    public TextMeshProUGUI gBProdLvlTxt, gBLifeTimeLvlTxt, gBProdTxt, gBLifeTxt, gBAmoTxt, gBAllProdTxt;
    public TextMeshProUGUI nRProdLvlTxt, nRLifeTimeLvlTxt, nRProdTxt, nRLifeTxt, nRAmoTxt, nRAllProdTxt;
    public TextMeshProUGUI tNProdLvlTxt, tNLifeTimeLvlTxt, tNProdTxt, tNLifeTxt, tNAmoTxt, tNAllProdTxt;
    public TextMeshProUGUI fRProdLvlTxt, fRLifeTimeLvlTxt, fRProdTxt, fRLifeTxt, fRAmoTxt, fRAllProdTxt;
    public TextMeshProUGUI tokProdLvlTxt, tokLifeTimeLvlTxt, tokProdTxt, tokLifeTxt, tokAmoTxt, tokAllProdTxt;
    public TextMeshProUGUI stProdLvlTxt, stLifeTimeLvlTxt, stProdTxt, stLifeTxt, stAmoTxt, stAllProdTxt;
    public TextMeshProUGUI ufoProdLvlTxt, ufoLifeTimeLvlTxt, ufoProdTxt, ufoLifeTxt, ufoAmoTxt, ufoAllProdTxt;
    public TextMeshProUGUI arcProdLvlTxt, arcLifeTimeLvlTxt, arcProdTxt, arcLifeTxt, arcAmoTxt, arcAllProdTxt;
    public TextMeshProUGUI cRaProdLvlTxt, cRaLifeTimeLvlTxt, cRaProdTxt, cRaLifeTxt, cRaAmoTxt, cRaAllProdTxt;
    public TextMeshProUGUI gThProdLvlTxt, gThLifeTimeLvlTxt, gThProdTxt, gThLifeTxt, gThAmoTxt, gThAllProdTxt;
    public TextMeshProUGUI tsRProdLvlTxt, tsRLifeTimeLvlTxt, tsRProdTxt, tsRLifeTxt, tsRAmoTxt, tsRAllProdTxt;
    public TextMeshProUGUI drRProdLvlTxt, drRLifeTimeLvlTxt, drRProdTxt, drRLifeTxt, drRAmoTxt, drRAllProdTxt;
    /// <summary>
    /// Research-center rows have four labels: level, research points per building, count, and count
    /// times research points. rCen, rCen2 and rCen3 read smallResearchCenter, bigResearchCenter and
    /// theBiggestResearchCenter in that order.
    /// </summary>
    public TextMeshProUGUI rCenLvlTxt, rCenProd, rCenAmoTxt, rCenAllProdTxt;
    public TextMeshProUGUI rCen2LvlTxt, rCen2Prod, rCen2AmoTxt, rCen2AllProdTxt;
    public TextMeshProUGUI rCen3LvlTxt, rCen3Prod, rCen3AmoTxt, rCen3AllProdTxt;
    /// <summary>
    /// Battery row: level, per-battery Capacity, count, and count times Capacity. Its total does
    /// not include the fixed 200 that allCapTxt adds, so the two capacity figures differ by 200.
    /// </summary>
    public TextMeshProUGUI batLvlTxt, batCapacityTxt, batAmoTxt, batAllProdTxt;
    /// <summary>
    /// Office rows: level, per-office sell rate with octopusOfficeBonus applied, count, and count
    /// times that rate. Each offN group reads StatsManager.Instance.officeN.
    /// </summary>
    public TextMeshProUGUI off1LvlTxt, off1ConvTxt, off1AmoTxt, off1AllProdTxt;
    public TextMeshProUGUI off2LvlTxt, off2ConvTxt, off2AmoTxt, off2AllProdTxt;
    public TextMeshProUGUI off3LvlTxt, off3ConvTxt, off3AmoTxt, off3AllProdTxt;
    public TextMeshProUGUI off4LvlTxt, off4ConvTxt, off4AmoTxt, off4AllProdTxt;
    public TextMeshProUGUI off5LvlTxt, off5ConvTxt, off5AmoTxt, off5AllProdTxt;
    public TextMeshProUGUI off6LvlTxt, off6ConvTxt, off6AmoTxt, off6AllProdTxt;
    public TextMeshProUGUI off7LvlTxt, off7ConvTxt, off7AmoTxt, off7AllProdTxt;
    public TextMeshProUGUI off8LvlTxt, off8ConvTxt, off8AmoTxt, off8AllProdTxt;
    /// <summary>
    /// Generator rows have six labels. productionlvl is shown under the effectiveness-level caption
    /// and LifeTimelvl under the max-heat-level caption, followed by heatConversion,
    /// heatCapacitance, count, and count times heatConversion. gen1 to gen5 read smallGenerator,
    /// mediumGenerator, bigGenerator, theBiggestGenerator and ultraGenerator.
    /// </summary>
    public TextMeshProUGUI gen1ConversionLvlTxt, gen1MaxHeatLvlTxt, gen1ConversionTxt, gen1MaxHeatTxt, gen1AmoTxt, gen1AllProdTxt;
    public TextMeshProUGUI gen2ConversionLvlTxt, gen2MaxHeatLvlTxt, gen2ConversionTxt, gen2MaxHeatTxt, gen2AmoTxt, gen2AllProdTxt;
    public TextMeshProUGUI gen3ConversionLvlTxt, gen3MaxHeatLvlTxt, gen3ConversionTxt, gen3MaxHeatTxt, gen3AmoTxt, gen3AllProdTxt;
    public TextMeshProUGUI gen4ConversionLvlTxt, gen4MaxHeatLvlTxt, gen4ConversionTxt, gen4MaxHeatTxt, gen4AmoTxt, gen4AllProdTxt;
    public TextMeshProUGUI gen5ConversionLvlTxt, gen5MaxHeatLvlTxt, gen5ConversionTxt, gen5MaxHeatTxt, gen5AmoTxt, gen5AllProdTxt;
    /// <summary>
    /// Panel-wide totals: power gain and money gain come from Reactor.GUI.Instance. The other three
    /// are the summed building count, the summed generator conversion, and battery capacity plus
    /// 200.
    /// </summary>
    public TextMeshProUGUI allProdTxt, allBuildsTxt, allSellsTxt, allConvTxt, allCapTxt;
    /// <summary>
    /// Scratch field for IntegerSystem holding the magnitude suffix picked for the current number.
    /// It is reset at the start of each call, so no suffix carries over between calls.
    /// </summary>
    string textToDisplay;
    /// <summary>
    /// Scratch field for IntegerSystem holding the input divided down to the band named by
    /// textToDisplay, ready for fixed-point formatting.
    /// </summary>
    double tempDouble;

    /// <summary>
    /// Per-type building counts. UpdateBuildingsAmount rebuilds them from zero out of the
    /// buildingType codes. They are public, but the next recount resets them, so values written
    /// from outside last only until then.
    /// </summary>
    public int windTurbinesAmt;
    public int solarPanelAmt;
    public int coalBurnerAmt;
    public int gasBurnerAmt;
    public int nuclearReactorAmt;
    public int thermoNuclearAmt;
    public int fusionAmt;
    public int tokamakAmt;
    public int stellaratorAmt;
    public int ufoReactorAmt;
    public int arcReactorAmt;
    public int cosmicRadiationReactorAmt;
    public int geoThermalReactorAmt;
    public int teslaReactorAmt;
    public int darkEnergyReactorAmt;
    /// <summary>
    /// Generator counts feed both the per-generator total rows and the panel-wide conversion sum in
    /// UpdateTexts. Changing how they are counted changes both figures.
    /// </summary>
    public int smallGenAmt;
    public int medGenAmt;
    public int bigGenAmt;
    public int thebiggestGenAmt;
    public int ultraGenAmt;
    /// <summary>
    /// Research-center counts multiply resPointsProduction in the research rows. They are also part
    /// of allBuildsAmt.
    /// </summary>
    public int resCenAmt;
    public int bigResCenAmt;
    public int theBiggestResCenAmt;
    /// <summary>
    /// Office counts multiply the bonus-adjusted sell rate in the office total rows. Type codes 1
    /// to 5, 22, 23 and 32 feed them.
    /// </summary>
    public int office1Amt;
    public int office2Amt;
    public int office3Amt;
    public int office4Amt;
    public int office5Amt;
    public int office6Amt;
    public int office7Amt;
    public int office8Amt;
    /// <summary>
    /// The battery count multiplies battery.Capacity both in batAllProdTxt and in the allCapTxt
    /// panel total.
    /// </summary>
    public int batteriesAmt;

    /// <summary>
    /// Localized caption templates, uppercased and cached by SetupLocalizationTexts. Each one is
    /// passed to string.Format with a single argument, so the localized text needs a {0}
    /// placeholder to show the number. A template without a placeholder prints without the number,
    /// and unmatched braces make string.Format throw FormatException.
    /// </summary>
    string STRING_STATS_TOTALPOWER;
    string STRING_STATS_TOTAL_MONEYGAIN;
    string STRING_STATS_YOUHAVE_BUILDINS;
    string STRING_STATS_TOTALCONVERTION;
    string STRING_STATS_TOTALCAPACITY;

    /// <summary>
    /// Row captions shared across many rows. STRING_STATS_PRODUCTION labels both producer output
    /// and research-point output. STRING_STATS_YOUHAVE_BUILDINS labels every count and also the
    /// panel-wide building total, so rewording one caption affects all of those rows.
    /// </summary>
    string STRING_STATS_PRODUCTIONLVL;
    string STRING_STATS_LIFETIMELVL;
    string STRING_STATS_PRODUCTION;
    string STRING_STATS_LIFETIME;
    string STRING_STATS_TOTALPRODUCTION;
    string STRING_STATS_LVL;
    string STRING_STATS_CAPACITY;
    string STRING_STATS_SELLS;
    string STRING_STATS_TOTALSELLS;
    string STRING_STATS_EFECTIVENESSLVL;
    string STRING_STATS_MAXHEATLVL;
    string STRING_BUILD_CONVERTS;
    string STRING_STATS_MAXHEAT;

    /// <summary>
    /// Assigned in Awake rather than Start, so Instance is ready before the Start methods of
    /// objects loaded together with it run.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Start only launches the delayed setup coroutine. Until that coroutine reaches its first
    /// redraw, the labels keep whatever text they had in the scene.
    /// </summary>
    void Start()
    {
        StartCoroutine(SetupTextAtStartup());
    }
    /// <summary>
    /// Fills the captions, then does the first count-and-redraw, then subscribes to language
    /// changes. The order matters: UpdateBuildingsAmount ends in UpdateTexts, which formats with
    /// the cached STRING_ fields, and string.Format throws ArgumentNullException if a template is
    /// still null.
    /// </summary>
    IEnumerator SetupTextAtStartup()
    {
        // Yielding null first resumes the coroutine on the next frame, so the Start methods of
        // other objects have already run before the timed wait begins.
        yield return null;
        // WaitForSeconds counts scaled game time. While Time.timeScale is 0 this wait does not
        // finish, and the panel stays unfilled. The 1.5 seconds also decide how much the other
        // scripts have set up before buildingsScripts is first read.
        yield return new WaitForSeconds(1.5f);
        // Must come before UpdateBuildingsAmount, because the redraw it triggers formats with
        // these templates.
        SetupLocalizationTexts();
        UpdateBuildingsAmount();
        // Subscribing after the first fill means later language switches rerun
        // SetupLocalizationTexts. That refreshes only the cached templates. The visible labels
        // show the new language the next time UpdateBuildingsAmount runs.
        StatsManager.languageManager.OnChangeLanguage += SetupLocalizationTexts;
    }
    /// <summary>
    /// Reads each caption key from the static StatsManager.languageManager and caches it uppercased
    /// with ToUpper, which follows the current culture. The parameter exists so the method can be
    /// attached to OnChangeLanguage. Its value is ignored, and the null default lets the coroutine
    /// call the method with no argument.
    /// </summary>
    void SetupLocalizationTexts(SmartLocalization.LanguageManager languageManager = null)
    {
        STRING_STATS_TOTALPOWER = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALPOWER").ToUpper();
        STRING_STATS_TOTAL_MONEYGAIN = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTAL_MONEYGAIN").ToUpper();
        STRING_STATS_YOUHAVE_BUILDINS = StatsManager.languageManager.GetTextValue("STRING_STATS_YOUHAVE_BUILDINS").ToUpper();
        STRING_STATS_TOTALCONVERTION = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALCONVERTION").ToUpper();
        STRING_STATS_TOTALCAPACITY = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALCAPACITY").ToUpper();
        STRING_STATS_PRODUCTIONLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_PRODUCTIONLVL").ToUpper();
        STRING_STATS_LIFETIMELVL = StatsManager.languageManager.GetTextValue("STRING_STATS_LIFETIMELVL").ToUpper();
        STRING_STATS_PRODUCTION = StatsManager.languageManager.GetTextValue("STRING_STATS_PRODUCTION").ToUpper();
        STRING_STATS_LIFETIME = StatsManager.languageManager.GetTextValue("STRING_STATS_LIFETIME").ToUpper();
        STRING_STATS_TOTALPRODUCTION = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALPRODUCTION").ToUpper();
        STRING_STATS_LVL = StatsManager.languageManager.GetTextValue("STRING_STATS_LVL").ToUpper();
        STRING_STATS_CAPACITY = StatsManager.languageManager.GetTextValue("STRING_STATS_CAPACITY").ToUpper();
        STRING_STATS_SELLS = StatsManager.languageManager.GetTextValue("STRING_STATS_SELLS").ToUpper();
        STRING_STATS_TOTALSELLS = StatsManager.languageManager.GetTextValue("STRING_STATS_TOTALSELLS").ToUpper();
        STRING_STATS_EFECTIVENESSLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_EFECTIVENESSLVL").ToUpper();
        STRING_STATS_MAXHEATLVL = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEATLVL").ToUpper();
        STRING_BUILD_CONVERTS = StatsManager.languageManager.GetTextValue("STRING_BUILD_CONVERTS").ToUpper();
        STRING_STATS_MAXHEAT = StatsManager.languageManager.GetTextValue("STRING_STATS_MAXHEAT").ToUpper();
    }

    /// <summary>
    /// Runs every frame but only syncs two UI elements with state owned by ResearchGUI and
    /// StatsManager. It does no text formatting; that stays in UpdateTexts.
    /// </summary>
    void Update()
    {
        // Research slot index 3 gates auto-replace: 0 disables the button and any other value
        // enables it. unlockedTech needs at least four entries, or this index throws on every
        // frame.
        if (ResearchGUI.Instance.unlockedTech[3] == 0)
        {
            autoreplaceButton.interactable = false;
        }
        else
        {
            autoreplaceButton.interactable = true;
        }
        // The checkmark follows the flag instead of being toggled on click, so changes that other
        // code makes to autoReplacing also appear here within a frame.
        if (StatsManager.Instance.autoReplacing)
        {
            checkmark.SetActive(true);
        }
        else
        {
            checkmark.SetActive(false);
        }
    }

    /// <summary>
    /// Flips StatsManager.Instance.autoReplacing, and the checkmark catches up in the next Update.
    /// The method does not check the research unlock itself. The gating comes only from the
    /// button's interactable state set in Update.
    /// </summary>
    public void AutoReplaceSwitcher()
    {
        StatsManager.Instance.autoReplacing = !StatsManager.Instance.autoReplacing;
    }

    /// <summary>
    /// Rewrites every label from the counters and the current StatsManager building stats. It is
    /// private and called only at the end of UpdateBuildingsAmount. A stat upgrade that is not
    /// followed by a recount leaves old numbers on screen. Levels, rates and totals use
    /// IntegerSystem with round true, so level 5 prints as 5.00. Counts use round false.
    /// </summary>
    void UpdateTexts()
    {
        // Sum of all 32 per-type counters. The switch counts each building into at most one
        // counter, so this equals the number of buildings with a recognized type code.
        // Unrecognized codes are missing from both this sum and the rows.
        int allBuildsAmt = windTurbinesAmt + solarPanelAmt + coalBurnerAmt + gasBurnerAmt + nuclearReactorAmt
            + thermoNuclearAmt + fusionAmt + tokamakAmt + stellaratorAmt + ufoReactorAmt + arcReactorAmt
            + cosmicRadiationReactorAmt + geoThermalReactorAmt + teslaReactorAmt + darkEnergyReactorAmt + smallGenAmt
            + medGenAmt + bigGenAmt + thebiggestGenAmt + ultraGenAmt + resCenAmt + bigResCenAmt + theBiggestResCenAmt
            + office1Amt + office2Amt + office3Amt + office4Amt + office5Amt + office6Amt + office7Amt + office8Amt + batteriesAmt;

        // Power and money gain are read directly from Reactor.GUI.Instance and are not derived
        // from the per-type rows below. They follow whatever that object last computed.
        allProdTxt.text = 
            string.Format(STRING_STATS_TOTALPOWER, IntegerSystem(Reactor.GUI.Instance.currentPowerGain , true));
        allSellsTxt.text = 
            string.Format(STRING_STATS_TOTAL_MONEYGAIN, IntegerSystem(Reactor.GUI.Instance.currentMoneyGain, true));
        allBuildsTxt.text = 
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(allBuildsAmt, false));

        // Total conversion sums count times heatConversion over the five generator types. Example:
        // 2 small at 10 and 1 medium at 50 give 2*10 + 1*50 = 70, shown as 70.00. A sum of 1500
        // would show as 1.50k.
        allConvTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(smallGenAmt * StatsManager.Instance.smallGenerator.heatConversion +
            medGenAmt * StatsManager.Instance.mediumGenerator.heatConversion +
            bigGenAmt * StatsManager.Instance.bigGenerator.heatConversion +
            thebiggestGenAmt * StatsManager.Instance.theBiggestGenerator.heatConversion +
            ultraGenAmt * StatsManager.Instance.ultraGenerator.heatConversion,true));
        // Total capacity is batteries times battery.Capacity plus a fixed 200, so with no
        // batteries it still shows 200.00. Example: 3 batteries at Capacity 500 give 1700, shown
        // as 1.70k, while batAllProdTxt shows 1.50k because it omits the 200.
        allCapTxt.text =
            string.Format(STRING_STATS_TOTALCAPACITY, IntegerSystem(batteriesAmt * StatsManager.Instance.battery.Capacity + 200 , true));

        // The wind output and total read powerProduction, where the other fourteen producer blocks
        // read heatProduction. The total is count times the per-building value; for example, 4
        // turbines at 25 show 100.00.
        wTProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.windTurbine.productionlvl, true));
        wTLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.windTurbine.LifeTimelvl, true));
        wTProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.windTurbine.powerProduction, true));
        // lifeTime goes through the same suffix scaling as output, so a lifetime of 2500 is shown
        // as 2.50k rather than as a plain count.
        wTLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.windTurbine.lifeTime, true));
        wTAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(windTurbinesAmt, false));
        wTAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(windTurbinesAmt * StatsManager.Instance.windTurbine.powerProduction,true));

        // Solar follows the wind layout but reads heatProduction for both the per-panel line and
        // the total.
        sPProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.solarPanel.productionlvl, true));
        sPLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.solarPanel.LifeTimelvl, true));
        sPProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.solarPanel.heatProduction, true));
        sPLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.solarPanel.lifeTime, true));
        sPAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(solarPanelAmt, false));
        sPAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(solarPanelAmt * StatsManager.Instance.solarPanel.heatProduction, true));

        // From here through the dark-energy block the pattern repeats: productionlvl, LifeTimelvl,
        // heatProduction, lifeTime, count, and count times heatProduction. Adding a producer type
        // takes six label fields, a counter, a switch case, a term in allBuildsAmt and a block
        // like this one.
        cBProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.coalBurner.productionlvl, true));
        cBLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.coalBurner.LifeTimelvl, true));
        cBProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.coalBurner.heatProduction, true));
        cBLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.coalBurner.lifeTime, true));
        cBAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(coalBurnerAmt, false));
        cBAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(coalBurnerAmt * StatsManager.Instance.coalBurner.heatProduction, true));

        gBProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.gasBurner.productionlvl, true));
        gBLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.gasBurner.LifeTimelvl, true));
        gBProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION,IntegerSystem(StatsManager.Instance.gasBurner.heatProduction, true));
        gBLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.gasBurner.lifeTime, true));
        gBAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(gasBurnerAmt, false));
        gBAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(gasBurnerAmt * StatsManager.Instance.gasBurner.heatProduction, true));

        nRProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.nuclearReactor.productionlvl, true));
        nRLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.nuclearReactor.LifeTimelvl, true));
        nRProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.nuclearReactor.heatProduction, true));
        nRLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.nuclearReactor.lifeTime,true));
        nRAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(nuclearReactorAmt, false));
        nRAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(nuclearReactorAmt * StatsManager.Instance.nuclearReactor.heatProduction, true));
        
        // The fusion block comes before the thermonuclear block, while its counter comes after in
        // the field list. Each block writes only its own labels, so the order of blocks has no
        // effect on the output.
        fRProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.fusionReactor.productionlvl, true));
        fRLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.fusionReactor.LifeTimelvl, true));
        fRProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.fusionReactor.heatProduction, true));
        fRLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.fusionReactor.lifeTime,true));
        fRAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(fusionAmt, false));
        fRAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(fusionAmt * StatsManager.Instance.fusionReactor.heatProduction,true));

        tNProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.thermoNuclear.productionlvl, true));
        tNLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.thermoNuclear.LifeTimelvl, true));
        tNProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.thermoNuclear.heatProduction, true));
        tNLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.thermoNuclear.lifeTime,true));
        tNAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(thermoNuclearAmt, false));
        tNAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(thermoNuclearAmt * StatsManager.Instance.thermoNuclear.heatProduction,true));

        // The tokamak total is tokamakAmt times tokamak.heatProduction. A row with no buildings
        // still shows its per-building stats, with count 0 and total 0.00.
        tokProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.tokamak.productionlvl,true));
        tokLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.tokamak.LifeTimelvl,true));
        tokProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.tokamak.heatProduction, true));
        tokLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.tokamak.lifeTime, true));
        tokAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(tokamakAmt, false));
        tokAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(tokamakAmt * StatsManager.Instance.tokamak.heatProduction,true));

        stProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.stellarator.productionlvl,true));
        stLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.stellarator.LifeTimelvl, true));
        stProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.stellarator.heatProduction, true));
        stLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.stellarator.lifeTime,true));
        stAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(stellaratorAmt,false));
        stAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(stellaratorAmt * StatsManager.Instance.stellarator.heatProduction,true));

        ufoProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.ufoReactor.productionlvl,true));
        ufoLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.ufoReactor.LifeTimelvl,true));
        ufoProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.ufoReactor.heatProduction, true));
        ufoLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.ufoReactor.lifeTime,true));
        ufoAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(ufoReactorAmt, false));
        ufoAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(ufoReactorAmt * StatsManager.Instance.ufoReactor.heatProduction,true));

        arcProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.arcReactor.productionlvl,true));
        arcLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.arcReactor.LifeTimelvl,true));
        arcProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.arcReactor.heatProduction,true));
        arcLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.arcReactor.lifeTime,true));
        arcAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(arcReactorAmt,false));
        arcAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(arcReactorAmt * StatsManager.Instance.arcReactor.heatProduction, true));

        // Large totals move into higher suffix bands. For example, 12 reactors at 2.5E+20 give
        // 3E+21, which IntegerSystem divides by 1E+21 and shows as 3.00AC.
        cRaProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.cosmicRadiationReactor.productionlvl,true));
        cRaLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.cosmicRadiationReactor.LifeTimelvl,true));
        cRaProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.cosmicRadiationReactor.heatProduction, true));
        cRaLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.cosmicRadiationReactor.lifeTime,true));
        cRaAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(cosmicRadiationReactorAmt, false));
        cRaAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(cosmicRadiationReactorAmt * StatsManager.Instance.cosmicRadiationReactor.heatProduction,true));

        gThProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.geoThermalReactor.productionlvl,true));
        gThLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.geoThermalReactor.LifeTimelvl, true));
        gThProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.geoThermalReactor.heatProduction, true));
        gThLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.geoThermalReactor.lifeTime,true));
        gThAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(geoThermalReactorAmt, false));
        gThAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(geoThermalReactorAmt * StatsManager.Instance.geoThermalReactor.heatProduction,true));

        tsRProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.teslaReactor.productionlvl, true));
        tsRLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.teslaReactor.LifeTimelvl, true));
        tsRProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.teslaReactor.heatProduction,true));
        tsRLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.teslaReactor.lifeTime,true));
        tsRAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(teslaReactorAmt, false));
        tsRAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(teslaReactorAmt * StatsManager.Instance.teslaReactor.heatProduction,true));

        // Dark energy is the last producer block. Its count comes from type code 33, the highest
        // code handled in UpdateBuildingsAmount.
        drRProdLvlTxt.text =
            string.Format(STRING_STATS_PRODUCTIONLVL, IntegerSystem(StatsManager.Instance.darkEnergyReactor.productionlvl,true));
        drRLifeTimeLvlTxt.text =
            string.Format(STRING_STATS_LIFETIMELVL, IntegerSystem(StatsManager.Instance.darkEnergyReactor.LifeTimelvl, true));
        drRProdTxt.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.darkEnergyReactor.heatProduction, true));
        drRLifeTxt.text =
            string.Format(STRING_STATS_LIFETIME, IntegerSystem(StatsManager.Instance.darkEnergyReactor.lifeTime,true));
        drRAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(darkEnergyReactorAmt , false));
        drRAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(darkEnergyReactorAmt * StatsManager.Instance.darkEnergyReactor.heatProduction,true));

        // Research centers have a single level, shown with STRING_STATS_LVL from productionlvl.
        // Their output uses STRING_STATS_PRODUCTION with resPointsProduction, the same caption as
        // producer output. Example: 3 centers at 40 points show a total of 120.00.
        rCenLvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.smallResearchCenter.productionlvl,true));
        rCenProd.text =
            string.Format(STRING_STATS_PRODUCTION,IntegerSystem(StatsManager.Instance.smallResearchCenter.resPointsProduction,true));
        rCenAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(resCenAmt,false));
        rCenAllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(resCenAmt * StatsManager.Instance.smallResearchCenter.resPointsProduction,true));

        rCen2LvlTxt.text =
            string.Format(STRING_STATS_LVL, IntegerSystem(StatsManager.Instance.bigResearchCenter.productionlvl,true));
        rCen2Prod.text = 
            string.Format(STRING_STATS_PRODUCTION,IntegerSystem(StatsManager.Instance.bigResearchCenter.resPointsProduction,true));
        rCen2AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(bigResCenAmt,false));
        rCen2AllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(bigResCenAmt * StatsManager.Instance.bigResearchCenter.resPointsProduction,true));

        // The third research row reads theBiggestResearchCenter. Its count comes from type code
        // 27.
        rCen3LvlTxt.text =
            string.Format(STRING_STATS_LVL, IntegerSystem(StatsManager.Instance.theBiggestResearchCenter.productionlvl,true));
        rCen3Prod.text =
            string.Format(STRING_STATS_PRODUCTION, IntegerSystem(StatsManager.Instance.theBiggestResearchCenter.resPointsProduction,true));
        rCen3AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(theBiggestResCenAmt,false));
        rCen3AllProdTxt.text =
            string.Format(STRING_STATS_TOTALPRODUCTION, IntegerSystem(theBiggestResCenAmt * StatsManager.Instance.theBiggestResearchCenter.resPointsProduction,true));

        // Battery level reuses productionlvl. The total line uses STRING_STATS_TOTALCAPACITY, the
        // same caption as allCapTxt, but without the extra 200.
        batLvlTxt.text =
            string.Format(STRING_STATS_LVL, IntegerSystem(StatsManager.Instance.battery.productionlvl,true));
        batCapacityTxt.text =
            string.Format(STRING_STATS_CAPACITY, IntegerSystem(StatsManager.Instance.battery.Capacity,true));
        batAmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(batteriesAmt,false));
        batAllProdTxt.text =
            string.Format(STRING_STATS_TOTALCAPACITY, IntegerSystem(batteriesAmt * StatsManager.Instance.battery.Capacity,true));


        // Offices show the sell rate with the bonus percentage added: powerConversion +
        // powerConversion * octopusOfficeBonus/100. Dividing by 100f gives a floating result, so
        // an integer bonus such as 25 becomes 0.25 instead of truncating to 0. Example: conversion
        // 40 with bonus 25 gives 40 + 10 = 50.00.
        off1LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office1.productionlvl,true));
        off1ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office1.powerConversion + StatsManager.Instance.office1.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus/100f),true));
        off1AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office1Amt,false));
        // The total repeats the rate formula scaled by the count: count*conversion +
        // count*conversion*bonus/100. Example: 3 offices at 40 with bonus 25 give 120 + 30 =
        // 150.00.
        off1AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office1Amt * StatsManager.Instance.office1.powerConversion + office1Amt * StatsManager.Instance.office1.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus/100f),true));


        // Office2 uses the same formula with office2 values. All eight office blocks share
        // octopusOfficeBonus, so a change to that value moves every office rate at once.
        off2LvlTxt.text =
            string.Format(STRING_STATS_LVL, IntegerSystem(StatsManager.Instance.office2.productionlvl,true));
        off2ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office2.powerConversion + StatsManager.Instance.office2.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus/100f),true));
        off2AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office2Amt,false));
        off2AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office2Amt * StatsManager.Instance.office2.powerConversion + office2Amt * StatsManager.Instance.office2.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));

        off3LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office3.productionlvl,true));
        off3ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office3.powerConversion + StatsManager.Instance.office3.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off3AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office3Amt,false));
        off3AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office3Amt * StatsManager.Instance.office3.powerConversion + office3Amt * StatsManager.Instance.office3.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));

        off4LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office4.productionlvl,true));
        off4ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office4.powerConversion + StatsManager.Instance.office4.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off4AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office4Amt,false));
        off4AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office4Amt * StatsManager.Instance.office4.powerConversion + office4Amt * StatsManager.Instance.office4.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));

        off5LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office5.productionlvl,true));
        off5ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office5.powerConversion + StatsManager.Instance.office5.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off5AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office5Amt,false));
        off5AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office5Amt * StatsManager.Instance.office5.powerConversion + office5Amt * StatsManager.Instance.office5.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));

         // Offices 6 to 8 use the same formula. A change to the bonus rule has to be made in all
         // eight rate lines and all eight total lines.
         off6LvlTxt.text =
            string.Format(STRING_STATS_LVL, IntegerSystem(StatsManager.Instance.office6.productionlvl,true));
        off6ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office6.powerConversion + StatsManager.Instance.office6.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off6AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office6Amt,false));
        off6AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office6Amt * StatsManager.Instance.office6.powerConversion + office6Amt * StatsManager.Instance.office6.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));

         off7LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office7.productionlvl, true));
        off7ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office7.powerConversion + StatsManager.Instance.office7.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off7AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS, IntegerSystem(office7Amt, false));
        off7AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office7Amt * StatsManager.Instance.office7.powerConversion + office7Amt * StatsManager.Instance.office7.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f),true));

         off8LvlTxt.text =
            string.Format(STRING_STATS_LVL,IntegerSystem(StatsManager.Instance.office8.productionlvl,true));
        off8ConvTxt.text =
            string.Format(STRING_STATS_SELLS, IntegerSystem(StatsManager.Instance.office8.powerConversion + StatsManager.Instance.office8.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f), true));
        off8AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(office8Amt,false));
        off8AllProdTxt.text =
            string.Format(STRING_STATS_TOTALSELLS, IntegerSystem(office8Amt * StatsManager.Instance.office8.powerConversion + office8Amt * StatsManager.Instance.office8.powerConversion *
            (StatsManager.Instance.octopusOfficeBonus / 100f),true));


        // Generator rows show productionlvl and LifeTimelvl under the effectiveness and max-heat
        // captions, then heatConversion and heatCapacitance. The per-type total is count times
        // heatConversion. The five totals together equal the allConvTxt figure computed earlier.
        gen1ConversionLvlTxt.text =
            string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(StatsManager.Instance.smallGenerator.productionlvl, true));
        gen1MaxHeatLvlTxt.text =
            string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(StatsManager.Instance.smallGenerator.LifeTimelvl, true));
        gen1ConversionTxt.text =
            string.Format(STRING_BUILD_CONVERTS, IntegerSystem(StatsManager.Instance.smallGenerator.heatConversion, true));
        // heatCapacitance is shown per generator only. This panel does not multiply it by the
        // count or add it into a total.
        gen1MaxHeatTxt.text =
            string.Format(STRING_STATS_MAXHEAT, IntegerSystem(StatsManager.Instance.smallGenerator.heatCapacitance, true));
        gen1AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(smallGenAmt,false));
        gen1AllProdTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(smallGenAmt * StatsManager.Instance.smallGenerator.heatConversion,true));

         gen2ConversionLvlTxt.text =
            string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(StatsManager.Instance.mediumGenerator.productionlvl, true));
        gen2MaxHeatLvlTxt.text =
            string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(StatsManager.Instance.mediumGenerator.LifeTimelvl, true));
        gen2ConversionTxt.text =
            string.Format(STRING_BUILD_CONVERTS, IntegerSystem(StatsManager.Instance.mediumGenerator.heatConversion,true));
        gen2MaxHeatTxt.text =
            string.Format(STRING_STATS_MAXHEAT, IntegerSystem(StatsManager.Instance.mediumGenerator.heatCapacitance, true));
        gen2AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(medGenAmt,false));
        gen2AllProdTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(medGenAmt * StatsManager.Instance.mediumGenerator.heatConversion, true));

         gen3ConversionLvlTxt.text =
            string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(StatsManager.Instance.bigGenerator.productionlvl,true));
        gen3MaxHeatLvlTxt.text =
            string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(StatsManager.Instance.bigGenerator.LifeTimelvl,true));
        gen3ConversionTxt.text =
            string.Format(STRING_BUILD_CONVERTS, IntegerSystem(StatsManager.Instance.bigGenerator.heatConversion, true));
        gen3MaxHeatTxt.text =
            string.Format(STRING_STATS_MAXHEAT, IntegerSystem(StatsManager.Instance.bigGenerator.heatCapacitance, true));
        gen3AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(bigGenAmt,false));
        gen3AllProdTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(bigGenAmt * StatsManager.Instance.bigGenerator.heatConversion,true));

        gen4ConversionLvlTxt.text =
            string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(StatsManager.Instance.theBiggestGenerator.productionlvl,true));
        gen4MaxHeatLvlTxt.text =
            string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(StatsManager.Instance.theBiggestGenerator.LifeTimelvl,true));
        gen4ConversionTxt.text =
            string.Format(STRING_BUILD_CONVERTS, IntegerSystem(StatsManager.Instance.theBiggestGenerator.heatConversion,true));
        gen4MaxHeatTxt.text =
            string.Format(STRING_STATS_MAXHEAT, IntegerSystem(StatsManager.Instance.theBiggestGenerator.heatCapacitance,true));
        gen4AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(thebiggestGenAmt,false));
        gen4AllProdTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(thebiggestGenAmt * StatsManager.Instance.theBiggestGenerator.heatConversion,true));
       
        // The ultra generator block writes the last labels. Nothing here reads labels back, so the
        // order of writes matters only when a label throws partway through.
        gen5ConversionLvlTxt.text =
            string.Format(STRING_STATS_EFECTIVENESSLVL, IntegerSystem(StatsManager.Instance.ultraGenerator.productionlvl,true));
        gen5MaxHeatLvlTxt.text =
            string.Format(STRING_STATS_MAXHEATLVL, IntegerSystem(StatsManager.Instance.ultraGenerator.LifeTimelvl,true));
        gen5ConversionTxt.text =
            string.Format(STRING_BUILD_CONVERTS, IntegerSystem(StatsManager.Instance.ultraGenerator.heatConversion, true));
        gen5MaxHeatTxt.text =
            string.Format(STRING_STATS_MAXHEAT, IntegerSystem(StatsManager.Instance.ultraGenerator.heatCapacitance, true));
        gen5AmoTxt.text =
            string.Format(STRING_STATS_YOUHAVE_BUILDINS , IntegerSystem(ultraGenAmt,false));
        gen5AllProdTxt.text =
            string.Format(STRING_STATS_TOTALCONVERTION, IntegerSystem(ultraGenAmt * StatsManager.Instance.ultraGenerator.heatConversion,true));
    }

    /// <summary>
    /// Public entry point for refreshing the panel: zero the counters, count buildings by type
    /// code, then redraw. It must not run before SetupLocalizationTexts has filled the caption
    /// templates, because the redraw formats with them.
    /// </summary>
    public void UpdateBuildingsAmount()
    {
        // Resetting first means repeated calls give the same counts instead of adding to the
        // previous ones.
        windTurbinesAmt = 0;
        solarPanelAmt = 0;
        coalBurnerAmt = 0;
        gasBurnerAmt = 0;
        nuclearReactorAmt = 0;
        thermoNuclearAmt = 0;
        fusionAmt = 0;
        tokamakAmt = 0;
        stellaratorAmt = 0;
        ufoReactorAmt = 0;
        arcReactorAmt = 0;
        cosmicRadiationReactorAmt = 0;
        geoThermalReactorAmt = 0;
        teslaReactorAmt = 0;
        darkEnergyReactorAmt = 0;
        smallGenAmt = 0;
        medGenAmt = 0;
        bigGenAmt = 0;
        thebiggestGenAmt = 0;
        ultraGenAmt = 0;
        resCenAmt = 0;
        bigResCenAmt = 0;
        theBiggestResCenAmt = 0;
        office1Amt = 0;
        office2Amt = 0;
        office3Amt = 0;
        office4Amt = 0;
        office5Amt = 0;
        office6Amt = 0;
        office7Amt = 0;
        office8Amt = 0;
        batteriesAmt = 0;

        // Each building is counted by its integer buildingType. The code-to-counter mapping exists
        // only in this switch. A new building type needs a case here, a reset line above and a
        // term in allBuildsAmt.
        foreach (Building building in GameData.data.buildingsScripts)
        {
            // The codes do not follow the display order. Office6, office7 and office8 use 22, 23
            // and 32, and solar panels use 21.
            switch (building.buildingType)
            {
                case 0:
                    windTurbinesAmt++;
                    break;
                case 1:
                    office1Amt++;
                    break;
                case 2:
                    office2Amt++;
                    break;
                case 3:
                    office3Amt++;
                    break;
                case 4:
                    office4Amt++;
                    break;
                case 5:
                    office5Amt++;
                    break;
                case 6:
                    resCenAmt++;
                    break;
                case 7:
                    bigResCenAmt++;
                    break;
                case 8:
                    batteriesAmt++;
                    break;
                case 10:
                    coalBurnerAmt++;
                    break;
                case 12:
                    gasBurnerAmt++;
                    break;
                case 13:
                    smallGenAmt++;
                    break;
                case 14:
                    medGenAmt++;
                    break;
                case 15:
                    bigGenAmt++;
                    break;
                case 16:
                    nuclearReactorAmt++;
                    break;
                case 17:
                    thermoNuclearAmt++;
                    break;
                case 18:
                    fusionAmt++;
                    break;
                case 19:
                    tokamakAmt++;
                    break;
                case 20:
                    stellaratorAmt++;
                    break;
                case 21:
                    solarPanelAmt++;
                    break;
                case 22:
                    office6Amt++;
                    break;
                case 23:
                    office7Amt++;
                    break;
                case 24:
                    thebiggestGenAmt++;
                    break;
                case 25:
                    ufoReactorAmt++;
                    break;
                case 26:
                    arcReactorAmt++;
                    break;
                case 27:
                    theBiggestResCenAmt++;
                    break;
                case 28:
                    cosmicRadiationReactorAmt++;
                    break;
                case 29:
                    geoThermalReactorAmt++;
                    break;
                case 30:
                    teslaReactorAmt++;
                    break;
                case 31:
                    ultraGenAmt++;
                    break;
                case 32:
                    office8Amt++;
                    break;
                case 33:
                    darkEnergyReactorAmt++;
                    break;
                // Codes with no case, such as 9, 11, negatives or anything above 33, land here.
                // Such buildings add to no counter, so they are missing from the rows and from the
                // building total.
                default:
                    break;
            }
        }
        // The redraw runs after the full count, so every row and total comes from the same
        // snapshot of counts.
        UpdateTexts();
    }

    /// <summary>
    /// Shortens a number by finding its power-of-1000 band, dividing by that band's base and
    /// appending its suffix. round true formats with two decimals, false with none. Example:
    /// 1,234,567 gives 1.23M with round true and 1M with round false.
    /// </summary>
    public string IntegerSystem(double number, bool round)
    {
        // Both scratch fields are reset on entry, so a suffix from the previous call cannot leak
        // into this result.
        tempDouble = number;
        textToDisplay = string.Empty;

        // Values below 1000 stay unscaled, and that includes zero and every negative value. For
        // example, -5000 prints as -5000.00 with round true.
        if (number < 1000)
        {
            tempDouble = number;
        }
        else
        {
            // Each nested else tests the next power of 1000, so a value lands in the first band
            // whose upper bound it is below. The upper bound is exclusive: exactly 1,000,000
            // becomes 1.00M, not 1000.00k.
            if (number < 1000000)
            {
                // Rounding happens after scaling, so a value just below a boundary can print a
                // four-digit mantissa with the lower suffix. For example, 999,999 becomes 999.999,
                // which F2 prints as 1000.00k.
                tempDouble = number / 1000;
                textToDisplay = "k";
            }
            else
            {
                if (number < 1000000000)
                {
                    tempDouble = number / 1000000;
                    textToDisplay = "M";
                }
                else
                {
                    if (number < 1000000000000)
                    {
                        tempDouble = number / 1000000000;
                        textToDisplay = "B";
                    }
                    else
                    {
                        // Thresholds up to 1E+18 are integer literals, which C# converts to double
                        // for the comparison. From 1E+21 on they are written in exponent form,
                        // since integers that large do not fit in long.
                        if (number < 1000000000000000)
                        {
                            tempDouble = number / 1000000000000;
                            textToDisplay = "T";
                        }
                        else
                        {
                            // From 1E+15 the suffixes become two-letter codes, each band still
                            // spanning a factor of 1000. For example, 2.5E+16 divided by 1E+15
                            // gives 25.00AA.
                            if (number < 1000000000000000000)
                            {
                                tempDouble = number / 1000000000000000;
                                textToDisplay = "AA";
                            }
                            else
                            {
                                // Worked band: 4.2E+19 is at least 1E+18 but below 1E+21, so it is
                                // divided by 1E+18 and shown as 42.00AB.
                                if (number < 1E+21)
                                {
                                    tempDouble = number / 1E+18;
                                    textToDisplay = "AB";
                                }
                                else
                                {
                                    if (number < 1E+24)
                                    {
                                        tempDouble = number / 1E+21;
                                        textToDisplay = "AC";
                                    }
                                    else
                                    {
                                        if (number < 1E+27)
                                        {
                                            tempDouble = number / 1E+24;
                                            textToDisplay = "AD";
                                        }
                                        else
                                        {
                                            if (number < 1E+30)
                                            {
                                                tempDouble = number / 1E+27;
                                                textToDisplay = "AE";
                                            }
                                            else
                                            {
                                                if (number < 1E+33)
                                                {
                                                    tempDouble = number / 1E+30;
                                                    textToDisplay = "AF";
                                                }
                                                else
                                                {
                                                    if (number < 1E+36)
                                                    {
                                                        tempDouble = number / 1E+33;
                                                        textToDisplay = "AG";
                                                    }
                                                    else
                                                    {
                                                        // Dividing a double by a power of ten is not always
                                                        // exact, so the mantissa may carry tiny binary
                                                        // errors. The F2 and F0 formatting at the end rounds
                                                        // them away in the printed text.
                                                        if (number < 1E+39)
                                                        {
                                                            tempDouble = number / 1E+36;
                                                            textToDisplay = "AH";
                                                        }

                                                        else
                                                        {
                                                            if (number < 1E+42)
                                                            {
                                                                tempDouble = number / 1E+39;
                                                                textToDisplay = "AI";
                                                            }
                                                            else
                                                            {
                                                                if (number < 1E+45)
                                                                {
                                                                    tempDouble = number / 1E+42;
                                                                    textToDisplay = "AJ";
                                                                }
                                                                else
                                                                {
                                                                    if (number < 1E+48)
                                                                    {
                                                                        tempDouble = number / 1E+45;
                                                                        textToDisplay = "AK";
                                                                    }
                                                                    else
                                                                    {
                                                                        if (number < 1E+51)
                                                                        {
                                                                            tempDouble = number / 1E+48;
                                                                            textToDisplay = "AL";
                                                                        }
                                                                        else
                                                                        {
                                                                            if (number < 1E+54)
                                                                            {
                                                                                tempDouble = number / 1E+51;
                                                                                textToDisplay = "AM";
                                                                            }
                                                                            else
                                                                            {
                                                                                if (number < 1E+57)
                                                                                {
                                                                                    tempDouble = number / 1E+54;
                                                                                    textToDisplay = "AN";
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (number < 1E+60)
                                                                                    {
                                                                                        tempDouble = number / 1E+57;
                                                                                        textToDisplay = "AO";
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (number < 1E+63)
                                                                                        {
                                                                                            tempDouble = number / 1E+60;
                                                                                            textToDisplay = "AP";
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (number < 1E+66)
                                                                                            {
                                                                                                tempDouble = number / 1E+63;
                                                                                                textToDisplay = "AQ";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (number < 1E+69)
                                                                                                {
                                                                                                    tempDouble = number / 1E+66;
                                                                                                    textToDisplay = "AR";
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (number < 1E+72)
                                                                                                    {
                                                                                                        tempDouble = number / 1E+69;
                                                                                                        textToDisplay = "AS";
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (number < 1E+75)
                                                                                                        {
                                                                                                            tempDouble = number / 1E+72;
                                                                                                            textToDisplay = "AT";
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (number < 1E+78)
                                                                                                            {
                                                                                                                tempDouble = number / 1E+75;
                                                                                                                textToDisplay = "AU";
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if (number < 1E+81)
                                                                                                                {
                                                                                                                    tempDouble = number / 1E+78;
                                                                                                                    textToDisplay = "AV";
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if (number < 1E+84)
                                                                                                                    {
                                                                                                                        tempDouble = number / 1E+81;
                                                                                                                        textToDisplay = "AX";
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if (number < 1E+87)
                                                                                                                        {
                                                                                                                            tempDouble = number / 1E+84;
                                                                                                                            textToDisplay = "AY";
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if (number < 1E+90)
                                                                                                                            {
                                                                                                                                tempDouble = number / 1E+87;
                                                                                                                                textToDisplay = "AZ";
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                // Everything from 1E+90 up lands here with no upper
                                                                                                                                // bound, so the mantissa keeps growing: 5E+93 prints
                                                                                                                                // as 5000.00 followed by this suffix. Infinity also
                                                                                                                                // arrives here and stays infinite. NaN arrives here
                                                                                                                                // too, because every comparison with NaN is false.
                                                                                                                                tempDouble = number / 1E+90;
                                                                                                                                textToDisplay = "A?";
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // round picks between two fixed-point formats. Both use the current culture, so on some
        // systems the decimal separator is a comma.
        if (round)
        {
            // F2 prints exactly two decimals for finite values, so counts go through the other
            // branch. Otherwise 12 buildings would read 12.00.
            return tempDouble.ToString("F2") + textToDisplay;
        }
        else
        {
            // F0 rounds to a whole number, so 1.6M prints as 2M and 0.4 prints as 0. Counts are
            // whole numbers below 1000 in most cases, so they print exactly.
            return tempDouble.ToString("F0") + textToDisplay;
        }
        
    }
}
