/*
 * Runs the upgrade shop: every public method except UpgradeTexts is a purchase for one building
 * kind, or for a whole group of generators, offices or research centers. A purchase checks
 * StatsManager.Instance.money against that kind's stored price, raises a level counter, charges
 * the money and scales a stat. It then asks StatsManager to recompute prices, rewrites the
 * matching price and level labels, and refreshes the money display through the Reactor GUI
 * singleton and BuildGUI; when money is short it plays Sound's wrong sound instead. Level labels
 * use a localized format string, and a startup coroutine defers the first bulk label refresh and
 * hooks it to language changes.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;
using GUI = Reactor.GUI;

/// <summary>
/// Public TextMeshProUGUI fields are serialized by Unity and are never assigned in this class, so
/// each label must be set on the component. Purchase methods are public and take no arguments, so
/// they can be wired directly to UI button clicks.
/// </summary>
public class UpgradeGUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and never cleared, so if several components exist, the one whose Awake ran last
	/// wins.
	/// </summary>
	public static UpgradeGUI Instance;
	/// <summary>
	/// Price labels come in pairs: the 1 label shows the production upgrade price, and the 2 label
	/// shows the life-time price. For generators the 2 label shows the max-heat price instead.
	/// Single-label kinds (research, office, battery) only have a production upgrade. This pairing
	/// is what the purchase methods and UpgradeTexts rely on.
	/// </summary>
	public TextMeshProUGUI turbinePrice1Text, turbinePrice2Text, solarPrice1Text, solarPrice2Text, resPriceText, officePriceText, batteryPriceText, generatorPrice1Text, generatorPrice2Text, coalBurnerPrice1Text,
	coalBurnerPrice2Text, gasBurnerPrice1Text, gasBurnerPrice2Text, nuclearPrice1Text, nuclearPrice2Text, thermoNuclearPrice1Text, thermoNuclearPrice2Text, fusionPrice1Text, fusionPrice2Text, tokamakPrice1Text, tokamakPrice2Text, 
	stellaratorPrice1Text, stellaratorPrice2Text, ufoReactorPrice1Text, ufoReactorPrice2Text, arcReactorPrice1Text, arcReactorPrice2Text, cosmicRadiationPrice1Text, cosmicRadiationPrice2Text, geothermalReactorPrice1Text,
	geothermalReactorPrice2Text, teslaReactorPrice1Text, teslaReactorPrice2Text, darkEnergyReactorPrice1Text, darkEnergyReactorPrice2Text;

	/// <summary>
	/// Level labels, paired the same way as the price labels; UpdateUpgradeLvlText tolerates a null
	/// entry here, unlike the price labels.
	/// </summary>
	public TextMeshProUGUI turbinelvl1Text, turbinelvl2Text, solarlvl1Text, solarlvl2Text, reslvlText, officelvlText, batterylvlText, generatorlvl1Text, generatorlvl2Text, coalBurnerlvl1Text,
	coalBurnerlvl2Text, gasBurnerlvl1Text, gasBurnerlvl2Text, nuclearlvl1Text, nuclearlvl2Text, thermoNuclearlvl1Text, thermoNuclearlvl2Text, fusionlvl1Text, fusionlvl2Text, tokamaklvl1Text, tokamaklvl2Text,
	stellaratorlvl1Text, stellaratorlvl2Text, ufoReactorlvl1Text, ufoReactorlvl2Text, arcReactorlvl1Text, arcReactorlvl2Text, cosmicRadiationlvl1Text, cosmicRadiationlvl2Text, geothermalReactorlvl1Text,
	geothermalReactorlvl2Text, teslaReactorlvl1Text, teslaReactorlvl2Text, darkEnergylvl1Text, darkEnergylvl2Text;

	/// <summary>
	/// Upper-cased localized level format; null until SetupLocalizedText first runs, then replaced
	/// on every language change before labels are rewritten.
	/// </summary>
	string STRING_LVL;

	/// <summary>
	/// Becomes true only inside SetupTextAtStartup and never goes back, so any UpgradeTexts call
	/// before that point does nothing.
	/// </summary>
	bool _setup;

	/// <summary>
	/// The optional LanguageManager parameter lets this method be subscribed to OnChangeLanguage;
	/// the text itself is always read from StatsManager.languageManager, whatever is passed.
	/// </summary>
	void SetupLocalizedText(LanguageManager languageManager = null)
	{
		// ToUpper is applied to the whole format string, not to the formatted result, so the
		// number inserted later is unaffected.
		STRING_LVL = StatsManager.languageManager.GetTextValue("STRING_STATS_LVL").ToUpper();

		// STRING_LVL must be assigned before this call, because every level label is built from it
		// with string.Format.
		UpgradeTexts();
	}

	void Awake()
	{
		// Assigned before the coroutine starts, so other components can reach the purchase methods
		// through Instance from the first frame on.
		Instance = this;

		// Startup runs as a coroutine so the first label fill and the language subscription happen
		// later than this Awake.
		StartCoroutine(SetupTextAtStartup ());
	}

	IEnumerator SetupTextAtStartup()
	{
		// Each yield null resumes on the next frame, so after these two, scene objects loaded with
		// this one have run Awake and Start.
		yield return null;
		yield return null;

		// WaitForSeconds counts scaled time, so with Time.timeScale at 0 this setup would not
		// resume until time runs again.
		yield return new WaitForSeconds (0.75f);

		// The flag is raised before SetupLocalizedText because that method ends in UpgradeTexts,
		// which returns immediately while _setup is false.
		_setup = true;

		SetupLocalizedText ();

		// Subscribed once, after the first fill, so later language switches rebuild STRING_LVL and
		// rewrite every label in the new language.
		StatsManager.languageManager.OnChangeLanguage += SetupLocalizedText;
	}

	/// <summary>
	/// Wind turbine production upgrade; unlike the other generating buildings it scales
	/// powerProduction rather than heatProduction.
	/// </summary>
	public void WindTurbineProduction()
	{
		// The comparison is >=, so having exactly the price is enough and leaves money at 0.
		if(StatsManager.Instance.money >= StatsManager.Instance.windTurbine.upgradeProductionPrice)
		{
			StatsManager.Instance.windTurbine.productionlvl ++;
			// Money is charged before UpdateUpgradePrices runs, so the player pays the price that
			// was shown, not the recomputed one.
			StatsManager.Instance.money -= StatsManager.Instance.windTurbine.upgradeProductionPrice;

			// Adds half the current value, a 1.5x step: 20 becomes 30, then 45. A production of 0
			// stays 0 however many upgrades are bought.
			StatsManager.Instance.windTurbine.powerProduction += StatsManager.Instance.windTurbine.powerProduction / 2;

			// Prices are recomputed first and only then read back, so the label below shows the
			// cost of the next upgrade.
			StatsManager.Instance.UpdateUpgradePrices();
			// Only this building's own price and level labels are rewritten here; UpgradeTexts is
			// what refreshes every label at once.
			UpdateUpgradePriceText(turbinePrice1Text, StatsManager.Instance.windTurbine.upgradeProductionPrice);
			UpdateUpgradeLvlText(turbinelvl1Text, StatsManager.Instance.windTurbine.productionlvl);

			// The money display must be refreshed by key after the deduction, since this class
			// only writes its own labels.
			GUI.Instance.UpdateTexts("MoneyText");
			// BuildGUI's texts are refreshed as well, since they may show values derived from
			// money or the stats changed here.
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			// Failure path: nothing in StatsManager changes, only the wrong sound plays.
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Life-time upgrade for the wind turbine; it follows the same check, charge, reprice and
	/// refresh order as the production upgrade, but raises LifeTimelvl.
	/// </summary>
	public void WindTurbineLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.windTurbine.upgradeLifeTimePrice)
		{
			StatsManager.Instance.windTurbine.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.windTurbine.upgradeLifeTimePrice;

			// Doubles the life time each purchase: 30 becomes 60, then 120, so it grows as 2 to
			// the power of the life-time level.
			StatsManager.Instance.windTurbine.lifeTime *= 2f;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(turbinePrice2Text, StatsManager.Instance.windTurbine.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(turbinelvl2Text, StatsManager.Instance.windTurbine.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Solar production upgrade; here UpdateUpgradePrices runs before heatProduction is scaled,
	/// while the other production upgrades scale first. Money is still charged at the old price
	/// either way.
	/// </summary>
	public void SolarPanelProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.solarPanel.upgradeProductionPrice)
		{
			StatsManager.Instance.solarPanel.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.solarPanel.upgradeProductionPrice;

			StatsManager.Instance.UpdateUpgradePrices();

			// A 1.5x step on heatProduction: 8 becomes 12, then 18.
			StatsManager.Instance.solarPanel.heatProduction += StatsManager.Instance.solarPanel.heatProduction / 2;

			UpdateUpgradePriceText(solarPrice1Text, StatsManager.Instance.solarPanel.upgradeProductionPrice);
			UpdateUpgradeLvlText(solarlvl1Text, StatsManager.Instance.solarPanel.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Solar life-time upgrade: charged at the current upgradeLifeTimePrice, then lifeTime is
	/// doubled and the pair-2 labels are rewritten.
	/// </summary>
	public void SolarPanelLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.solarPanel.upgradeLifeTimePrice)
		{
			StatsManager.Instance.solarPanel.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.solarPanel.upgradeLifeTimePrice;

			StatsManager.Instance.solarPanel.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(solarPrice2Text, StatsManager.Instance.solarPanel.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(solarlvl2Text, StatsManager.Instance.solarPanel.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Coal burner production upgrade; same sequence as the wind turbine, applied to
	/// heatProduction.
	/// </summary>
	public void CoalBurnerProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.coalBurner.upgradeProductionPrice)
		{
			StatsManager.Instance.coalBurner.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.coalBurner.upgradeProductionPrice;

			// Dividing by 2d keeps the step in double arithmetic: 40 becomes 60, then 90.
			StatsManager.Instance.coalBurner.heatProduction += StatsManager.Instance.coalBurner.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(coalBurnerPrice1Text, StatsManager.Instance.coalBurner.upgradeProductionPrice);
			UpdateUpgradeLvlText(coalBurnerlvl1Text, StatsManager.Instance.coalBurner.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Coal burner life time: lifeTime doubles per purchase, for example 50 to 100, and LifeTimelvl
	/// counts the purchases.
	/// </summary>
	public void CoalBurnerLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.coalBurner.upgradeLifeTimePrice)
		{
			StatsManager.Instance.coalBurner.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.coalBurner.upgradeLifeTimePrice;

			StatsManager.Instance.coalBurner.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(coalBurnerPrice2Text, StatsManager.Instance.coalBurner.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(coalBurnerlvl2Text, StatsManager.Instance.coalBurner.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Gas burner production upgrade: a 1.5x heatProduction step, for example 100 to 150, with the
	/// coalBurner-style label refresh.
	/// </summary>
	public void GasBurnerProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.gasBurner.upgradeProductionPrice)
		{
			StatsManager.Instance.gasBurner.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.gasBurner.upgradeProductionPrice;

			StatsManager.Instance.gasBurner.heatProduction += StatsManager.Instance.gasBurner.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(gasBurnerPrice1Text, StatsManager.Instance.gasBurner.upgradeProductionPrice);
			UpdateUpgradeLvlText(gasBurnerlvl1Text, StatsManager.Instance.gasBurner.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Gas burner life-time upgrade; two purchases quadruple lifeTime, for example 25 to 100.
	/// </summary>
	public void GasBurnerLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.gasBurner.upgradeLifeTimePrice)
		{
			StatsManager.Instance.gasBurner.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.gasBurner.upgradeLifeTimePrice;

			StatsManager.Instance.gasBurner.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(gasBurnerPrice2Text, StatsManager.Instance.gasBurner.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(gasBurnerlvl2Text, StatsManager.Instance.gasBurner.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Nuclear reactor production upgrade; charges upgradeProductionPrice, then heatProduction goes
	/// up by half, for example 400 to 600.
	/// </summary>
	public void NuclearReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.nuclearReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.nuclearReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.nuclearReactor.upgradeProductionPrice;

			StatsManager.Instance.nuclearReactor.heatProduction += StatsManager.Instance.nuclearReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(nuclearPrice1Text, StatsManager.Instance.nuclearReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(nuclearlvl1Text, StatsManager.Instance.nuclearReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Nuclear reactor life-time upgrade; lifeTime doubles and the nuclear pair-2 labels show the
	/// recomputed price and new level.
	/// </summary>
	public void NuclearReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.nuclearReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.nuclearReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.nuclearReactor.upgradeLifeTimePrice;

			StatsManager.Instance.nuclearReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(nuclearPrice2Text, StatsManager.Instance.nuclearReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(nuclearlvl2Text, StatsManager.Instance.nuclearReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Thermonuclear production upgrade, reading thermoNuclear in StatsManager; 1.5x heatProduction
	/// per level, so three levels give 3.375x.
	/// </summary>
	public void ThermoNuclearReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.thermoNuclear.upgradeProductionPrice)
		{
			StatsManager.Instance.thermoNuclear.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.thermoNuclear.upgradeProductionPrice;

			StatsManager.Instance.thermoNuclear.heatProduction += StatsManager.Instance.thermoNuclear.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(thermoNuclearPrice1Text, StatsManager.Instance.thermoNuclear.upgradeProductionPrice);
			UpdateUpgradeLvlText(thermoNuclearlvl1Text, StatsManager.Instance.thermoNuclear.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Thermonuclear life-time upgrade; lifeTime after n purchases is the starting value times 2 to
	/// the power n.
	/// </summary>
	public void ThermoNuclearReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.thermoNuclear.upgradeLifeTimePrice)
		{
			StatsManager.Instance.thermoNuclear.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.thermoNuclear.upgradeLifeTimePrice;

			StatsManager.Instance.thermoNuclear.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(thermoNuclearPrice2Text, StatsManager.Instance.thermoNuclear.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(thermoNuclearlvl2Text, StatsManager.Instance.thermoNuclear.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Fusion reactor production upgrade; the same check, charge, scale, reprice and refresh order
	/// applies to fusionReactor.
	/// </summary>
	public void FusionReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.fusionReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.fusionReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.fusionReactor.upgradeProductionPrice;

			StatsManager.Instance.fusionReactor.heatProduction += StatsManager.Instance.fusionReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(fusionPrice1Text, StatsManager.Instance.fusionReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(fusionlvl1Text, StatsManager.Instance.fusionReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Fusion reactor life-time upgrade; doubling lifeTime, with its labels taken from the fusion
	/// pair-2 fields.
	/// </summary>
	public void FusionReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.fusionReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.fusionReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.fusionReactor.upgradeLifeTimePrice;

			StatsManager.Instance.fusionReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(fusionPrice2Text, StatsManager.Instance.fusionReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(fusionlvl2Text, StatsManager.Instance.fusionReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Tokamak production upgrade; heatProduction 1.5x, for example 1000 to 1500.
	/// </summary>
	public void TokamakProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.tokamak.upgradeProductionPrice)
		{
			StatsManager.Instance.tokamak.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.tokamak.upgradeProductionPrice;

			StatsManager.Instance.tokamak.heatProduction += StatsManager.Instance.tokamak.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(tokamakPrice1Text, StatsManager.Instance.tokamak.upgradeProductionPrice);
			UpdateUpgradeLvlText(tokamaklvl1Text, StatsManager.Instance.tokamak.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Tokamak life-time upgrade; doubling lifeTime, for example 80 to 160.
	/// </summary>
	public void TokamakLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.tokamak.upgradeLifeTimePrice)
		{
			StatsManager.Instance.tokamak.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.tokamak.upgradeLifeTimePrice;

			StatsManager.Instance.tokamak.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(tokamakPrice2Text, StatsManager.Instance.tokamak.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(tokamaklvl2Text, StatsManager.Instance.tokamak.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Stellarator production upgrade; the method name's spelling differs from the stellarator
	/// field it acts on, and any button wiring uses the method name as written.
	/// </summary>
	public void StelleratorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.stellarator.upgradeProductionPrice)
		{
			StatsManager.Instance.stellarator.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.stellarator.upgradeProductionPrice;

			StatsManager.Instance.stellarator.heatProduction += StatsManager.Instance.stellarator.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(stellaratorPrice1Text, StatsManager.Instance.stellarator.upgradeProductionPrice);
			UpdateUpgradeLvlText(stellaratorlvl1Text, StatsManager.Instance.stellarator.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Stellarator life-time upgrade; the same doubling and label refresh as the other reactors.
	/// </summary>
	public void StelleratorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.stellarator.upgradeLifeTimePrice)
		{
			StatsManager.Instance.stellarator.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.stellarator.upgradeLifeTimePrice;

			StatsManager.Instance.stellarator.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(stellaratorPrice2Text, StatsManager.Instance.stellarator.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(stellaratorlvl2Text, StatsManager.Instance.stellarator.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// UFO reactor production upgrade; 1.5x heatProduction and the ufoReactor pair-1 labels.
	/// </summary>
	public void UfoReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.ufoReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.ufoReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.ufoReactor.upgradeProductionPrice;

			StatsManager.Instance.ufoReactor.heatProduction += StatsManager.Instance.ufoReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(ufoReactorPrice1Text, StatsManager.Instance.ufoReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(ufoReactorlvl1Text, StatsManager.Instance.ufoReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// UFO reactor life-time upgrade; lifeTime doubles and LifeTimelvl is shown in the ufoReactor
	/// pair-2 level label.
	/// </summary>
	public void UfoReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.ufoReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.ufoReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.ufoReactor.upgradeLifeTimePrice;

			StatsManager.Instance.ufoReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(ufoReactorPrice2Text, StatsManager.Instance.ufoReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(ufoReactorlvl2Text, StatsManager.Instance.ufoReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Arc reactor production upgrade; heatProduction grows by half its current value per purchase.
	/// </summary>
	public void ArcReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.arcReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.arcReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.arcReactor.upgradeProductionPrice;

			StatsManager.Instance.arcReactor.heatProduction += StatsManager.Instance.arcReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(arcReactorPrice1Text, StatsManager.Instance.arcReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(arcReactorlvl1Text, StatsManager.Instance.arcReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Arc reactor life-time upgrade; lifeTime is doubled after the price is deducted.
	/// </summary>
	public void ArcReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.arcReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.arcReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.arcReactor.upgradeLifeTimePrice;

			StatsManager.Instance.arcReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(arcReactorPrice2Text, StatsManager.Instance.arcReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(arcReactorlvl2Text, StatsManager.Instance.arcReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Cosmic radiation reactor production upgrade, acting on cosmicRadiationReactor and the
	/// cosmicRadiation labels.
	/// </summary>
	public void CosmicRadiationReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.cosmicRadiationReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.cosmicRadiationReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.cosmicRadiationReactor.upgradeProductionPrice;

			StatsManager.Instance.cosmicRadiationReactor.heatProduction += StatsManager.Instance.cosmicRadiationReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(cosmicRadiationPrice1Text, StatsManager.Instance.cosmicRadiationReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(cosmicRadiationlvl1Text, StatsManager.Instance.cosmicRadiationReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Cosmic radiation reactor life-time upgrade; the same doubling of lifeTime.
	/// </summary>
	public void CosmicRadiationReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.cosmicRadiationReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.cosmicRadiationReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.cosmicRadiationReactor.upgradeLifeTimePrice;

			StatsManager.Instance.cosmicRadiationReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(cosmicRadiationPrice2Text, StatsManager.Instance.cosmicRadiationReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(cosmicRadiationlvl2Text, StatsManager.Instance.cosmicRadiationReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Geothermal production upgrade, reading geoThermalReactor; the label fields use the
	/// geothermalReactor spelling.
	/// </summary>
	public void GeothermalReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.geoThermalReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.geoThermalReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.geoThermalReactor.upgradeProductionPrice;

			StatsManager.Instance.geoThermalReactor.heatProduction += StatsManager.Instance.geoThermalReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(geothermalReactorPrice1Text, StatsManager.Instance.geoThermalReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(geothermalReactorlvl1Text, StatsManager.Instance.geoThermalReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Geothermal life-time upgrade; lifeTime doubles, for example 60 to 120.
	/// </summary>
	public void GeoThermalReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.geoThermalReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.geoThermalReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.geoThermalReactor.upgradeLifeTimePrice;

			StatsManager.Instance.geoThermalReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(geothermalReactorPrice2Text, StatsManager.Instance.geoThermalReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(geothermalReactorlvl2Text, StatsManager.Instance.geoThermalReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Tesla reactor production upgrade; the 1.5x heatProduction step and the teslaReactor pair-1
	/// labels.
	/// </summary>
	public void TeslaReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.teslaReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.teslaReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.teslaReactor.upgradeProductionPrice;

			StatsManager.Instance.teslaReactor.heatProduction += StatsManager.Instance.teslaReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(teslaReactorPrice1Text, StatsManager.Instance.teslaReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(teslaReactorlvl1Text, StatsManager.Instance.teslaReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Tesla reactor life-time upgrade; lifeTime doubles and the teslaReactor pair-2 labels
	/// refresh.
	/// </summary>
	public void TeslaReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.teslaReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.teslaReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.teslaReactor.upgradeLifeTimePrice;

			StatsManager.Instance.teslaReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(teslaReactorPrice2Text, StatsManager.Instance.teslaReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(teslaReactorlvl2Text, StatsManager.Instance.teslaReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Dark energy reactor production upgrade; its level labels are the darkEnergylvl fields, while
	/// its price labels carry the Reactor infix.
	/// </summary>
	public void DarkEnergyReactorProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.darkEnergyReactor.upgradeProductionPrice)
		{
			StatsManager.Instance.darkEnergyReactor.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.darkEnergyReactor.upgradeProductionPrice;

			StatsManager.Instance.darkEnergyReactor.heatProduction += StatsManager.Instance.darkEnergyReactor.heatProduction / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(darkEnergyReactorPrice1Text, StatsManager.Instance.darkEnergyReactor.upgradeProductionPrice);
			UpdateUpgradeLvlText(darkEnergylvl1Text, StatsManager.Instance.darkEnergyReactor.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Dark energy reactor life-time upgrade; the last per-building pair, with the same doubling of
	/// lifeTime.
	/// </summary>
	public void DarkEnergyReactorLifeTime()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.darkEnergyReactor.upgradeLifeTimePrice)
		{
			StatsManager.Instance.darkEnergyReactor.LifeTimelvl++;
			StatsManager.Instance.money -= StatsManager.Instance.darkEnergyReactor.upgradeLifeTimePrice;

			StatsManager.Instance.darkEnergyReactor.lifeTime *= 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(darkEnergyReactorPrice2Text, StatsManager.Instance.darkEnergyReactor.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(darkEnergylvl2Text, StatsManager.Instance.darkEnergyReactor.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// One purchase upgrades all five generator sizes together, but only smallGenerator's price is
	/// checked and charged, and only its level is displayed.
	/// </summary>
	public void GeneratorEfectiveness()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.smallGenerator.upgradeProductionPrice)
		{
			StatsManager.Instance.smallGenerator.productionlvl ++;
			// Each generator adds a quarter of its heatConversion, a 1.25x step: 8 becomes 10,
			// then 12.5.
			StatsManager.Instance.smallGenerator.heatConversion += StatsManager.Instance.smallGenerator.heatConversion / 4d;

			StatsManager.Instance.mediumGenerator.productionlvl ++;
			StatsManager.Instance.mediumGenerator.heatConversion += StatsManager.Instance.mediumGenerator.heatConversion / 4d;

			StatsManager.Instance.bigGenerator.productionlvl ++;
			StatsManager.Instance.bigGenerator.heatConversion += StatsManager.Instance.bigGenerator.heatConversion / 4d;

			StatsManager.Instance.theBiggestGenerator.productionlvl ++;
			StatsManager.Instance.theBiggestGenerator.heatConversion += StatsManager.Instance.theBiggestGenerator.heatConversion / 4d;

			StatsManager.Instance.ultraGenerator.productionlvl ++;
			StatsManager.Instance.ultraGenerator.heatConversion += StatsManager.Instance.ultraGenerator.heatConversion / 4d;

			// Charged after all five stats change but before UpdateUpgradePrices, so the amount
			// taken is smallGenerator's pre-purchase price.
			StatsManager.Instance.money -= StatsManager.Instance.smallGenerator.upgradeProductionPrice;
			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(generatorPrice1Text, StatsManager.Instance.smallGenerator.upgradeProductionPrice);
			UpdateUpgradeLvlText(generatorlvl1Text, StatsManager.Instance.smallGenerator.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Max-heat upgrade for all five generators, again priced and displayed through smallGenerator
	/// alone.
	/// </summary>
	public void GeneratorMaxHeat()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.smallGenerator.upgradeLifeTimePrice)
		{
			StatsManager.Instance.smallGenerator.LifeTimelvl++;
			// heatCapacitance doubles per purchase, for example 100 to 200, on each generator
			// size.
			StatsManager.Instance.smallGenerator.heatCapacitance *= 2d;

			StatsManager.Instance.mediumGenerator.LifeTimelvl++;
			StatsManager.Instance.mediumGenerator.heatCapacitance *= 2f;

			StatsManager.Instance.bigGenerator.LifeTimelvl++;
			StatsManager.Instance.bigGenerator.heatCapacitance *= 2d;

			StatsManager.Instance.theBiggestGenerator.LifeTimelvl++;
			StatsManager.Instance.theBiggestGenerator.heatCapacitance *= 2d;

			StatsManager.Instance.ultraGenerator.LifeTimelvl++;
			StatsManager.Instance.ultraGenerator.heatCapacitance *= 2d;

			// A single charge covers all five generators, taken before prices are recomputed.
			StatsManager.Instance.money -= StatsManager.Instance.smallGenerator.upgradeLifeTimePrice;
			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(generatorPrice2Text, StatsManager.Instance.smallGenerator.upgradeLifeTimePrice);
			UpdateUpgradeLvlText(generatorlvl2Text, StatsManager.Instance.smallGenerator.LifeTimelvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Upgrades all eight offices at once for office1's price; office1's level is the one shown.
	/// </summary>
	public void OfficeProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.office1.upgradeProductionPrice)
		{
			StatsManager.Instance.office1.productionlvl ++;
			// powerConversion gains half its value: 2 becomes 3, then 4.5; the same step repeats
			// for each office.
			StatsManager.Instance.office1.powerConversion += StatsManager.Instance.office1.powerConversion / 2d;

			StatsManager.Instance.office2.productionlvl ++;
			StatsManager.Instance.office2.powerConversion += StatsManager.Instance.office2.powerConversion / 2d;

			StatsManager.Instance.office3.productionlvl ++;
			StatsManager.Instance.office3.powerConversion += StatsManager.Instance.office3.powerConversion / 2d;

			StatsManager.Instance.office4.productionlvl ++;
			StatsManager.Instance.office4.powerConversion += StatsManager.Instance.office4.powerConversion / 2d;

			StatsManager.Instance.office5.productionlvl ++;
			StatsManager.Instance.office5.powerConversion += StatsManager.Instance.office5.powerConversion / 2d;

			StatsManager.Instance.office6.productionlvl ++;
			StatsManager.Instance.office6.powerConversion += StatsManager.Instance.office6.powerConversion / 2d;

			StatsManager.Instance.office7.productionlvl ++;
			StatsManager.Instance.office7.powerConversion += StatsManager.Instance.office7.powerConversion / 2d;

			StatsManager.Instance.office8.productionlvl ++;
			StatsManager.Instance.office8.powerConversion += StatsManager.Instance.office8.powerConversion / 2d;

			// One deduction for the eight office upgrades, then repricing and the office label
			// refresh.
			StatsManager.Instance.money -= StatsManager.Instance.office1.upgradeProductionPrice;
			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(officePriceText, StatsManager.Instance.office1.upgradeProductionPrice);
			UpdateUpgradeLvlText(officelvlText, StatsManager.Instance.office1.productionlvl);
			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Upgrades the three research center sizes together for smallResearchCenter's price.
	/// </summary>
	public void ResearchCenterProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.smallResearchCenter.upgradeProductionPrice)
		{
			StatsManager.Instance.smallResearchCenter.productionlvl ++;
			// resPointsProduction grows by a quarter: 16 becomes 20, then 25.
			StatsManager.Instance.smallResearchCenter.resPointsProduction += StatsManager.Instance.smallResearchCenter.resPointsProduction / 4d;

			StatsManager.Instance.bigResearchCenter.productionlvl ++;
			StatsManager.Instance.bigResearchCenter.resPointsProduction += StatsManager.Instance.bigResearchCenter.resPointsProduction / 4d;

			StatsManager.Instance.theBiggestResearchCenter.productionlvl ++;
			StatsManager.Instance.theBiggestResearchCenter.resPointsProduction += StatsManager.Instance.theBiggestResearchCenter.resPointsProduction / 4d;

			// Charged once, at the small center's price, before prices are recomputed.
			StatsManager.Instance.money -= StatsManager.Instance.smallResearchCenter.upgradeProductionPrice;
			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(resPriceText, StatsManager.Instance.smallResearchCenter.upgradeProductionPrice);
			UpdateUpgradeLvlText(reslvlText, StatsManager.Instance.smallResearchCenter.productionlvl);

			GUI.Instance.UpdateTexts("MoneyText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Battery capacity upgrade; it has a single price and level label.
	/// </summary>
	public void BatteryProduction()
	{
		if(StatsManager.Instance.money >= StatsManager.Instance.battery.upgradeProductionPrice)
		{
			StatsManager.Instance.battery.productionlvl ++;
			StatsManager.Instance.money -= StatsManager.Instance.battery.upgradeProductionPrice;

			// Capacity grows 1.5x: 1000 becomes 1500, then 2250.
			StatsManager.Instance.battery.Capacity += StatsManager.Instance.battery.Capacity / 2d;

			StatsManager.Instance.UpdateUpgradePrices();
			UpdateUpgradePriceText(batteryPriceText, StatsManager.Instance.battery.upgradeProductionPrice);
			UpdateUpgradeLvlText(batterylvlText, StatsManager.Instance.battery.productionlvl);
			GUI.Instance.UpdateTexts("MoneyText");
			// Besides money, the "PowerText" entry is refreshed here, since this purchase changes
			// Capacity.
			GUI.Instance.UpdateTexts("PowerText");
			BuildGUI.Instance.UpdateAllTexts();
		}
		else
		{
			Sound.Instance.WrongSound();
		}
	}

	/// <summary>
	/// Locked look: the button stops taking clicks, child 0 is shown and every other child is
	/// hidden. The button needs at least one child, since GetChild(0) throws on a transform without
	/// children.
	/// </summary>
	private void LockUpgradeButton(Button button)
	{
		button.interactable = false;
		button.gameObject.transform.GetChild(0).gameObject.SetActive(true);

		// Starts at 1 so child 0, the element switched on above, is not turned back off.
		for(int a = 1; a < button.gameObject.transform.childCount; a++)
		{
			button.gameObject.transform.GetChild(a).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Mirror of LockUpgradeButton: it re-enables clicks, hides child 0 and shows children 1 and
	/// up.
	/// </summary>
	private void UnlockUpgradeButton(Button button)
	{
		button.interactable = true;
		button.gameObject.transform.GetChild(0).gameObject.SetActive(false);

		// As in LockUpgradeButton, child 0 is skipped so it stays in the state set just above.
		for(int a = 1; a < button.gameObject.transform.childCount; a++)
		{
			button.gameObject.transform.GetChild(a).gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// Formats a price through GUI.IntegerSystem with the flag set to true; the level label passes
	/// false for the same formatter.
	/// </summary>
	private void UpdateUpgradePriceText(TextMeshProUGUI priceText, double price)
	{
		priceText.text = GUI.Instance.IntegerSystem(price, true);
	}

	/// <summary>
	/// Level is taken as a double so int or double level fields can be passed; it is formatted and
	/// inserted into STRING_LVL.
	/// </summary>
	private void UpdateUpgradeLvlText(TextMeshProUGUI lvlText, double lvl)
	{
		if (lvlText != null) {
			// STRING_LVL is the format and the formatted level is its argument, so the localized
			// text decides where the number appears.
			lvlText.text = string.Format (STRING_LVL, GUI.Instance.IntegerSystem (lvl, false));
		} else {
			// A missing level label is reported as a Debug-severity GameAnalytics error event and
			// leaves the rest of the refresh running, rather than throwing.
			GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Debug, "lvlText is null (UpdateUpgradeLvlText)");
		}
	}

	/// <summary>
	/// Rewrites every price and level label from StatsManager's current values; SetupLocalizedText
	/// calls it on startup and on each language change.
	/// </summary>
	public void UpgradeTexts()
	{
		// Guard against running before startup has finished; at that point STRING_LVL is still
		// null.
		if (!_setup) return;

		//Wind Turbine
		UpdateUpgradePriceText(turbinePrice1Text, StatsManager.Instance.windTurbine.upgradeProductionPrice);
		// Each entry pairs a price with the level of the same upgrade, as the matching purchase
		// method does.
		UpdateUpgradeLvlText(turbinelvl1Text, StatsManager.Instance.windTurbine.productionlvl);

		UpdateUpgradePriceText(turbinePrice2Text, StatsManager.Instance.windTurbine.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(turbinelvl2Text, StatsManager.Instance.windTurbine.LifeTimelvl);

		//Solar Panel
		UpdateUpgradePriceText(solarPrice1Text, StatsManager.Instance.solarPanel.upgradeProductionPrice);
		UpdateUpgradeLvlText(solarlvl1Text, StatsManager.Instance.solarPanel.productionlvl);

		UpdateUpgradePriceText(solarPrice2Text, StatsManager.Instance.solarPanel.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(solarlvl2Text, StatsManager.Instance.solarPanel.LifeTimelvl);

		//Coal Burner
		UpdateUpgradePriceText(coalBurnerPrice1Text, StatsManager.Instance.coalBurner.upgradeProductionPrice);
		UpdateUpgradeLvlText(coalBurnerlvl1Text, StatsManager.Instance.coalBurner.productionlvl);

		UpdateUpgradePriceText(coalBurnerPrice2Text, StatsManager.Instance.coalBurner.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(coalBurnerlvl2Text, StatsManager.Instance.coalBurner.LifeTimelvl);

		//Gas Burner
		UpdateUpgradePriceText(gasBurnerPrice1Text, StatsManager.Instance.gasBurner.upgradeProductionPrice);
		UpdateUpgradeLvlText(gasBurnerlvl1Text, StatsManager.Instance.gasBurner.productionlvl);

		UpdateUpgradePriceText(gasBurnerPrice2Text, StatsManager.Instance.gasBurner.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(gasBurnerlvl2Text, StatsManager.Instance.gasBurner.LifeTimelvl);

		//Nuclear Reactor
		UpdateUpgradePriceText(nuclearPrice1Text, StatsManager.Instance.nuclearReactor.upgradeProductionPrice);
		UpdateUpgradeLvlText(nuclearlvl1Text, StatsManager.Instance.nuclearReactor.productionlvl);

		UpdateUpgradePriceText(nuclearPrice2Text, StatsManager.Instance.nuclearReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(nuclearlvl2Text, StatsManager.Instance.nuclearReactor.LifeTimelvl);

		//ThermoNuclear Reactor
		UpdateUpgradePriceText(thermoNuclearPrice1Text, StatsManager.Instance.thermoNuclear.upgradeProductionPrice);
		UpdateUpgradeLvlText(thermoNuclearlvl1Text, StatsManager.Instance.thermoNuclear.productionlvl);

		UpdateUpgradePriceText(thermoNuclearPrice2Text, StatsManager.Instance.thermoNuclear.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(thermoNuclearlvl2Text, StatsManager.Instance.thermoNuclear.LifeTimelvl);

		//Fusion Reactor
		UpdateUpgradePriceText(fusionPrice1Text, StatsManager.Instance.fusionReactor.upgradeProductionPrice);
		UpdateUpgradeLvlText(fusionlvl1Text, StatsManager.Instance.fusionReactor.productionlvl);

		UpdateUpgradePriceText(fusionPrice2Text, StatsManager.Instance.fusionReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(fusionlvl2Text, StatsManager.Instance.fusionReactor.LifeTimelvl);

		//Tokamak
		UpdateUpgradePriceText(tokamakPrice1Text, StatsManager.Instance.tokamak.upgradeProductionPrice);
		UpdateUpgradeLvlText(tokamaklvl1Text, StatsManager.Instance.tokamak.productionlvl);

		UpdateUpgradePriceText(tokamakPrice2Text, StatsManager.Instance.tokamak.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(tokamaklvl2Text, StatsManager.Instance.tokamak.LifeTimelvl);

		//Stellarator
		UpdateUpgradePriceText(stellaratorPrice1Text, StatsManager.Instance.stellarator.upgradeProductionPrice);
		UpdateUpgradeLvlText(stellaratorlvl1Text, StatsManager.Instance.stellarator.productionlvl);

		UpdateUpgradePriceText(stellaratorPrice2Text, StatsManager.Instance.stellarator.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(stellaratorlvl2Text, StatsManager.Instance.stellarator.LifeTimelvl);

		//UfoReactor
		UpdateUpgradePriceText(ufoReactorPrice1Text, StatsManager.Instance.ufoReactor.upgradeProductionPrice);
		UpdateUpgradeLvlText(ufoReactorlvl1Text, StatsManager.Instance.ufoReactor.productionlvl);

		UpdateUpgradePriceText(ufoReactorPrice2Text, StatsManager.Instance.ufoReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(ufoReactorlvl2Text, StatsManager.Instance.ufoReactor.LifeTimelvl);

		//ArcReactor
		UpdateUpgradePriceText(arcReactorPrice1Text, StatsManager.Instance.arcReactor.upgradeProductionPrice);
		UpdateUpgradeLvlText(arcReactorlvl1Text, StatsManager.Instance.arcReactor.productionlvl);

		UpdateUpgradePriceText(arcReactorPrice2Text, StatsManager.Instance.arcReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(arcReactorlvl2Text, StatsManager.Instance.arcReactor.LifeTimelvl);

		//Generator
		UpdateUpgradePriceText(generatorPrice1Text, StatsManager.Instance.smallGenerator.upgradeProductionPrice);
		// Generators show smallGenerator's price and levels only, since GeneratorEfectiveness and
		// GeneratorMaxHeat raise all five sizes in step.
		UpdateUpgradeLvlText(generatorlvl1Text, StatsManager.Instance.smallGenerator.productionlvl);

		UpdateUpgradePriceText(generatorPrice2Text, StatsManager.Instance.smallGenerator.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(generatorlvl2Text, StatsManager.Instance.smallGenerator.LifeTimelvl);

		//Office
		UpdateUpgradePriceText(officePriceText, StatsManager.Instance.office1.upgradeProductionPrice);
		// office1's level stands for all eight offices, which OfficeProduction upgrades together.
		UpdateUpgradeLvlText(officelvlText, StatsManager.Instance.office1.productionlvl);

		//Research Center
		UpdateUpgradePriceText(resPriceText, StatsManager.Instance.smallResearchCenter.upgradeProductionPrice);
		// As in ResearchCenterProduction, the small research center's values are shown for all
		// three sizes.
		UpdateUpgradeLvlText(reslvlText, StatsManager.Instance.smallResearchCenter.productionlvl);

		//Battery
		UpdateUpgradePriceText(batteryPriceText, StatsManager.Instance.battery.upgradeProductionPrice);
		// Battery has only the production pair, matching BatteryProduction.
		UpdateUpgradeLvlText(batterylvlText, StatsManager.Instance.battery.productionlvl);

		//CosmicRadiationReactor
		UpdateUpgradePriceText(cosmicRadiationPrice1Text, StatsManager.Instance.cosmicRadiationReactor.upgradeProductionPrice);
		// The reactors below are refreshed after the single-label kinds; the order of these blocks
		// has no effect on the result.
		UpdateUpgradeLvlText(cosmicRadiationlvl1Text, StatsManager.Instance.cosmicRadiationReactor.productionlvl);

		UpdateUpgradePriceText(cosmicRadiationPrice2Text, StatsManager.Instance.cosmicRadiationReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(cosmicRadiationlvl2Text, StatsManager.Instance.cosmicRadiationReactor.LifeTimelvl);

		//GeoThermalReactor
		UpdateUpgradePriceText(geothermalReactorPrice1Text, StatsManager.Instance.geoThermalReactor.upgradeProductionPrice);
		// The geothermal labels read geoThermalReactor, the same field the geothermal purchase
		// methods use.
		UpdateUpgradeLvlText(geothermalReactorlvl1Text, StatsManager.Instance.geoThermalReactor.productionlvl);

		UpdateUpgradePriceText(geothermalReactorPrice2Text, StatsManager.Instance.geoThermalReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(geothermalReactorlvl2Text, StatsManager.Instance.geoThermalReactor.LifeTimelvl);

		//TeslaReactor
		UpdateUpgradePriceText(teslaReactorPrice1Text, StatsManager.Instance.teslaReactor.upgradeProductionPrice);
		// Tesla pair: production price and level, then life-time price and level.
		UpdateUpgradeLvlText(teslaReactorlvl1Text, StatsManager.Instance.teslaReactor.productionlvl);

		UpdateUpgradePriceText(teslaReactorPrice2Text, StatsManager.Instance.teslaReactor.upgradeLifeTimePrice);
		UpdateUpgradeLvlText(teslaReactorlvl2Text, StatsManager.Instance.teslaReactor.LifeTimelvl);

		//DarkEnergyReactor
		UpdateUpgradePriceText(darkEnergyReactorPrice1Text, StatsManager.Instance.darkEnergyReactor.upgradeProductionPrice);
		UpdateUpgradeLvlText(darkEnergylvl1Text, StatsManager.Instance.darkEnergyReactor.productionlvl);

		UpdateUpgradePriceText(darkEnergyReactorPrice2Text, StatsManager.Instance.darkEnergyReactor.upgradeLifeTimePrice);
		// The last label written; dark energy uses the darkEnergylvl2Text field set by
		// DarkEnergyReactorLifeTime.
		UpdateUpgradeLvlText(darkEnergylvl2Text, StatsManager.Instance.darkEnergyReactor.LifeTimelvl);
	}
}
