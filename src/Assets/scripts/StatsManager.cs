/*
 * Runs the game's economy as a single scene object: it holds every building's level and stats, the
 * power, money and research totals, and the save and load of all of them. Awake computes the
 * prestige multiplier, fills every building with its base stats, gathers the plants, generators
 * and offices into lists and sets the language. Start then either restores a save and credits
 * offline earnings or starts a new game, and launches two endless coroutines. Each frame, Update
 * recomputes power capacity and office conversion. Every second, a coroutine turns buffered power
 * into money. Save and load keys are built from each building's name, so DeclareBuildings must run
 * before SaveData or LoadData.
 */
using GameAnalyticsSDK;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;
using Reactor;


using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Random = UnityEngine.Random;
using GUI = Reactor.GUI;

/// <summary>
/// Other scripts reach this component through the static Instance set in Awake, which means only
/// one of these objects is expected per scene.
/// </summary>
public class StatsManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so other components should not read it before that Awake has run.
	/// </summary>
	public static StatsManager Instance;

	//LanguageCode for Easy Tokens
	public static string languageCode = "en"; //Default language is English
	/// <summary>
	/// Kept so NextLanguage and PreviousLanguage can read the currently loaded culture after
	/// SetUpLanguage has stored it.
	/// </summary>
	public static LanguageManager languageManager;

	/// <summary>
	/// Common data for every building kind: two independent upgrade levels and the price of the
	/// next step on each. UpgradePrices derives the prices from the levels, and
	/// RecalculateBuildings derives the kind-specific stats from the same levels.
	/// </summary>
	[Serializable]
	public class BuildingType {
		public string name;
		/// <summary>
		/// One of the two upgrade tracks. For plants it scales lifeTime, and for generators it
		/// scales heatCapacitance in RecalculateBuildings.
		/// </summary>
		public int LifeTimelvl;
		public int productionlvl;
		public double price;

		/// <summary>
		/// Cost of the next level. UpgradePrices recomputes it as a base times a growth rate raised
		/// to the current level, so it must be refreshed after any level change.
		/// </summary>
		public double upgradeProductionPrice;
		public double upgradeLifeTimePrice;
	}

	[Serializable]
	public class ResourcesProducer : BuildingType {

		public double resourcesProduction;

	}

	/// <summary>
	/// A power-producing building. Apart from the wind turbine, plants start with zero
	/// powerProduction and a positive heatProduction. All of them have a lifeTime that doubles with
	/// each LifeTimelvl step.
	/// </summary>
	[Serializable]
	public class PowerPlant : BuildingType {
		public double powerProduction;
		public double heatProduction;
		public double lifeTime;
		
	}

	/// <summary>
	/// Heat-to-power building. In SaveData and LoadData its heatConversion is stored under the
	/// "_PowerProduction" key and its heatCapacitance under "_HeatProduction", so both methods must
	/// keep the same pairing.
	/// </summary>
	[Serializable]
	public class Generator : BuildingType{

		public double heatConversion;
		public double heatCapacitance;

	}

	[Serializable]
	public class ResearchCenter : BuildingType{

		public double resPointsProduction;

	}

	/// <summary>
	/// powerConversion is the amount of buffered power one office turns into money each second,
	/// multiplied by how many of that office are owned.
	/// </summary>
	[Serializable]
	public class Office : BuildingType {

		public double powerConversion;

	}
	/// <summary>
	/// Capacity is per battery. Update multiplies it by batteryAmount to get total power storage.
	/// </summary>
	[Serializable]
	public class Battery : BuildingType
	{
		public double Capacity;
	}
	
	/// <summary>
	/// Static flag set to true at the end of each of the three load paths in Start, so other
	/// scripts can wait for stats to be ready.
	/// </summary>
	public static bool STATS_LOADED;
	public List<SmartCultureInfo> languagesList;
	
	/// <summary>
	/// PlayerPrefs-style key under which the chosen language code is saved, and read back on the
	/// next launch.
	/// </summary>
	const string DEFAULT_LANGUAGE_KEY = "default_language";
	public string SCREENSHOTFILENAME;

	//Energy
	[HideInInspector]
	public double prestidgeMultiplier = 1f;
	/// <summary>
	/// power is the displayed stored power. The conversion coroutine overwrites it from tempPower
	/// every second.
	/// </summary>
	public double power;
	/// <summary>
	/// Buffer that AddPower fills. Each second, up to powerConvertion of it is moved into money,
	/// and the rest is clamped to pwrCapacitance.
	/// </summary>
	public double tempPower;

	//Money
	[HideInInspector]
	public float moneyCoef = 1f;
	/// <summary>
	/// Spendable money. LoadData resets it to 0 when the loaded value is NaN.
	/// </summary>
	public double money;
	/// <summary>
	/// Running totals that only grow: AddPower adds to staticPower and the conversion coroutine
	/// adds to staticMoney. No code here saves either of them.
	/// </summary>
	public double staticMoney;
	public double staticPower;

	//Research
	public double researchPoints;

	public double powerConvertion;
	/// <summary>
	/// Maximum stored power. Update overwrites it every frame with 200 plus batteries times
	/// capacity, so the saved value only matters between LoadData and the first Update.
	/// </summary>
	public double pwrCapacitance = 100f;

	/// <summary>
	/// Counts of each building owned. Update multiplies them by the matching capacity or
	/// conversion, and SaveCurrentMoneyGain sums the office counts.
	/// </summary>
	public int batteryAmount;
	public int office1Amount;
	public int office2Amount;
	public int office3Amount;
	public int office4Amount;
	public int office5Amount;
	public int office6Amount;
	public int office7Amount;
	public int office8Amount;
	/// <summary>
	/// Only restored in LoadData when the octopus timer, minus the time away, is under 900 seconds.
	/// Otherwise it keeps its default of 0.
	/// </summary>
	public int octopusLvl;
	
	/// <summary>
	/// Defaults to 1. In Update it adds 100% of the office conversion, and in AddPower it adds one
	/// more multiple of each power gain, so a value of 1 doubles conversion.
	/// </summary>
	[HideInInspector]
	public float bannerBonus = 1f;

	#region Buildings
	public PowerPlant windTurbine = new PowerPlant();
	public PowerPlant solarPanel = new PowerPlant();
	public PowerPlant coalBurner = new PowerPlant();
	public PowerPlant gasBurner = new PowerPlant();
	public PowerPlant nuclearReactor = new PowerPlant();
	public PowerPlant thermoNuclear = new PowerPlant();
	public PowerPlant fusionReactor = new PowerPlant();
	public PowerPlant tokamak = new PowerPlant();
	public PowerPlant stellarator = new PowerPlant();
	public PowerPlant ufoReactor = new PowerPlant();
	public PowerPlant arcReactor = new PowerPlant();
	public PowerPlant cosmicRadiationReactor = new PowerPlant();
	public PowerPlant geoThermalReactor = new PowerPlant();
	public PowerPlant teslaReactor = new PowerPlant();
	public PowerPlant darkEnergyReactor = new PowerPlant();

	public Generator smallGenerator = new Generator();
	public Generator mediumGenerator = new Generator();
	public Generator bigGenerator = new Generator();
	public Generator theBiggestGenerator = new Generator();
	public Generator ultraGenerator = new Generator();

	public ResearchCenter smallResearchCenter = new ResearchCenter();
	public ResearchCenter bigResearchCenter = new ResearchCenter();
	public ResearchCenter theBiggestResearchCenter = new ResearchCenter();

	public Office office1 = new Office();
	public Office office2 = new Office();
	public Office office3 = new Office();
	public Office office4 = new Office();
	public Office office5 = new Office();
	public Office office6 = new Office();
	public Office office7 = new Office();
	public Office office8 = new Office();

	public ResourcesProducer coalMine = new ResourcesProducer();
	public ResourcesProducer gasTank = new ResourcesProducer();

	public Battery battery = new Battery();

	#endregion

	
	/// <summary>
	/// Per-second money, power and research gains saved at the last session. LoadData multiplies
	/// them by the seconds away to credit offline income.
	/// </summary>
	public double lastgameMoneyGain;
	public double lastgamePowerGain;
	public double lastgameResearchGain;
	public float octopusOfficeBonus;

	/// <summary>
	/// Remembered so DoubleOfflineIncome can add the same offline reward a second time.
	/// </summary>
	[HideInInspector]
	public double lastAddedOfflineMoney;
	[HideInInspector]
	public double lastAddedOfflineResearch;

	/// <summary>
	/// Offline earning rate. It is 0.19 once the "new_income" key exists, which Start writes on
	/// every new game, and 0.25 for saves without that key.
	/// </summary>
	public double OfflineIncomeMofidier {
		get {
			return PlayerPrefs.HasKey("new_income") ? 0.19d : 0.25d;	
		}
	}

	[HideInInspector]
	public float octopusBonus;
	

	[HideInInspector]
	public bool autoReplacing;
	[HideInInspector]
	public bool soundMuted;

	[HideInInspector]
	public bool destroyWarning;
	
	/// <summary>
	/// Seconds the game was idle, taken from IdleTimer by LoadTime. LoadData uses it for offline
	/// income and timer catch-up, and AddChronoData subtracts it from moreProductionTimer.
	/// </summary>
	public float secondsDifference;
	/// <summary>
	/// Saved and loaded as a float. AddChronoData reduces it by the idle seconds when the offline
	/// panel closes.
	/// </summary>
	public float moreProductionTimer;
	public float teslaTimer;
	public TimeSpan normalTimeDifference = new TimeSpan();

	/// <summary>
	/// Offline-reward panel. Awake caches its Animator, so this reference must be set in the scene
	/// or Awake will throw.
	/// </summary>
	public GameObject chronoPanel;
	[HideInInspector]
	public bool chronoPanelOpen = true;

	/// <summary>
	/// Built in Awake from the individual fields so that saving, loading and achievement checks can
	/// loop over them. The list order differs from the field order, which is harmless because save
	/// keys come from each building's name, not its index.
	/// </summary>
	[HideInInspector]
	public List<PowerPlant> plants;
	[HideInInspector]
	public List<Generator> generators;
	[HideInInspector]
	public List<Office> offices;

	public Animator chronoPanelAnim;
	
	DateTime currentDate;
	DateTime oldDate;

	#region Achievements
	[HideInInspector]
	public int achiv_windTurbineClicks = 0;
	[HideInInspector]
	public int achiv_researchedTech = 0;
	#endregion


	#region Setup Language
	/// <summary>
	/// Wires the language manager and picks the active language. On the first run it saves a
	/// choice; on later runs it restores the saved one. Any exception falls back to English and is
	/// reported to analytics as a debug error.
	/// </summary>
	void SetUpLanguage()
	{
		try {
			//Get instance
			languageManager = LanguageManager.Instance;
			//Get All language codes
			languagesList = languageManager.GetSupportedLanguages();

			// Keeps the static languageCode in step with every later language change, including
			// the ones made just below.
			languageManager.OnChangeLanguage += OnLanguageChanged;

			//Set Default Language
			if (string.IsNullOrEmpty(SavingScript.Instance.LoadString(DEFAULT_LANGUAGE_KEY))) {
				// On the first launch, the device culture is used if the manager supports it.
				// Otherwise the system language name is checked for traditional, then simplified
				// Chinese, and the last resort is English. Whichever is chosen is saved so this
				// branch runs only once.
				SmartCultureInfo deviceCulture = languageManager.GetDeviceCultureIfSupported();

				if (deviceCulture != null) {
					Debug.Log("DeviceCulture not null. Language code: " + deviceCulture.languageCode);
					SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, deviceCulture.languageCode);
					languageManager.ChangeLanguage(deviceCulture.languageCode);
				} else if (Application.systemLanguage.ToString().ToLower().Contains("chinesetraditional")) {
					// Chinese variants are matched by the lower-cased SystemLanguage enum name,
					// because the device-culture lookup returned nothing.
					SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, "zh-TW");
					languageManager.ChangeLanguage("zh-TW");
				} else if (Application.systemLanguage.ToString().ToLower().Contains("chinesesimplified")) {
					SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, "zh-CN");
					languageManager.ChangeLanguage("zh-CN");
				} else {
					Debug.Log("DeviceCulture null. Setup EN");
					SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, "en");
					languageManager.ChangeLanguage("en");
				}
			} else {
				// A saved bare "zh" is rewritten to "zh-CN" before lookup, so older saves map onto
				// a culture code in the supported list.
				if (SavingScript.Instance.LoadString(DEFAULT_LANGUAGE_KEY).Equals("zh")) {
					SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, "zh-CN");
				}
				// Looks up the saved code in the supported list. If no culture matches,
				// FirstOrDefault gives null and reading languageCode throws, which sends control
				// to the catch block and its English fallback.
				languageManager.ChangeLanguage(languagesList.Where(l => l.languageCode == SavingScript.Instance.LoadString(DEFAULT_LANGUAGE_KEY)).FirstOrDefault().languageCode);
			}
		} catch (Exception e) {
			// The analytics event records the message, then a second attempt switches to English.
			// If that also throws, a second event is sent and the language is left as it was.
			GameAnalytics.NewErrorEvent(GAErrorSeverity.Debug, "error loading language" + e.Message);
			try {
				LanguageManager.Instance.ChangeLanguage("en");
			} catch (Exception) {
				GameAnalytics.NewErrorEvent(GAErrorSeverity.Debug, "error loading default en language" + e.Message);
			}
		}
		
	}
	#endregion

	/// <summary>
	/// Cycles forward through the supported languages and saves the choice. For example, with 5
	/// languages and the current one at index 4, the index wraps to -1 so index 0 is loaded.
	/// </summary>
	public void NextLanguage()
	{
		// FindIndex returns -1 when the current culture is not in the list, and the +1 below then
		// selects the first language.
		int locIndex1 = languagesList.FindIndex(l => l.languageCode == languageManager.CurrentlyLoadedCulture.languageCode);
		if(locIndex1 >= languagesList.Count - 1) locIndex1 = -1;
		languageManager.ChangeLanguage(languagesList[locIndex1 + 1].languageCode);
		SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, languagesList[locIndex1 + 1].languageCode);
		// Set after ChangeLanguage, so it holds the newly loaded culture's code.
		SCREENSHOTFILENAME = languageManager.CurrentlyLoadedCulture.languageCode;
	}

	/// <summary>
	/// Cycles backward. An index of 0 or -1 (not found) is replaced by Count, so Count-1, the last
	/// language, is loaded. For example, with 5 languages at index 0, index 4 is chosen.
	/// </summary>
	public void PreviousLanguage()
	{
		int locIndex1 = languagesList.FindIndex(l => l.languageCode == languageManager.CurrentlyLoadedCulture.languageCode);
		if (locIndex1 <= 0) locIndex1 = languagesList.Count;
		languageManager.ChangeLanguage(languagesList[locIndex1 - 1].languageCode);
		SavingScript.Instance.SaveString(DEFAULT_LANGUAGE_KEY, languagesList[locIndex1 - 1].languageCode);
	}

	/// <summary>
	/// Only updates the static code. The parameter shadows the static field of the same name.
	/// </summary>
	void OnLanguageChanged(LanguageManager languageManager)
	{
		//Easy Tokens
		languageCode = languageManager.CurrentlyLoadedCulture.languageCode;
	}

	/// <summary>
	/// Runs before Start. The prestige multiplier must exist before DeclareBuildings, because every
	/// base production value is multiplied by it.
	/// </summary>
	private void Awake ()
	{
		Instance = this;
		
		// Each prestige level multiplies production by 4. For example, a saved prestige of 2 gives
		// 4^2 = 16.
		prestidgeMultiplier = Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0));
		// When a prestige reset is pending, the stored prestige count is raised by one and the
		// multiplier recomputed. With prestige 2 this becomes 3 and 4^3 = 64. The flag is not
		// cleared here.
		if(PlayerPrefs.GetInt("prestidge_load") == 1) {
			PlayerPrefs.SetInt("prestidge", PlayerPrefs.GetInt("prestidge", 0) + 1);
			prestidgeMultiplier = Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0));
		}
		// Cached for AddChronoData, which fires the panel's "Exit" trigger.
		chronoPanelAnim = chronoPanel.GetComponent<Animator>();
		
		// Gives every building its name and level-0 stats before the lists are built. Save and
		// load keys depend on those names.
		DeclareBuildings();
		plants = new List<PowerPlant>() {
			windTurbine,
			solarPanel,
			coalBurner,
			gasBurner,
			nuclearReactor,
			thermoNuclear,
			fusionReactor,
			tokamak,
			stellarator,
			arcReactor,
			ufoReactor,
			cosmicRadiationReactor,
			geoThermalReactor,
			teslaReactor,
			darkEnergyReactor
		};

		generators = new List<Generator>() {
			smallGenerator,
			mediumGenerator,
			bigGenerator,
			theBiggestGenerator,
			ultraGenerator
		};

		offices = new List<Office>() {
			office1,
			office2,
			office3,
			office4,
			office5,
			office6,
			office7,
			office8
		};
		// Runs last in Awake so the stats are ready before any language callback fires.
		SetUpLanguage();
	}

	/// <summary>
	/// The "DateString" key decides whether a save exists. A pending prestige load only restores
	/// the switch settings and keeps the fresh buildings from DeclareBuildings. A normal load must
	/// call LoadTime before LoadData, because LoadData reads secondsDifference.
	/// </summary>
	void Start ()
	{
		if (PlayerPrefs.HasKey("DateString")) { // load normal game
			if(PlayerPrefs.GetInt("prestidge_load", 0) == 1) {
				LoadResetData();
			} else {
				LoadTime();
				LoadData();
			}
			
		} else { // it is new game
			// Writing "new_income" is what makes OfflineIncomeMofidier return 0.19 for this save
			// from now on.
			PlayerPrefs.SetFloat("new_income", 0.19f);
			STATS_LOADED = true;
		}

		// Both coroutines loop forever and live as long as this component: one converts power to
		// money every second, and the other checks achievements every 15 seconds.
		StartCoroutine(ConvertTempPowertoPower());
		StartCoroutine(CheckAchievementsCompletion());

	}


	/// <summary>
	/// Recomputes storage and conversion every frame from the current counts and bonuses, and turns
	/// the power label red only on the frame power reaches capacity, and back to white when it
	/// drops below.
	/// </summary>
	private void Update ()
	{
		// For example, 3 batteries of capacity 100 give 200 + 300 = 500.
		pwrCapacitance = 200f + batteryAmount * battery.Capacity;

		// Sums owned count times per-office conversion across all eight office kinds.
		powerConvertion = office1Amount * office1.powerConversion + office2Amount * office2.powerConversion + office3Amount * office3.powerConversion + office4Amount * office4.powerConversion + office5Amount * office5.powerConversion + office6Amount * office6.powerConversion + office7Amount * office7.powerConversion + office8Amount * office8.powerConversion;
		// octopusOfficeBonus is a percentage. For example, a base of 10 with a bonus of 20 gives
		// 10 + 2 = 12.
		powerConvertion += (powerConvertion * (octopusOfficeBonus / 100));

		// bannerBonus is a plain factor. With its default of 1, the 12 above becomes 24.
		powerConvertion += (powerConvertion * bannerBonus);

		// powerRed tracks the current label color so ChangeTextColor is called only on a change,
		// not every frame.
		if (power >= pwrCapacitance) {
			if (!powerRed) {
				GUI.Instance.ChangeTextColor("PowerText", Color.red);
				powerRed = true;
			}
		}
		else {
			if (powerRed) {
				GUI.Instance.ChangeTextColor("PowerText", Color.white);
				powerRed = false;
			}
		}


	}
	/// <summary>
	/// Used by Update to remember the power text's color between frames.
	/// </summary>
	bool powerRed = false;
	#region Chrono data
	/// <summary>
	/// Closes the offline-reward panel: refreshes the three counters, plays the exit animation,
	/// spends the idle seconds from moreProductionTimer and shows the bottom banner ad.
	/// </summary>
	public void AddChronoData () {
		GUI.Instance.UpdateTexts("PowerText");
		GUI.Instance.UpdateTexts("MoneyText");
		GUI.Instance.UpdateTexts("ResearchText");
		chronoPanelAnim.SetTrigger("Exit");
		moreProductionTimer -= secondsDifference;
		chronoPanelOpen = false;
		ADS_Manager.Instance.ShowBottomBanner();
	}
	#endregion

	#region SAVING_SYSTEM
	/// <summary>
	/// Writes the totals, each building's levels and stats (keyed by building name plus a suffix),
	/// the gains, timers, switches and achievement counters. Key strings here must match those in
	/// LoadData exactly.
	/// </summary>
	public void SaveData ()
	{
		SavingScript.Instance.SaveDouble("Power", power);
		SavingScript.Instance.SaveDouble("Money", money);
		SavingScript.Instance.SaveDouble("ResPoints", researchPoints);
		SavingScript.Instance.SaveDouble("PwrCapacitance", pwrCapacitance);


		// SAVE BUILDINGS
		for (int i = 0; i < plants.Count; i++)
		{
			// Keys are name + suffix, for example "WindTurbine_LifeTimeLvl", so renaming a
			// building in DeclareBuildings makes earlier saves unreachable.
			SavingScript.Instance.SaveInt(plants[i].name + "_LifeTimeLvl", plants[i].LifeTimelvl);
			SavingScript.Instance.SaveInt(plants[i].name + "_ProductionLvl", plants[i].productionlvl);
			SavingScript.Instance.SaveDouble(plants[i].name + "_LifeTime", plants[i].lifeTime);
			SavingScript.Instance.SaveDouble(plants[i].name + "_PowerProduction", plants[i].powerProduction);
			SavingScript.Instance.SaveDouble(plants[i].name + "_HeatProduction", plants[i].heatProduction);
		}
		for (int i = 0; i < generators.Count; i++)
		{
			SavingScript.Instance.SaveInt(generators[i].name + "_LifeTimeLvl", generators[i].LifeTimelvl);
			SavingScript.Instance.SaveInt(generators[i].name + "_ProductionLvl", generators[i].productionlvl);
			// heatConversion and heatCapacitance are written under the power and heat production
			// suffixes. LoadData reads them back under the same keys.
			SavingScript.Instance.SaveDouble(generators[i].name + "_PowerProduction", generators[i].heatConversion);
			SavingScript.Instance.SaveDouble(generators[i].name + "_HeatProduction", generators[i].heatCapacitance);
		}

		SavingScript.Instance.SaveInt("smallResearchCenter_ProductionLvl", smallResearchCenter.productionlvl);
		SavingScript.Instance.SaveDouble("smallResearchCenter_ResPointsProduction", smallResearchCenter.resPointsProduction);

		SavingScript.Instance.SaveInt("bigResearchCenter_ProductionLvl", bigResearchCenter.productionlvl);
		SavingScript.Instance.SaveDouble("bigResearchCenter_ResPointsProduction", bigResearchCenter.resPointsProduction);

		SavingScript.Instance.SaveInt("theBiggestResearchCenter_ProductionLvl", theBiggestResearchCenter.productionlvl);
		SavingScript.Instance.SaveDouble("theBiggestResearchCenter_ResPointsProduction", theBiggestResearchCenter.resPointsProduction);

		for (int i = 0; i < offices.Count; i++)
		{
			SavingScript.Instance.SaveInt(offices[i].name + "_ProductionLvl", offices[i].productionlvl);
			SavingScript.Instance.SaveDouble(offices[i].name + "_PowerConversion", offices[i].powerConversion);
		}

		SavingScript.Instance.SaveInt("coalMine_ProductionLvl", coalMine.productionlvl);
		SavingScript.Instance.SaveDouble("coalMine_ResProduction", coalMine.resourcesProduction);

		SavingScript.Instance.SaveInt("gasTank_ProductionLvl", gasTank.productionlvl);
		SavingScript.Instance.SaveDouble("gasTank_ResProduction", gasTank.resourcesProduction);

		SavingScript.Instance.SaveInt("Battery_ProductionLvl", battery.productionlvl);
		SavingScript.Instance.SaveDouble("Battery_Capacity", battery.Capacity);

		//Save Gains
		SaveCurrentMoneyGain();
		// Power and research gains come from the GUI's live values. The money gain goes through
		// SaveCurrentMoneyGain, which may defer it.
		SavingScript.Instance.SaveDouble("PowerGain", GUI.Instance.currentPowerGain);
		SavingScript.Instance.SaveDouble("ResearchGain", GUI.Instance.currentResearchGain);
		//Save other stuff
		SavingScript.Instance.SaveFloat("MoreProductionTimer", moreProductionTimer);
		SavingScript.Instance.SaveFloat("MoneyCoef", moneyCoef);
		SavingScript.Instance.SaveFloat("TeslaTimer", teslaTimer);
		SavingScript.Instance.SaveFloat("OctopusBonus", octopusBonus);
		SavingScript.Instance.SaveFloat("BannerBonus", bannerBonus);

		//Save Switchers
		SavingScript.Instance.SaveInt("AutoReplaceSwitcher", autoReplacing ? 1 : 0);
		SavingScript.Instance.SaveInt("MuteSound", soundMuted ? 1 : 0);

		// Also stores timers owned by other singletons, so GiftSystem, Octopus and
		// RemoveObstaclesWindow must exist when SaveData runs.
		SavingScript.Instance.SaveFloat("GiftSeconds", GiftSystem.Instance.timer);
		SavingScript.Instance.SaveFloat("OctopusSeconds", Octopus.Instance.octTimer);

		SavingScript.Instance.SaveInt("DynamiteTimer", RemoveObstaclesWindow.Instance.dynamiteTimer);
		SavingScript.Instance.SaveInt("AxeTimer", RemoveObstaclesWindow.Instance.axeTimer);
		
		SavingScript.Instance.SaveInt("OctopusLVL", octopusLvl);

		SavingScript.Instance.SaveInt("achiv_windTurbineClicks", achiv_windTurbineClicks);
		SavingScript.Instance.SaveInt("achiv_researchedTech", achiv_researchedTech);
	}

	/// <summary>
	/// Saves the current money gain, or retries every second while offices are owned but the gain
	/// still reads 0. This keeps a zero from being stored as the offline rate before the GUI has
	/// computed a value.
	/// </summary>
	void SaveCurrentMoneyGain()
	{
		// Removes any pending retry first, so repeated calls leave at most one scheduled Invoke.
		CancelInvoke("SaveCurrentMoneyGain");
		int totalOfficesLvl = office1Amount + office2Amount + office3Amount + office4Amount + office5Amount + office6Amount + office7Amount + office8Amount;
		// With no offices, 0 is a true gain and is saved at once. With offices, only a positive
		// gain is saved.
		if(totalOfficesLvl == 0 || GUI.Instance.currentMoneyGain > 0) {
			SavingScript.Instance.SaveDouble("MoneyGain", GUI.Instance.currentMoneyGain);
		} else {
			Invoke("SaveCurrentMoneyGain", 1f);
		}
	}
	/// <summary>
	/// Restores everything SaveData wrote, then credits offline income for secondsDifference
	/// seconds. It catches up the timers owned by other components, recomputes the building stats
	/// and prices from the loaded levels, and finally sets STATS_LOADED.
	/// </summary>
	public void LoadData ()
	{
		power = SavingScript.Instance.LoadDouble("Power");
		money = SavingScript.Instance.LoadDouble("Money");
		// A NaN money value would spread through every later addition, so it is replaced with 0.
		if(double.IsNaN(money)) {
			money = 0;
		}
		researchPoints = SavingScript.Instance.LoadDouble("ResPoints");
		// This loaded capacity is what the offline power cap below uses, since Update has not yet
		// recomputed it.
		pwrCapacitance = SavingScript.Instance.LoadDouble("PwrCapacitance");

		if (researchPoints < 0) {
			researchPoints = 0;
		}

		// LOAD BUILDINGS
		for (int i = 0; i < plants.Count; i++)
		{
			// Levels matter most here. The stored production and lifetime values are recomputed
			// from them by RecalculateBuildings at the end of this method.
			plants[i].LifeTimelvl = SavingScript.Instance.LoadInt(plants[i].name + "_LifeTimeLvl");
			plants[i].productionlvl = SavingScript.Instance.LoadInt(plants[i].name + "_ProductionLvl");
			plants[i].lifeTime = SavingScript.Instance.LoadDouble(plants[i].name + "_LifeTime");
			plants[i].powerProduction = SavingScript.Instance.LoadDouble(plants[i].name + "_PowerProduction");
			plants[i].heatProduction = SavingScript.Instance.LoadDouble(plants[i].name + "_HeatProduction");
		}
		for (int i = 0; i < generators.Count; i++)
		{
			generators[i].LifeTimelvl = SavingScript.Instance.LoadInt(generators[i].name + "_LifeTimeLvl");
			generators[i].productionlvl = SavingScript.Instance.LoadInt(generators[i].name + "_ProductionLvl");
			// Reads the generator stats back from the same keys SaveData used for them.
			generators[i].heatConversion = SavingScript.Instance.LoadDouble(generators[i].name + "_PowerProduction");
			generators[i].heatCapacitance = SavingScript.Instance.LoadDouble(generators[i].name + "_HeatProduction");
		}

		smallResearchCenter.productionlvl = SavingScript.Instance.LoadInt("smallResearchCenter_ProductionLvl");
		smallResearchCenter.resPointsProduction = SavingScript.Instance.LoadDouble("smallResearchCenter_ResPointsProduction");
		bigResearchCenter.productionlvl = SavingScript.Instance.LoadInt("bigResearchCenter_ProductionLvl");
		bigResearchCenter.resPointsProduction = SavingScript.Instance.LoadDouble("bigResearchCenter_ResPointsProduction");
		theBiggestResearchCenter.productionlvl = SavingScript.Instance.LoadInt("theBiggestResearchCenter_ProductionLvl");
		theBiggestResearchCenter.resPointsProduction = SavingScript.Instance.LoadDouble("theBiggestResearchCenter_ResPointsProduction");

		for (int i = 0; i < offices.Count; i++)
		{
			offices[i].productionlvl = SavingScript.Instance.LoadInt(offices[i].name + "_ProductionLvl");
			offices[i].powerConversion = SavingScript.Instance.LoadDouble(offices[i].name + "_PowerConversion");
		}

		coalMine.productionlvl = SavingScript.Instance.LoadInt("coalMine_ProductionLvl");
		coalMine.resourcesProduction = SavingScript.Instance.LoadDouble("coalMine_ResProduction");

		gasTank.productionlvl = SavingScript.Instance.LoadInt("gasTank_ProductionLvl");
		gasTank.resourcesProduction = SavingScript.Instance.LoadDouble("gasTank_ResProduction");

		battery.productionlvl = SavingScript.Instance.LoadInt("Battery_ProductionLvl");
		battery.Capacity = SavingScript.Instance.LoadDouble("Battery_Capacity");

		//Load Gains
		lastgameMoneyGain = SavingScript.Instance.LoadDouble("MoneyGain");
		// These rates are multiplied by the idle seconds further below.
		lastgamePowerGain = SavingScript.Instance.LoadDouble("PowerGain");
		lastgameResearchGain = SavingScript.Instance.LoadDouble("ResearchGain");
		//Load other stuff

		moreProductionTimer = SavingScript.Instance.LoadFloat("MoreProductionTimer");
		moneyCoef = SavingScript.Instance.LoadFloat("MoneyCoef");
		octopusBonus = SavingScript.Instance.LoadFloat("OctopusBonus");
		bannerBonus = SavingScript.Instance.LoadFloat("BannerBonus");

		//Load Switchers
		autoReplacing = PlayerPrefs.GetInt("AutoReplaceSwitcher") != 0;
		// If the key has never been saved, auto-replace defaults to on instead of the GetInt
		// default of off.
		if(!PlayerPrefs.HasKey("AutoReplaceSwitcher")) {
			autoReplacing = true;
		}
		soundMuted = PlayerPrefs.GetInt("MuteSound") != 0;

		// The octopus timer is restored first. The catch-up check below reduces it only if the
		// result stays under 900 seconds; otherwise it keeps the loaded value and octopusLvl stays
		// at its default.
		Octopus.Instance.octTimer = SavingScript.Instance.LoadFloat("OctopusSeconds");

		// DOUBLE CHECKING OFFLINE TIMER
		if (Octopus.Instance.octTimer - (int)secondsDifference < 900)
		{
			// For example, with a saved timer of 1000 and 200 idle seconds: 1000 - 200 = 800 <
			// 900, so the level is loaded and the timer becomes 800.
			octopusLvl = SavingScript.Instance.LoadInt("OctopusLVL");
			Octopus.Instance.octTimer -= (int)secondsDifference;
		}

		// The same catch-up rule with a 3600-second limit. For example, a saved 3000 with 600
		// seconds idle gives 2400. A saved value that still exceeds 3600 after subtraction is not
		// loaded at all.
		if (SavingScript.Instance.LoadInt("DynamiteTimer") - (int)secondsDifference < 3600)
		{
			RemoveObstaclesWindow.Instance.dynamiteTimer = SavingScript.Instance.LoadInt("DynamiteTimer");
			RemoveObstaclesWindow.Instance.dynamiteTimer -= (int)secondsDifference;
		}

		// The axe timer follows the same 3600-second rule as the dynamite timer.
		if (SavingScript.Instance.LoadInt("AxeTimer") - (int)secondsDifference < 3600)
		{
			RemoveObstaclesWindow.Instance.axeTimer = SavingScript.Instance.LoadInt("AxeTimer");
			RemoveObstaclesWindow.Instance.axeTimer -= (int)secondsDifference;
		}

		// for prestidge load
		if(PlayerPrefs.HasKey("achiv_windTurbineClicks")) {
			achiv_windTurbineClicks = SavingScript.Instance.LoadInt("achiv_windTurbineClicks");
		}
		if(PlayerPrefs.HasKey("achiv_researchedTech")) {
			achiv_researchedTech = SavingScript.Instance.LoadInt("achiv_researchedTech");
		}

		if (researchPoints < 0) {
			researchPoints = 0;
		}

		// Offline credit happens only for a positive idle time. Money and research are capped at
		// 86400 seconds (24 hours), while power is capped by capacity instead.
		if (secondsDifference > 0)
		{

			// For example, a money gain of 10 per second over 3600 seconds at 0.19 credits 10 ×
			// 3600 × 0.19 = 6840.
			if (secondsDifference <= 86400) // less than 24 hours
			{
				// The credited amount is stored before being added, so DoubleOfflineIncome can
				// repeat it.
				lastAddedOfflineMoney = lastgameMoneyGain * secondsDifference * OfflineIncomeMofidier;
				money += lastAddedOfflineMoney;

				if (lastgameResearchGain > 0) {
					lastAddedOfflineResearch = lastgameResearchGain * secondsDifference * OfflineIncomeMofidier;
					researchPoints += lastAddedOfflineResearch;
				}
			}
			else // more than 24 hours
			{
				// Beyond a day the elapsed time is fixed at 86400, so 10 per second at 0.19
				// credits at most 164160.
				lastAddedOfflineMoney = lastgameMoneyGain * 86400d * OfflineIncomeMofidier;
				money += lastAddedOfflineMoney;

				if (lastgameResearchGain > 0)
				{
					lastAddedOfflineResearch = lastgameResearchGain * 86400 * OfflineIncomeMofidier;
					researchPoints += lastAddedOfflineResearch;
				}
			}

			// POWER ADD
			if (lastgamePowerGain * secondsDifference * OfflineIncomeMofidier >= pwrCapacitance)
			{
				// When the offline power alone reaches capacity, stored power is set exactly to
				// capacity. Otherwise the offline amount is added to the loaded power.
				power = pwrCapacitance;
			}
			else if (lastgamePowerGain * secondsDifference * OfflineIncomeMofidier < pwrCapacitance)
			{
				power = power + (lastgamePowerGain * secondsDifference * OfflineIncomeMofidier);
			}
		}
		// tempPower is seeded from the restored power, or the conversion coroutine would overwrite
		// power with the old buffer on its next tick.
		tempPower = power;


		if (researchPoints < 0) {
			researchPoints = 0;
		}
		// Rebuilds stats from the loaded levels and then refreshes prices, so any stale stored
		// stats are replaced before play.
		RecalculateBuildings();

		UpdateUpgradePrices();
		UpgradeGUI.Instance.UpgradeTexts();

		STATS_LOADED = true;

	}

	/// <summary>
	/// Adds the last offline money and research a second time, so the player receives double the
	/// reward. Offline power is not repeated. It then refreshes texts and notifies the GUI.
	/// </summary>
	public void DoubleOfflineIncome()
	{
		money += lastAddedOfflineMoney;
		researchPoints += lastAddedOfflineResearch;
		UpgradeGUI.Instance.UpgradeTexts();

		Reactor.GUI.Instance.DoubleOfflineIncomeCallback();
	}

	/// <summary>
	/// Used for a pending prestige load: only the two switches are restored. Buildings keep the
	/// level-0 stats DeclareBuildings gave them in Awake with the new multiplier, and totals keep
	/// their field defaults.
	/// </summary>
	public void LoadResetData()
	{
		autoReplacing = PlayerPrefs.GetInt("AutoReplaceSwitcher") != 0;
		soundMuted = PlayerPrefs.GetInt("MuteSound") != 0;
		UpdateUpgradePrices();
		UpgradeGUI.Instance.UpgradeTexts();
		STATS_LOADED = true;
	}

	/// <summary>
	/// Returns every building to its level-0 base stats and prices, then refreshes the upgrade and
	/// build panels. Money, power and research are not touched.
	/// </summary>
	public void ResetBuildingsLVLs()
	{
		DeclareBuildings();
		UpdateUpgradePrices();
		UpgradeGUI.Instance.UpgradeTexts();
		BuildGUI.Instance.UpdateAllTexts();
	}

	#endregion

	#region OFFLINE_REWARDS
	/// <summary>
	/// Must run before LoadData, which reads secondsDifference. The idle time is read twice, once
	/// as float seconds and once as a TimeSpan.
	/// </summary>
	public void LoadTime () {
		secondsDifference = (float)IdleTimer.GetIdleTime();
		normalTimeDifference = TimeSpan.FromSeconds(IdleTimer.GetIdleTime());
	}
	#endregion

	public void AddPower (double reactorActualPower) {
		// The gain is multiplied by 1 + moneyCoef + octopusBonus + bannerBonus. With the defaults
		// 1, 0 and 1, a gain of 10 adds 30.
		tempPower += reactorActualPower + reactorActualPower * (moneyCoef + octopusBonus + bannerBonus);
		staticPower += reactorActualPower + reactorActualPower * (moneyCoef + octopusBonus + bannerBonus);
	}

	/// <summary>
	/// Each second, moves up to powerConvertion from the buffer into money, clamps the remainder to
	/// capacity and publishes it as power. For example, a buffer of 50 with conversion 20 adds 20
	/// money and leaves 30.
	/// </summary>
	IEnumerator ConvertTempPowertoPower () {
		while (true)
		{
			yield return new WaitForSeconds(1f);

			// When conversion covers the whole buffer, only what is buffered is converted and the
			// buffer empties, so money never exceeds the power collected.
			if (powerConvertion < tempPower)
			{
				money += powerConvertion;
				staticMoney += powerConvertion;

				tempPower -= powerConvertion;
			} else
			{
				money += tempPower;
				staticMoney += tempPower;

				tempPower = 0;
			}

			// Clamping comes after conversion, so power above capacity can still be converted in
			// the tick it arrives before the rest is cut.
			if (tempPower > pwrCapacitance)
			{
				tempPower = pwrCapacitance;
			}

			power = tempPower;

			GUI.Instance.UpdateTexts("PowerText");
			GUI.Instance.UpdateTexts("MoneyText");
		}
	}

	/// <summary>
	/// Every 15 seconds, reports each money, income and prestige achievement whose threshold is
	/// met. Thresholds stay met, so the same achievements are reported again on every pass.
	/// </summary>
	IEnumerator CheckAchievementsCompletion()
	{
		while(true) {
			yield return new WaitForSeconds(15f);

			if(money >= 100) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_EARN_100);
			}

			if(money >= 100000) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_EARN_100000);
			}

			if(money >= 100000000) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_EARN_100000000);
			}

			if(GUI.Instance.currentMoneyGain >= 100) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_EARN_100_PER_SECOND);
			}

			if(GUI.Instance.currentMoneyGain >= 10000) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_EARN_10000_PER_SECOND);
			}


			// Prestige is read from PlayerPrefs directly, so it reflects the increment Awake
			// applied for a pending prestige load.
			int prestige = PlayerPrefs.GetInt("prestidge", 0);

			if(prestige >= 1) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_PRESTIGE_1);
			}
			if(prestige >= 5) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_PRESTIGE_5);
			}
			if(prestige >= 10) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_PRESTIGE_10);
			}
		}
	}


	/// <summary>
	/// Each research point delivered is worth 6. For example, 5 adds 30.
	/// </summary>
	public void AddResearchPoints (double actualResearchPoints) {
		researchPoints = researchPoints + (6 * actualResearchPoints);
		GUI.Instance.UpdateTexts("ResearchText");
	}

	public void UpdateUpgradePrices () {
		UpgradePrices();
	}

	/// <summary>
	/// Assigns names, zero levels, prices and base stats to every building, scaling production by
	/// prestidgeMultiplier. Names set here become save-key prefixes, so they must stay stable. It
	/// ends by recomputing upgrade prices.
	/// </summary>
	void DeclareBuildings () {

		// The wind turbine is the only plant with direct power production. The other plants start
		// at 0 power and produce heat instead.
		windTurbine.name = "WindTurbine";
		windTurbine.LifeTimelvl = 0;
		windTurbine.productionlvl = 0;
		windTurbine.lifeTime = 5;
		windTurbine.powerProduction = 0.5d * prestidgeMultiplier;
		windTurbine.price = 1;
		windTurbine.heatProduction = 0;

		solarPanel.name = "SolarPanel";
		solarPanel.LifeTimelvl = 0;
		solarPanel.productionlvl = 0;
		solarPanel.lifeTime = 30;
		solarPanel.powerProduction = 0;
		solarPanel.price = 200;
		solarPanel.heatProduction = 10d * prestidgeMultiplier;

		coalBurner.name = "CoalBurner";
		coalBurner.LifeTimelvl = 0;
		coalBurner.productionlvl = 0;
		coalBurner.lifeTime = 300;
		coalBurner.powerProduction = 0;
		coalBurner.price = 155000;
		coalBurner.heatProduction = 680d * prestidgeMultiplier;

		gasBurner.name = "GasBurner";
		gasBurner.LifeTimelvl = 0;
		gasBurner.productionlvl = 0;
		gasBurner.lifeTime = 300;
		gasBurner.powerProduction = 0;
		gasBurner.price = 15000000;
		gasBurner.heatProduction = 50000d * prestidgeMultiplier;

		nuclearReactor.name = "NuclearReactor";
		nuclearReactor.LifeTimelvl = 0;
		nuclearReactor.productionlvl = 0;
		nuclearReactor.lifeTime = 600;
		nuclearReactor.powerProduction = 0;
		nuclearReactor.price = 600000000;
		nuclearReactor.heatProduction = 1200000d * prestidgeMultiplier;

		thermoNuclear.name = "ThermoNuclear";
		thermoNuclear.LifeTimelvl = 0;
		thermoNuclear.productionlvl = 0;
		thermoNuclear.lifeTime = 600;
		thermoNuclear.powerProduction = 0;
		thermoNuclear.price = 2.5e10d;
		thermoNuclear.heatProduction = 5e7d * prestidgeMultiplier;

		fusionReactor.name = "FusionReactor";
		fusionReactor.LifeTimelvl = 0;
		fusionReactor.productionlvl = 0;
		fusionReactor.lifeTime = 600;
		fusionReactor.powerProduction = 0;
		fusionReactor.price = 8.55e11d;
		fusionReactor.heatProduction = 2.5e9d * prestidgeMultiplier;

		tokamak.name = "Tokamak";
		tokamak.LifeTimelvl = 0;
		tokamak.productionlvl = 0;
		tokamak.lifeTime = 600;
		tokamak.powerProduction = 0;
		tokamak.price = 7.5e13d;
		tokamak.heatProduction = 1.5e11d * prestidgeMultiplier;

		stellarator.name = "Stellarator";
		stellarator.LifeTimelvl = 0;
		stellarator.productionlvl = 0;
		stellarator.lifeTime = 700;
		stellarator.powerProduction = 0;
		stellarator.price = 4.55e15d;
		stellarator.heatProduction = 1e13d * prestidgeMultiplier;

		ufoReactor.name = "UFOReactor";
		ufoReactor.LifeTimelvl = 0;
		ufoReactor.productionlvl = 0;
		ufoReactor.lifeTime = 800;
		ufoReactor.powerProduction = 0;
		ufoReactor.price = 2.95e17d;
		ufoReactor.heatProduction = 5e14d * prestidgeMultiplier;

		arcReactor.name = "ArcReactor";
		arcReactor.LifeTimelvl = 0;
		arcReactor.productionlvl = 0;
		arcReactor.lifeTime = 800;
		arcReactor.powerProduction = 0;
		arcReactor.price = 2.996e19d;
		arcReactor.heatProduction = 5e16d * prestidgeMultiplier;

		cosmicRadiationReactor.name = "CosmicRadiationReactor";
		cosmicRadiationReactor.LifeTimelvl = 0;
		cosmicRadiationReactor.productionlvl = 0;
		cosmicRadiationReactor.lifeTime = 1000;
		cosmicRadiationReactor.powerProduction = 0;
		cosmicRadiationReactor.price = 3e21d;
		cosmicRadiationReactor.heatProduction = 5e18d * prestidgeMultiplier;

		geoThermalReactor.name = "GeoThermalReactor";
		geoThermalReactor.LifeTimelvl = 0;
		geoThermalReactor.productionlvl = 0;
		geoThermalReactor.lifeTime = 1000;
		geoThermalReactor.powerProduction = 0;
		geoThermalReactor.price = 3e23d;
		geoThermalReactor.heatProduction = 5e20d * prestidgeMultiplier;

		teslaReactor.name = "TeslaReactor";
		teslaReactor.LifeTimelvl = 0;
		teslaReactor.productionlvl = 0;
		teslaReactor.lifeTime = 1200;
		teslaReactor.powerProduction = 0;
		teslaReactor.price = 3e25d;
		teslaReactor.heatProduction = 5e22d * prestidgeMultiplier;

		darkEnergyReactor.name = "DarkEnergyReactor";
		darkEnergyReactor.LifeTimelvl = 0;
		darkEnergyReactor.productionlvl = 0;
		darkEnergyReactor.lifeTime = 1200;
		darkEnergyReactor.powerProduction = 0;
		darkEnergyReactor.price = 3e27d;
		darkEnergyReactor.heatProduction = 5e24d * prestidgeMultiplier;

		// The small generator's base stats are not multiplied by prestige here, unlike the larger
		// generators. RecalculateBuildings does apply the multiplier to it.
		smallGenerator.name = "SmallGenerator";
		smallGenerator.LifeTimelvl = 0;
		smallGenerator.productionlvl = 0;
		smallGenerator.price = 1000;
		smallGenerator.heatConversion = 10d;
		smallGenerator.heatCapacitance = 100d;

		mediumGenerator.name = "MediumGenerator";
		mediumGenerator.LifeTimelvl = 0;
		mediumGenerator.productionlvl = 0;
		mediumGenerator.price = 100000;
		mediumGenerator.heatConversion = 1000d * prestidgeMultiplier;
		mediumGenerator.heatCapacitance = 10000d * prestidgeMultiplier;

		bigGenerator.name = "BigGenerator";
		bigGenerator.LifeTimelvl = 0;
		bigGenerator.productionlvl = 0;
		bigGenerator.price = 1e8d;
		bigGenerator.heatConversion = 1e5d * prestidgeMultiplier;
		bigGenerator.heatCapacitance = 1e6d * prestidgeMultiplier;

		theBiggestGenerator.name = "TheBiggestGenerator";
		theBiggestGenerator.LifeTimelvl = 0;
		theBiggestGenerator.productionlvl = 0;
		theBiggestGenerator.price = 1e11d;
		theBiggestGenerator.heatConversion = 1e7d * prestidgeMultiplier;
		theBiggestGenerator.heatCapacitance = 1e8d * prestidgeMultiplier;

		ultraGenerator.name = "UltraGenerator";
		ultraGenerator.LifeTimelvl = 0;
		ultraGenerator.productionlvl = 0;
		ultraGenerator.price = 1e13d;
		ultraGenerator.heatConversion = 1e9d * prestidgeMultiplier;
		ultraGenerator.heatCapacitance = 1e10d * prestidgeMultiplier;



		//RESEARCH CENTER

		smallResearchCenter.name = "SmallResearchCenter";
		// Research center output does not use prestidgeMultiplier in either this method or
		// RecalculateBuildings.
		smallResearchCenter.productionlvl = 0;
		smallResearchCenter.price = 1000;
		smallResearchCenter.resPointsProduction = 1;

		bigResearchCenter.name = "BigResearchCenter";
		bigResearchCenter.productionlvl = 0;
		bigResearchCenter.price = 1e7d;
		bigResearchCenter.resPointsProduction = 100;

		theBiggestResearchCenter.name = "TheBiggestResearchCenter";
		theBiggestResearchCenter.productionlvl = 0;
		theBiggestResearchCenter.price = 1e10d;
		theBiggestResearchCenter.resPointsProduction = 10000;


		//OFFICE

		office1.name = "Office1";
		office1.productionlvl = 0;
		office1.price = 50;
		office1.powerConversion = 5d * prestidgeMultiplier;
		office2.name = "Office2";
		office2.productionlvl = 0;
		office2.price = 150000;
		office2.powerConversion = 100d * prestidgeMultiplier;
		office3.name = "Office3";
		office3.productionlvl = 0;
		office3.price = 5.5e8d;
		office3.powerConversion = 2500d * prestidgeMultiplier;
		office4.name = "Office4";
		office4.productionlvl = 0;
		office4.price = 1.5e10d;
		office4.powerConversion = 150000d * prestidgeMultiplier;
		office5.name = "Office5";
		office5.productionlvl = 0;
		office5.price = 1e13d;
		office5.powerConversion = 2.4e6d * prestidgeMultiplier;
		office6.name = "Office6";
		office6.productionlvl = 0;
		office6.price = 5e16d;
		office6.powerConversion = 1e8d * prestidgeMultiplier;
		office7.name = "Office7";
		office7.productionlvl = 0;
		office7.price = 5.5e19d;
		office7.powerConversion = 5e11d * prestidgeMultiplier;
		office8.name = "Office8";
		office8.productionlvl = 0;
		office8.price = 5.5e21d;
		office8.powerConversion = 5e13d * prestidgeMultiplier;

		//COAL MINE
		coalMine.name = "CoalMine";
		coalMine.productionlvl = 0;
		coalMine.price = 155000;
		coalMine.resourcesProduction = 3;

		gasTank.name = "GasTank";
		gasTank.productionlvl = 0;
		gasTank.price = 5e7d;
		gasTank.resourcesProduction = 3;

		battery.name = "Battery";
		battery.productionlvl = 0;
		battery.price = 50;
		battery.Capacity = 100;

		// Prices depend on the levels just reset to 0, so they return to their base values.
		UpgradePrices();

	}

	/// <summary>
	/// Each price is base × rate^level. For example, the wind turbine's production upgrade at level
	/// 2 costs 250 × 2.8^2, about 1960, and its lifetime upgrade at level 1 costs 15 × 12 = 180.
	/// Rates written as float literals such as 2.8f are widened to double, so results differ
	/// slightly from exact decimal math.
	/// </summary>
	void UpgradePrices () {
		windTurbine.upgradeProductionPrice = 250d * Math.Pow(2.8f, windTurbine.productionlvl);
		windTurbine.upgradeLifeTimePrice = 15d * Math.Pow(12, windTurbine.LifeTimelvl);

		solarPanel.upgradeProductionPrice = 1000d * Math.Pow(3.165f, solarPanel.productionlvl);
		solarPanel.upgradeLifeTimePrice = 10000d * Math.Pow(3.165f, solarPanel.LifeTimelvl);

		coalBurner.upgradeProductionPrice = 125000d * Math.Pow(10, coalBurner.productionlvl);
		coalBurner.upgradeLifeTimePrice = 5e6d * Math.Pow(8, coalBurner.LifeTimelvl);

		gasBurner.upgradeProductionPrice = 4e7d * Math.Pow(2, gasBurner.productionlvl);
		gasBurner.upgradeLifeTimePrice = 2.5e8d * Math.Pow(8, gasBurner.LifeTimelvl);

		nuclearReactor.upgradeProductionPrice = 5e9d * Math.Pow(2, nuclearReactor.productionlvl);
		nuclearReactor.upgradeLifeTimePrice = 5e10d * Math.Pow(8, nuclearReactor.LifeTimelvl);

		thermoNuclear.upgradeProductionPrice = 1e11d * Math.Pow(2.2f, thermoNuclear.productionlvl);
		thermoNuclear.upgradeLifeTimePrice = 5e11d * Math.Pow(8, thermoNuclear.LifeTimelvl);

		thermoNuclear.upgradeProductionPrice = 1e11d * Math.Pow(2, thermoNuclear.productionlvl);
		thermoNuclear.upgradeLifeTimePrice = 5e11d * Math.Pow(8, thermoNuclear.LifeTimelvl);

		fusionReactor.upgradeProductionPrice = 1e14d * Math.Pow(2, fusionReactor.productionlvl);
		fusionReactor.upgradeLifeTimePrice = 5e14d * Math.Pow(8, fusionReactor.LifeTimelvl);

		tokamak.upgradeProductionPrice = 1e17d * Math.Pow(2, tokamak.productionlvl);
		tokamak.upgradeLifeTimePrice = 5e17d * Math.Pow(8, tokamak.LifeTimelvl);

		stellarator.upgradeProductionPrice = 1e20d * Math.Pow(1.78f, stellarator.productionlvl);
		stellarator.upgradeLifeTimePrice = 5e20d * Math.Pow(8, stellarator.LifeTimelvl);

		ufoReactor.upgradeProductionPrice = 5e22d * Math.Pow(1.78f, ufoReactor.productionlvl);
		ufoReactor.upgradeLifeTimePrice = 2.5e23d * Math.Pow(8, ufoReactor.LifeTimelvl);

		arcReactor.upgradeProductionPrice = 2e25d * Math.Pow(1.78f, arcReactor.productionlvl);
		arcReactor.upgradeLifeTimePrice = 1e26d * Math.Pow(8, arcReactor.LifeTimelvl);

		cosmicRadiationReactor.upgradeProductionPrice = 2e28d * Math.Pow(1.78f, cosmicRadiationReactor.productionlvl);
		cosmicRadiationReactor.upgradeLifeTimePrice = 1e29d * Math.Pow(8, cosmicRadiationReactor.LifeTimelvl);

		geoThermalReactor.upgradeProductionPrice = 2e31d * Math.Pow(1.78f, geoThermalReactor.productionlvl);
		geoThermalReactor.upgradeLifeTimePrice = 1e32d * Math.Pow(8, geoThermalReactor.LifeTimelvl);

		teslaReactor.upgradeProductionPrice = 2e34d * Math.Pow(1.78f, teslaReactor.productionlvl);
		teslaReactor.upgradeLifeTimePrice = 1e35d * Math.Pow(8, teslaReactor.LifeTimelvl);

		darkEnergyReactor.upgradeProductionPrice = 2e37d * Math.Pow(1.78f, darkEnergyReactor.productionlvl);
		darkEnergyReactor.upgradeLifeTimePrice = 1e38d * Math.Pow(8, darkEnergyReactor.LifeTimelvl);

		// All generators share the same base and growth rate, so their upgrade prices match at
		// equal levels.
		smallGenerator.upgradeProductionPrice = 400d * Math.Pow(1.5f, smallGenerator.productionlvl);
		smallGenerator.upgradeLifeTimePrice = 1000d * Math.Pow(3.7f, smallGenerator.LifeTimelvl);

		mediumGenerator.upgradeProductionPrice = 400d * Math.Pow(1.5f, mediumGenerator.productionlvl);
		mediumGenerator.upgradeLifeTimePrice = 1000d * Math.Pow(3.7f, mediumGenerator.LifeTimelvl);

		bigGenerator.upgradeProductionPrice = 400d * Math.Pow(1.5f, bigGenerator.productionlvl);
		bigGenerator.upgradeLifeTimePrice = 1000d * Math.Pow(3.7f, bigGenerator.LifeTimelvl);

		theBiggestGenerator.upgradeProductionPrice = 400d * Math.Pow(1.5f, theBiggestGenerator.productionlvl);
		theBiggestGenerator.upgradeLifeTimePrice = 1000d * Math.Pow(3.7f, theBiggestGenerator.LifeTimelvl);

		ultraGenerator.upgradeProductionPrice = 400d * Math.Pow(1.5f, ultraGenerator.productionlvl);
		ultraGenerator.upgradeLifeTimePrice = 1000d * Math.Pow(3.7f, ultraGenerator.LifeTimelvl);


		smallResearchCenter.upgradeProductionPrice = 25000d * Math.Pow(1.5f, smallResearchCenter.productionlvl);
		bigResearchCenter.upgradeProductionPrice = 25000d * Math.Pow(1.5f, bigResearchCenter.productionlvl);
		theBiggestResearchCenter.upgradeProductionPrice = 25000d * Math.Pow(1.5f, theBiggestResearchCenter.productionlvl);


		// All eight office kinds use 1000 × 4^level, so each costs the same at the same level
		// regardless of tier.
		office1.upgradeProductionPrice = 1000d * Math.Pow(4, office1.productionlvl);
		office2.upgradeProductionPrice = 1000d * Math.Pow(4, office2.productionlvl);
		office3.upgradeProductionPrice = 1000d * Math.Pow(4, office3.productionlvl);
		office4.upgradeProductionPrice = 1000d * Math.Pow(4, office4.productionlvl);
		office5.upgradeProductionPrice = 1000d * Math.Pow(4, office5.productionlvl);
		office6.upgradeProductionPrice = 1000d * Math.Pow(4, office6.productionlvl);
		office7.upgradeProductionPrice = 1000d * Math.Pow(4, office7.productionlvl);
		office8.upgradeProductionPrice = 1000d * Math.Pow(4, office8.productionlvl);


		coalMine.upgradeProductionPrice = 400d * Math.Pow(1.5f, coalMine.productionlvl);
		gasTank.upgradeProductionPrice = 400d * Math.Pow(1.5f, gasTank.productionlvl);

		battery.upgradeProductionPrice = 300d * Math.Pow(2, battery.productionlvl);


		//Achievements
		for (int i = 0; i < plants.Count; i++)
		{
			// The loop runs over the plant indices. Plants is the longest list (15 against 5
			// generators and 8 offices), so the index guards below still reach every generator and
			// office.
			if(plants[i].LifeTimelvl >= 10 || plants[i].productionlvl >= 10) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_10LVL);
			}
			if(plants[i].LifeTimelvl >= 50 || plants[i].productionlvl >= 50) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_50LVL);
			}
			if(plants[i].LifeTimelvl >= 100 || plants[i].productionlvl >= 100) {
				SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_100LVL);
			}
			// Achievements are reported whenever any building reaches 10, 50 or 100 on either
			// track, each time prices are recomputed.
			if (i < generators.Count)
			{
				if(generators[i].LifeTimelvl >= 10 || generators[i].productionlvl >= 10) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_10LVL);
				}
				if(generators[i].LifeTimelvl >= 50 || generators[i].productionlvl >= 50) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_50LVL);
				}
				if(generators[i].LifeTimelvl >= 100 || generators[i].productionlvl >= 100) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_100LVL);
				}
			}
			if (i < offices.Count)
			{
				if(offices[i].LifeTimelvl >= 10 || offices[i].productionlvl >= 10) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_10LVL);
				}
				if(offices[i].LifeTimelvl >= 50 || offices[i].productionlvl >= 50) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_50LVL);
				}
				if(offices[i].LifeTimelvl >= 100 || offices[i].productionlvl >= 100) {
					SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UPGRADE_100LVL);
				}
			}
		}
		
	}




	/// <summary>
	/// Syncs office6 to office1's level and theBiggestGenerator to smallGenerator's levels, resets
	/// the UFO and arc reactors to level 0 with base stats, and then reprices.
	/// </summary>
	void CalculateNewBuildings()
	{
		// Returns early when office6 already has a nonzero level equal to office1's and the two
		// generators' lifetime levels match.
		if (office6.productionlvl != 0 && office6.productionlvl == office1.productionlvl && smallGenerator.LifeTimelvl == theBiggestGenerator.LifeTimelvl)
		{
			return;
		}

		office6.name = "Office6";
		// office6 takes office1's level. For example, level 4 gives 1e8 × 1.5^4 = 5.0625e8 before
		// prestige.
		office6.productionlvl = office1.productionlvl;
		office6.price = 5e16d;
		office6.powerConversion = 1e8d * Math.Pow(1.5f, office6.productionlvl) * prestidgeMultiplier;

		ufoReactor.name = "UFOReactor";
		ufoReactor.LifeTimelvl = 0;
		ufoReactor.productionlvl = 0;
		ufoReactor.lifeTime = 800;
		ufoReactor.powerProduction = 0;
		ufoReactor.price = 2.95e17d;
		ufoReactor.heatProduction = 5e14d * prestidgeMultiplier;

		arcReactor.name = "ArcReactor";
		arcReactor.LifeTimelvl = 0;
		arcReactor.productionlvl = 0;
		arcReactor.lifeTime = 800;
		arcReactor.powerProduction = 0;
		arcReactor.price = 2.996e19d;
		arcReactor.heatProduction = 5e16d * prestidgeMultiplier;

		theBiggestGenerator.name = "TheBiggestGenerator";
		// theBiggestGenerator copies both of smallGenerator's levels, so its stats follow the same
		// curves as in RecalculateBuildings.
		theBiggestGenerator.LifeTimelvl = smallGenerator.LifeTimelvl;
		theBiggestGenerator.productionlvl = smallGenerator.productionlvl;
		theBiggestGenerator.price = 1e11d;
		theBiggestGenerator.heatConversion = 1e7d * Math.Pow(1.25f, theBiggestGenerator.productionlvl) * prestidgeMultiplier;
		theBiggestGenerator.heatCapacitance = 1e8d * Math.Pow(2, theBiggestGenerator.LifeTimelvl) * prestidgeMultiplier;

		// Reprices after the level changes above so upgrade costs match the new levels.
		UpgradePrices();
	}





	#region Recalculate Buildings

	/// <summary>
	/// Derives each building's stats from its levels and the prestige multiplier, then reprices.
	/// Some buildings follow another building's level: every generator scales with smallGenerator,
	/// offices 2 to 8 with office1, and the research centers with smallResearchCenter.
	/// </summary>
	public void RecalculateBuildings () {

		windTurbine.name = "WindTurbine";
		// Lifetime doubles per level. For example, lifetime level 3 gives 5 × 2^3 = 40.
		windTurbine.lifeTime = 5d * Math.Pow(2, windTurbine.LifeTimelvl);
		// Production grows by 1.5 per level. For example, level 2 with no prestige gives 0.5 ×
		// 2.25 = 1.125.
		windTurbine.powerProduction = 0.5d * Math.Pow(1.5d, windTurbine.productionlvl) * prestidgeMultiplier;

		solarPanel.name = "SolarPanel";
		solarPanel.lifeTime = 30d * Math.Pow(2, solarPanel.LifeTimelvl);
		solarPanel.heatProduction = 10d * Math.Pow(1.5f, solarPanel.productionlvl) * prestidgeMultiplier;

		coalBurner.name = "CoalBurner";
		coalBurner.lifeTime = 300d * Math.Pow(2, coalBurner.LifeTimelvl);
		coalBurner.heatProduction = 680d * Math.Pow(1.5f, coalBurner.productionlvl) * prestidgeMultiplier;

		gasBurner.name = "GasBurner";
		gasBurner.lifeTime = 300d * Math.Pow(2, gasBurner.LifeTimelvl);
		gasBurner.heatProduction = 50000d * Math.Pow(1.5f, gasBurner.productionlvl) * prestidgeMultiplier;

		nuclearReactor.name = "NuclearReactor";
		nuclearReactor.lifeTime = 600d * Math.Pow(2, nuclearReactor.LifeTimelvl);
		nuclearReactor.heatProduction = 1.2e6d * Math.Pow(1.5f, nuclearReactor.productionlvl) * prestidgeMultiplier;

		thermoNuclear.name = "ThermoNuclear";
		thermoNuclear.lifeTime = 600d * Math.Pow(2, thermoNuclear.LifeTimelvl);
		thermoNuclear.heatProduction = 5e7d * Math.Pow(1.5f, thermoNuclear.productionlvl) * prestidgeMultiplier;

		fusionReactor.name = "FusionReactor";
		fusionReactor.lifeTime = 600d * Math.Pow(2, fusionReactor.LifeTimelvl);
		fusionReactor.heatProduction = 2.5e9d * Math.Pow(1.5f, fusionReactor.productionlvl) * prestidgeMultiplier;

		tokamak.name = "Tokamak";
		tokamak.lifeTime = 600d * Math.Pow(2, tokamak.LifeTimelvl);
		tokamak.heatProduction = 1.5e11d * Math.Pow(1.5f, tokamak.productionlvl) * prestidgeMultiplier;

		stellarator.name = "Stellarator";
		stellarator.lifeTime = 700d * Math.Pow(2, stellarator.LifeTimelvl);
		stellarator.heatProduction = 1e13d * Math.Pow(1.5f, stellarator.productionlvl) * prestidgeMultiplier;

		ufoReactor.name = "UFOReactor";
		ufoReactor.lifeTime = 800d * Math.Pow(2, ufoReactor.LifeTimelvl);
		ufoReactor.heatProduction = 5e14d * Math.Pow(1.5f, ufoReactor.productionlvl) * prestidgeMultiplier;

		arcReactor.name = "ArcReactor";
		arcReactor.lifeTime = 800d * Math.Pow(2, arcReactor.LifeTimelvl);
		arcReactor.heatProduction = 5e16d * Math.Pow(1.5f, arcReactor.productionlvl) * prestidgeMultiplier;

		cosmicRadiationReactor.name = "CosmicRadiationReactor";
		cosmicRadiationReactor.lifeTime = 1000d * Math.Pow(2, cosmicRadiationReactor.LifeTimelvl);
		cosmicRadiationReactor.heatProduction = 5e18d * Math.Pow(1.5f, cosmicRadiationReactor.productionlvl) * prestidgeMultiplier;

		geoThermalReactor.name = "GeoThermalReactor";
		geoThermalReactor.lifeTime = 1000d * Math.Pow(2, geoThermalReactor.LifeTimelvl);
		geoThermalReactor.heatProduction = 5e20d * Math.Pow(1.5f, geoThermalReactor.productionlvl) * prestidgeMultiplier;

		teslaReactor.name = "TeslaReactor";
		teslaReactor.lifeTime = 1200d * Math.Pow(2, teslaReactor.LifeTimelvl);
		teslaReactor.heatProduction = 5e22d * Math.Pow(1.5f, teslaReactor.productionlvl) * prestidgeMultiplier;

		darkEnergyReactor.name = "DarkEnergyReactor";
		darkEnergyReactor.lifeTime = 1200d * Math.Pow(2, darkEnergyReactor.LifeTimelvl);
		darkEnergyReactor.heatProduction = 5e24d * Math.Pow(1.5f, darkEnergyReactor.productionlvl) * prestidgeMultiplier;

		smallGenerator.name = "SmallGenerator";
		// Conversion grows by 1.25 per production level and capacitance doubles per lifetime
		// level. For example, levels 2 and 1 give 10 × 1.5625 = 15.625 and 100 × 2 = 200, before
		// prestige.
		smallGenerator.heatConversion = 10d * Math.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
		smallGenerator.heatCapacitance = 100d * Math.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

		mediumGenerator.name = "MediumGenerator";
		// The medium generator and the larger ones read smallGenerator's levels, so their own
		// stored levels do not affect their stats here.
		mediumGenerator.heatConversion = 1000d * Math.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
		mediumGenerator.heatCapacitance = 10000d * Math.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

		bigGenerator.name = "BigGenerator";
		bigGenerator.heatConversion = 1e5d * Math.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
		bigGenerator.heatCapacitance = 1e6d * Math.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

		theBiggestGenerator.name = "TheBiggestGenerator";
		theBiggestGenerator.heatConversion = 1e7d * Math.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
		theBiggestGenerator.heatCapacitance = 1e8d * Math.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;

		ultraGenerator.name = "UltraGenerator";
		ultraGenerator.heatConversion = 1e9d * Math.Pow(1.25f, smallGenerator.productionlvl) * prestidgeMultiplier;
		ultraGenerator.heatCapacitance = 1e10d * Math.Pow(2, smallGenerator.LifeTimelvl) * prestidgeMultiplier;



		office1.name = "Office1";
		office1.powerConversion = 5d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office2.name = "Office2";
		// Offices 2 to 8 scale with office1's production level, so upgrading office1 raises the
		// conversion of every office.
		office2.powerConversion = 100d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office3.name = "Office3";
		office3.powerConversion = 2500d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office4.name = "Office4";
		office4.powerConversion = 150000d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office5.name = "Office5";
		office5.powerConversion = 2.4e6d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office6.name = "Office6";
		office6.powerConversion = 1e8d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office7.name = "Office7";
		office7.powerConversion = 5e11d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;
		office8.name = "Office8";
		office8.powerConversion = 5e13d * Math.Pow(1.5f, office1.productionlvl) * prestidgeMultiplier;

		//RESEARCH CENTER

		smallResearchCenter.name = "SmallResearchCenter";
		// Research output grows by 1.25 per level. For example, level 3 gives 1 × 1.953125, about
		// 1.95.
		smallResearchCenter.resPointsProduction = 1d * Math.Pow(1.25f, smallResearchCenter.productionlvl);

		bigResearchCenter.name = "BigResearchCenter";
		// The big and biggest centers use the small center's level as well.
		bigResearchCenter.resPointsProduction = 100d * Math.Pow(1.25f, smallResearchCenter.productionlvl);

		theBiggestResearchCenter.name = "TheBiggestResearchCenter";
		theBiggestResearchCenter.resPointsProduction = 10000d * Math.Pow(1.25f, smallResearchCenter.productionlvl);


		battery.name = "Battery";
		// Capacity grows by 1.5 per level. For example, level 2 gives 225. Update then multiplies
		// it by batteryAmount.
		battery.Capacity = 100d * Math.Pow(1.5f, battery.productionlvl);
		// Called last so prices reflect the levels these stats were derived from.
		UpgradePrices();


	}




	#endregion

}
