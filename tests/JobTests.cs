/*
 * Plays each feature of the game through the host's command lines (click, tap, drag, swipe, pinch,
 * key, wait, pause, quit). It then checks the HUD, visible texts, player prefs, sounds and what
 * the store, ads and sign-in service reported. Most tests call Begin to get past the first
 * tutorial step, and many use the AddMoney cheat and Research to unlock techs before building.
 * Buildings are chosen by their number in the build panel, and cells by Tap's grid, where cell (x,
 * y) is the screen point (32x − 16, 32y − 16). GameTest gives each test fresh statics and folders.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using LocalNotifications;
using UnityEngine;
using Xunit;
using GameGUI = Reactor.GUI;

namespace ReactorTests
{
    // One test a job of PROJECT.md, each played from the start as the host runs the game.
    public class JobTests : GameTest
    {
        void Begin()
        {
            // Leaves the game in play mode past the first tutorial step, the state most tests
            // start from.
            Start();
            Do("wait 1", "click TutorialOK");
        }

        [Fact]
        public void Job01_Start_ShowsEmptyHudDeviceLanguageAndFirstTutorialStep()
        {
            // An Arabic device gives language code ar. It is saved as default_language, and the
            // first tutorial text appears in that language.
            Start(SystemLanguage.Arabic);
            Do("wait 2");
            // A new game holds no power, 1 money, 200 capacity and no research.
            Assert.StartsWith("power 0.00/200.00, money 1.00, research 0.00", Seen("HUD"));
            Assert.Equal("ar", StatsManager.languageCode);
            Assert.Equal("ar", PlayerPrefs.GetString("default_language"));
            Assert.Equal(StatsManager.languageManager.GetTextValue("TUTORIAL_0"), Text("TutorialText"));
        }

        [Fact]
        public void Job02_Build_PaysPriceTimesFramesOrSaysNotEnoughMoney()
        {
            Begin();
            Stats.money = 10;
            Do("click BuildMode");
            Assert.Contains("BuildPanel", Seen("open"));
            // The office description is shown in the build panel before any building is chosen.
            Assert.Equal("SELLS 2.50k POWER/S", Text("office3Desc"));
            // Tap maps −1 to −48 and 2 to 48, so the drag runs from cell (−1, −1) to (2, −1). That
            // is four frames at 1 each, 4 in all, and tapping cell (1, −1) removes one and leaves
            // 3.
            Do("click ChooseBuilding0", "drag -48 -48 48 -48");
            Assert.Equal("BUILD COST: 4.00", Text("BuildCost"));
            Do(Tap(1, -1));
            Assert.Equal("BUILD COST: 3.00", Text("BuildCost"));
            Do("click PlaceBuilding");
            // 10 − 3 = 7, and turbines stand on the three cells whose frames remained.
            Assert.Equal(7, Stats.money);
            Assert.Equal("WindTurbine -1,-1, WindTurbine 0,-1, WindTurbine 2,-1", Buildings());

            // ResetMoneyAndRes zeroes the money before placing, so even the single frame can't be
            // paid.
            Do("wait 1", "click BuildMode", "click ChooseBuilding0", Tap(0, 0), "click ResetMoneyAndRes", "click PlaceBuilding");
            Assert.Equal("NOT ENOUGH MONEY!", Text("Message"));
            // Cancelling keeps the three turbines and returns to play mode.
            Do("click CancelBuild");
            Assert.Equal(3, GameData.data.buildingsScripts.Count);
            Assert.Equal("play", Seen("mode"));
            // With no money, choosing a building sounds wrong and build mode stays off.
            Assert.Contains("Sound: wrongClip", Do("wait 1", "click BuildMode", "click ChooseBuilding0"));
            Assert.False(GameGUI.Instance.buildMode);
        }

        [Fact]
        public void Job03_WindTurbine_RunsItsLifetimeThenRenewsByTapOrByManager()
        {
            Begin();
            Stats.money = 10;
            Build(0, (0, 0));
            var turbine = (WindTurbine)GameData.data.buildingsScripts[0];
            // Six seconds spend a turbine's lifetime and yield 7.5 power. One money was paid to
            // build it, leaving 9.
            Do("wait 6");
            Assert.Equal(0, turbine.lifetime);
            Assert.Equal(7.5, Stats.power);
            // Tapping a spent turbine renews it for 1 money (9 to 8) with a lifetime of 5.
            Do(Tap(0, 0));
            Assert.Equal(5, turbine.lifetime);
            Assert.Equal(8, Stats.money);
            // With the money reset, the next renewal tap fails and shows the money message.
            Do("wait 6", "click ResetMoneyAndRes", Tap(0, 0));
            Assert.Equal(0, turbine.lifetime);
            Assert.Equal("NOT ENOUGH MONEY!", Text("Message"));
            Do("click AddMoney");
            // Tech 3 sets autoReplacing, as Job10 checks, so after two seconds the turbine is
            // renewed without a tap.
            Research(3);
            Do("wait 2");
            Assert.True(turbine.lifetime > 0);
        }

        [Fact]
        public void Job04_PowerToMoney_OfficesSellStoredPowerUpToCapacity()
        {
            Begin();
            Do("click AddMoney");
            Research(2, 4);
            Stats.money = 1000;
            // i % 6 − 2 gives columns −2 to 3 and i / 6 − 2 gives rows −2 to 2, a block of 30
            // turbines costing 30 of the 1000.
            Build(0, Enumerable.Range(0, 30).Select(i => (i % 6 - 2, i / 6 - 2)).ToArray());
            Do("wait 6");
            // Power stops at the 200 capacity, shown in red.
            Assert.StartsWith("power 200.00/200.00 (red)", Seen("HUD"));
            Do("click SellPower");
            // Selling the stored 200 power pays 6 a unit here, so 970 + 1200 = 2170.
            Assert.Equal(970 + 6 * 200, Stats.money);
            Build(1, (0, 3));
            Build(8, (1, 3));
            // The battery adds 100 to capacity, and the sale left power at 0.
            Assert.StartsWith("power 0.00/300.00,", Seen("HUD"));
            Do(Tap(0, 0), "wait 6");
            // Starts from the 2170 after the sale, less 101 spent on the office, the battery and
            // the renewal tap. It then adds 7.5, the power one renewed turbine makes in a
            // lifetime, sold by the office.
            Assert.Equal(2170 - 100 - 1 + 7.5, Stats.money, 6);
        }

        [Fact]
        public void Job05_Heat_PlantHeatsGeneratorWhichMakesPowerAndSpentPlantRenews()
        {
            Begin();
            Do("click AddMoney");
            Research(1, 2, 3, 4, 5);
            Build(13, (1, 1));
            // Building 13 is the small generator and 21 the solar panel, placed beside it at (0,
            // 1). The panel is the second building kept.
            Build(21, (0, 1));
            Stats.money = 1000;
            var solar = (SolarPanel)GameData.data.buildingsScripts[1];
            Do("wait 3");
            // The heated generator turns the panel's heat into 30 power a second.
            Assert.Contains("(+30.00/s power", Seen("HUD"));
            Do("wait 30");
            Assert.Equal(0, solar.lifetime);
            // Tapping the spent panel renews it for 200 money with a 30-second lifetime.
            Do(Tap(0, 1));
            Assert.Equal(800, Stats.money);
            Assert.Equal(30, solar.lifetime);
            Do("click AddMoney");
            // After tech 6 the spent panel renews without a tap, so 32 seconds later it is working
            // again and both buildings still stand.
            Research(6);
            Do("wait 32");
            Assert.True(solar.lifetime > 0);
            Assert.Equal("Generator1 1,1, SolarPanel 0,1", Buildings());
        }

        [Fact]
        public void Job06_ResearchCentres_AddResearchPointsEachSecond()
        {
            Begin();
            Stats.money = 1100;
            // Tech 1 costs 100 money, as Job10 shows, and makes research centre 6 available.
            Research(1);
            Build(6, (0, 0));
            double points = Stats.researchPoints;
            Do("wait 3");
            // Three seconds add 18 points, 6 a second, and the HUD shows the new total with
            // rounding.
            Assert.Equal(points + 18, Stats.researchPoints);
            Assert.Equal(GameGUI.Instance.IntegerSystem(points + 18, true), Text("ResearchText"));
        }

        [Fact]
        public void Job07_Batteries_RaiseCapacity()
        {
            Begin();
            Do("click AddMoney");
            Research(4);
            // Each battery adds 100 to the base 200, so two give 400 (Job04 shows 300 with one).
            Build(8, (0, 0), (1, 0));
            Assert.Equal(400, Stats.pwrCapacitance);
            Assert.StartsWith("power 0.00/400.00", Seen("HUD"));
        }

        [Fact]
        public void Job08_DeleteMode_RemovesMarkedBuildingsOrCancels()
        {
            Begin();
            Stats.money = 10;
            // Four turbines on (−1, −1) to (2, −1), as in Job02.
            Do("click BuildMode", "click ChooseBuilding0", "drag -48 -48 48 -48", "click PlaceBuilding", "wait 1");
            // Tapping (0, −1) twice marks and then unmarks it, so only (−1, −1) is deleted.
            Do("click DeleteMode", Tap(-1, -1), Tap(0, -1), Tap(0, -1));
            Assert.Equal("delete, a panel is open", Seen("mode"));
            Do("click DeleteBuildings", "wait 1");
            Assert.Equal("WindTurbine 0,-1, WindTurbine 1,-1, WindTurbine 2,-1", Buildings());
            // Cancelling keeps the marked turbine at (2, −1).
            Do("click DeleteMode", Tap(2, -1), "click CancelDelete", "wait 1");
            Assert.Equal(3, GameData.data.buildingsScripts.Count);
            Assert.Equal("play", Seen("mode"));
        }

        // every level and stat of every building kind, as one text
        static string Levels()
        {
            // Gathers each StatsManager field whose type is a BuildingType and lists every field
            // of those objects except the ones whose names contain "rice". Prices are left out, so
            // only levels and stats are compared.
            return string.Join(" ", typeof(StatsManager).GetFields().Where(f => typeof(StatsManager.BuildingType).IsAssignableFrom(f.FieldType))
                .Select(f => f.GetValue(Stats)).SelectMany(b => b.GetType().GetFields().Where(f => !f.Name.Contains("rice")).Select(f => f.GetValue(b))));
        }

        [Fact]
        public void Job09_Upgrades_EachRaisesLevelAndStatForItsPriceOrSoundsWrong()
        {
            Start();
            // opened before its texts are set up, the panel is filled once they are
            Do("click UpgradePanel", "wait 1");
            Assert.Equal("250.00", Text("turbinePrice1Text"));
            Stats.money = 100;
            // The first lifetime upgrade takes 15 of the 100 and raises the turbine lifetime from
            // Job03's 5 to 10.
            Do("click WindTurbineLifeTime");
            Assert.Equal(85, Stats.money);
            Assert.Equal(10, Stats.windTurbine.lifeTime);
            Assert.Equal("LVL 1", Text("turbinelvl2Text"));
            // Production and lifetime for each of the fifteen plant kinds, then the two generator
            // upgrades and the office, research centre and battery ones.
            foreach (string upgrade in new[] { "WindTurbineProduction", "WindTurbineLifeTime", "SolarPanelProduction", "SolarPanelLifeTime", "CoalBurnerProduction",
                "CoalBurnerLifeTime", "GasBurnerProduction", "GasBurnerLifeTime", "NuclearReactorProduction", "NuclearReactorLifeTime", "ThermoNuclearReactorProduction",
                "ThermoNuclearReactorLifeTime", "FusionReactorProduction", "FusionReactorLifeTime", "TokamakProduction", "TokamakLifeTime",
                "StelleratorProduction", "StelleratorLifeTime", "UfoReactorProduction", "UfoReactorLifeTime", "ArcReactorProduction",
                "ArcReactorLifeTime", "CosmicRadiationReactorProduction", "CosmicRadiationReactorLifeTime", "GeothermalReactorProduction",
                "GeoThermalReactorLifeTime", "TeslaReactorProduction", "TeslaReactorLifeTime", "DarkEnergyReactorProduction",
                "DarkEnergyReactorLifeTime", "GeneratorEfectiveness", "GeneratorMaxHeat", "OfficeProduction", "ResearchCenterProduction", "BatteryProduction" })
            {
                // richer and richer until the upgrade is paid: each time too poor it sounds wrong and changes nothing
                double money = Stats.money = 1;
                string before = Levels();
                // Money starts at 1 and is multiplied by 1000 after each refusal (1, 1000, 1e6 and
                // so on) until the click does not sound wrong. The 1e45 check ends the test if no
                // amount pays.
                for (; Do("click " + upgrade).Contains("Sound: wrongClip"); Stats.money = money *= 1000)
                {
                    Assert.Equal(money, Stats.money);
                    Assert.Equal(before, Levels());
                    Assert.True(money < 1e45, upgrade);
                }
                // Money fell and some level or stat changed, so the purchase took effect.
                Assert.True(Stats.money < money, upgrade);
                Assert.NotEqual(before, Levels());
            }
        }

        [Fact]
        public void Job10_Research_UnlocksTechsForMoneyThenResearchPoints()
        {
            Begin();
            Do("click ResearchPanel");
            // The research points offer is priced 100 before the first tech and 500 after it.
            Assert.Equal("BUY 100.00!", Text("ResearchPointsOffer"));
            Stats.money = 150;
            // Tech 1 costs 100 money: 150 − 100 = 50.
            Do("click UnlockTech1");
            Assert.Equal(50, Stats.money);
            Assert.Contains("cannot be clicked", Do("click UnlockTech1"));
            Assert.Equal("BUY 500.00!", Text("ResearchPointsOffer"));
            Do("click CloseResearchPanel", "click BuildMode");
            // Tech 1 adds build button 6. The trailing comma keeps ChooseBuilding1 from matching
            // ChooseBuilding10 and the like.
            Assert.Contains("ChooseBuilding6", Seen("buttons"));
            Assert.DoesNotContain("ChooseBuilding1,", Seen("buttons"));
            // The second BuildMode click closes the panel before the cheat.
            Do("click BuildMode", "click AddMoney");
            Research(2, 3);
            Assert.Contains("OctopusOffer", Seen("buttons"));
            Assert.True(Stats.autoReplacing);
            Assert.Null(Text("AllResearchDone"));
            // Range(4, 38) covers techs 4 to 41, the rest of the techs, after which the panel says
            // all research is done and the offer is gone.
            Research(Enumerable.Range(4, 38).ToArray());
            Do("click ResearchPanel");
            Assert.Equal("ALL RESEARCH DONE", Text("AllResearchDone"));
            Assert.Null(Text("ResearchPointsOffer"));
            Assert.Contains("achievement_research_all", PlayGamesPlatform.Instance.unlockedAchievements);
        }

        [Fact]
        public void Job11_StatsPanel_CountsBuildingsAndSwitchesAutoReplaceAfterTech3()
        {
            Begin();
            Do("click AddMoney");
            Build(0, (0, 0), (1, 0));
            Do("click UpgradePanel", "click WindTurbineLifeTime", "click CloseUpgradePanel", "click StatsPanel");
            // Two turbines and one lifetime upgrade: the panel counts 2 turbines, lifetime level
            // 1, 2 buildings in all and the base capacity of 200.
            Assert.Equal("YOU HAVE: 2", Text("wTAmoTxt"));
            Assert.Equal("LIFETIME LEVEL: 1.00", Text("wTLifeTimeLvlTxt"));
            Assert.Equal("YOU HAVE: 2", Text("allBuildsTxt"));
            Assert.Equal("TOTAL CAPACITY: 200.00", Text("allCapTxt"));
            // The auto-replace switch can't be clicked until tech 3.
            Assert.Contains("cannot be clicked", Do("click AutoReplaceSwitcher"));
            Do("click CloseStatsPanel");
            Research(3);
            // Each click flips autoReplacing and the checkmark. Tech 3 turned it on, so the first
            // click turns it off.
            Do("click StatsPanel", "click AutoReplaceSwitcher", "wait 1");
            Assert.False(Stats.autoReplacing);
            Assert.False(StatsPanel.Instance.checkmark.activeSelf);
            Do("click AutoReplaceSwitcher", "wait 1");
            Assert.True(Stats.autoReplacing);
            Assert.True(StatsPanel.Instance.checkmark.activeSelf);
        }

        [Fact]
        public void Job12_InfoWindow_ShowsWorkingPlantAndGenerator()
        {
            Begin();
            Do("click AddMoney");
            Research(1, 2, 3, 4, 5);
            Build(13, (1, 1));
            Build(21, (0, 1));
            // After two seconds the panel at (0, 1) is working beside the generator at (1, 1). Its
            // window shows 10 produced and one connected generator.
            Do("wait 2", Tap(0, 1));
            Assert.Equal("Solar panel", Text("ppTitleTxt"));
            Assert.Equal("10.00", Text("ppProducesTxt"));
            Assert.Equal("1", Text("ppConGenTxt"));
            Do("click InfoWindowClose");
            Assert.Null(Text("ppTitleTxt"));
            // The generator's window shows efficiency 10 and one connected plant.
            Do(Tap(1, 1));
            Assert.Equal("Small generator", Text("genTitleTxt"));
            Assert.Equal("10.00", Text("genEffTxt"));
            Assert.Equal("1", Text("genConPPTxt"));
            // a second generator deleted again no longer counts for the plant
            Do("click InfoWindowClose");
            Build(13, (-1, 1));
            // A generator at (−1, 1), also beside the panel, is built and deleted, and the panel
            // still counts one generator.
            Do("click DeleteMode", Tap(-1, 1), "click DeleteBuildings", "wait 2", Tap(0, 1));
            Assert.Equal("1", Text("ppConGenTxt"));
            Assert.Equal("10.00", Text("ppGenEffTxt"));
        }

        [Fact]
        public void Job13_SaveAndLoad_AutosavesSavesOnPauseAndQuitAndRestores()
        {
            Begin();
            Do("click AddMoney");
            Research(1);
            Build(0, (0, 0));
            Build(6, (1, 1));
            // A research, a lifetime upgrade and muted sound are state that must survive the
            // restart.
            Do("click UpgradePanel", "click WindTurbineLifeTime", "click CloseUpgradePanel", "click MuteSound");
            string prefs = Path.Combine(Data, "playerprefs.txt");
            // The 30-second autosave writes Money to playerprefs.txt.
            Assert.Contains("AUTOSAVE", Do("wait 30"));
            Assert.Contains("\tMoney\t", File.ReadAllText(prefs));
            Stats.money = 4321;
            Do("pause 1");
            // A one-second pause saves at once, and the file keeps money as a tab-separated string
            // pref.
            Assert.Contains("string\tMoney\t4321\n", File.ReadAllText(prefs));
            Stats.money = 1234;
            // Restart quits, which saves the 1234, then resets statics and starts again on the
            // same data folder.
            Restart();
            Do("wait 1");
            // The extra second of play may add a little income, hence the range.
            Assert.InRange(Stats.money, 1234, 1240);
            Assert.Equal("WindTurbine 0,0, ResearchCenterSmall 1,1", Buildings());
            Assert.Equal(1, ResearchGUI.Instance.unlockedTech[1]);
            Assert.Equal(1, Stats.windTurbine.LifeTimelvl);
            Assert.True(Stats.soundMuted);
        }

        // offices selling the power of wind turbines kept by their manager, then the phone is away
        void EarnAndLeave(double awaySeconds)
        {
            Begin();
            Do("click AddMoney");
            Research(2, 3);
            // An office at (0, 1) and turbines at (0, 0) and (1, 0). Tech 3 keeps the turbines
            // renewing while the office sells their power.
            Build(1, (0, 1));
            Build(0, (0, 0), (1, 0));
            // Money and research are zeroed, so what follows the restart is mostly offline pay.
            Do("wait 6", "click ResetMoneyAndRes", "wait 2");
            Restart(awaySeconds);
            Do("wait 1");
        }

        [Fact]
        public void Job14_OfflineIncome_PaysTimeAwayInChronoPanelAlsoAfterLongPause()
        {
            EarnAndLeave(7200);
            // MoneyGain is the per-second gain that the quit saved, as a string pref.
            double gain = double.Parse(PlayerPrefs.GetString("MoneyGain"));
            Assert.True(gain > 0);
            Assert.Contains("ChronoPanel", Seen("open"));
            // 7200 seconds are written 0d 2h 0m.
            Assert.StartsWith("YOU WERE OFFLINE FOR 0d 2h 0m ", Text("ChronoTime"));
            // Offline money is the saved gain × seconds away × 0.19, the new_income rate of
            // IncomeRulesTests.
            Assert.Equal(gain * Stats.secondsDifference * 0.19, Stats.lastAddedOfflineMoney, 6);
            Assert.True(Stats.money >= Stats.lastAddedOfflineMoney);
            Assert.Equal(GameGUI.Instance.IntegerSystem(Stats.lastAddedOfflineMoney, true), Text("ChronoMoney"));
            string special = Text("ChronoSpecial");
            // ChronoSpecial is "... " followed by one non-empty line of the ChronoTexts resource.
            Assert.Contains(Resources.Load<TextAsset>("ChronoTexts").text.Split('\n'), l => l.Length > 0 && special == "... " + l);
            Assert.Null(Text("MoreProductionTimer"));
            Do("click AddChronoData");
            Assert.DoesNotContain("ChronoPanel", Seen("open"));
            // A 7200-second pause during play pays offline income again, so the panel comes back
            // with the same time.
            Do("wait 60", "pause 7200");
            Assert.Contains("ChronoPanel", Seen("open"));
            Assert.StartsWith("YOU WERE OFFLINE FOR 0d 2h 0m ", Text("ChronoTime"));
        }

        [Fact]
        public void Job15_DoubleOfflineIncome_ThroughRewardedAd()
        {
            EarnAndLeave(3600);
            double money = Stats.money;
            double offline = Stats.lastAddedOfflineMoney;
            Assert.True(offline > 0);
            // The ad adds the offline money once more, so money rises by about offline, and the
            // panel then shows twice that amount.
            Assert.Contains("Ads: rewarded video shown", Do("click DoubleOfflineIncome"));
            Assert.InRange(Stats.money - money - offline, -5, 5);
            Assert.Equal(GameGUI.Instance.IntegerSystem(offline * 2, true), Text("ChronoMoney"));
            // The double can be taken only once.
            Assert.Contains("cannot be clicked", Do("click DoubleOfflineIncome"));
        }

        [Fact]
        public void Job16_Gift_CountsDownNotifiesPaysAndRestarts()
        {
            Begin();
            // The counter shows a time from 01:00 to 02:59, and after 125 seconds it gives way to
            // the gift icon.
            Assert.Matches(@"^0[12]:\d\d$", Text("GiftCounter"));
            Do("wait 125");
            Assert.Null(Text("GiftCounter"));
            ClickIcon("Gift");
            Assert.Contains("GiftPanel", Seen("open"));
            Assert.Equal("play, a panel is open", Seen("mode"));
            Do("click Gift", "wait 1");
            // A small earner gets 150 to 300 on top of the starting 1, and Prize shows it with a
            // plus.
            Assert.InRange(Stats.money, 151, 301);
            Assert.Equal("+" + GameGUI.Instance.IntegerSystem(Stats.money - 1, true), Text("Prize"));
            Do("click GiftClose", "wait 1");
            Assert.DoesNotContain("GiftPanel", Seen("open"));
            Assert.Equal("play", Seen("mode"));
            // Closing restarts the countdown and removes the gift icon.
            Assert.Matches(@"^0[12]:\d\d$", Text("GiftCounter"));
            Assert.DoesNotContain("Gift", Seen("notification icons"));
        }

        [Fact]
        public void Job17_Octopus_LevelsUpForMoneyThenCoolsDownAndOffersAd()
        {
            Begin();
            // The octopus offer stays locked until tech 2.
            Assert.Contains("cannot be clicked", Do("click OctopusOffer"));
            Do("click AddMoney");
            Research(2);
            Build(1, (0, 0));
            Stats.money = 999;
            // Level 1 costs 1000, so 999 buys nothing.
            Do("click OctopusOffer", "click OctopusYes");
            Assert.Equal(0, Stats.octopusLvl);
            Assert.Equal(999, Stats.money);
            Assert.Equal("1.00k$", Text("upgradePriceTxt"));
            Stats.money = 1500;
            Do("click OctopusYes", "wait 1");
            // 1500 − 1000 = 500. Level 1 adds 5% to power conversion, and the next level costs
            // 4.00k.
            Assert.Equal(500, Stats.money);
            Assert.Equal("CURRENT LEVEL: 1", Text("currentLVL"));
            Assert.Equal("BONUS: +5%", Text("currentBonus"));
            Assert.Equal("4.00k$", Text("upgradePriceTxt"));
            Assert.Equal(5 * 1.05 * 2, Stats.powerConvertion, 6);
            // 500 can't pay 4.00k, and the ad stays locked until 900 seconds have passed.
            Assert.Contains("cannot be clicked", Do("click OctopusYes"));
            Assert.Contains("cannot be clicked", Do("click OctopusAd"));
            Do("wait 900");
            // After the wait the ad raises the level to 2 without pay, and the office bonus
            // reaches 10.
            Assert.Contains("Ads: rewarded video shown", Do("click OctopusAd"));
            Assert.Equal("CURRENT LEVEL: 2", Text("currentLVL"));
            Assert.Equal(10, Stats.octopusOfficeBonus);
        }

        [Fact]
        public void Job18_Obstacles_FourHourlyUsesTurnTreeIntoGrassAndProgressIsSaved()
        {
            Begin();
            // Tap(4, 2) is the point (112, 48), where the tree stands. Its use button is locked at
            // first.
            Do(Tap(4, 2));
            Assert.Contains("cannot be clicked", Do("click UseButton"));
            // After an hour one use is allowed, counted 1/4, and the button locks again.
            Do("click ObstaclesWindowClose", "wait 3600", Tap(4, 2), "click UseButton");
            Assert.Equal("1/4", Text("usageTxt"));
            Assert.Contains("cannot be clicked", Do("click UseButton"));
            Do("click ObstaclesWindowClose", Tap(-3, 2), "click UseButton");
            Assert.Equal("1/4", Text("usageTxt"));
            // The use count survives a restart.
            Restart();
            Do("wait 1", Tap(4, 2));
            Assert.Equal("1/4", Text("usageTxt"));
            for (int use = 2; use <= 4; use++)
            {
                // Zeroing axeTimer skips the hourly wait between the last three uses.
                RemoveObstaclesWindow.Instance.axeTimer = 0;
                Do("click ObstaclesWindowClose", Tap(4, 2), "click UseButton", "wait 1");
            }
            // After the fourth use no TreesTile stands at (112, 48, 0), and a turbine can be built
            // on that cell.
            Assert.DoesNotContain(Engine.SceneObjects(), g => g.GetComponent<TreesTile>() != null && g.transform.position == new Vector3(112, 48, 0));
            Stats.money = 10;
            Build(0, (4, 2));
            Assert.Equal("WindTurbine 4,2", Buildings());
        }

        [Fact]
        public void Job19_Islands_UnlockForMoneyNotByUnpaidPurchase()
        {
            Begin();
            Do("click UnlockArea0");
            // Island 0 costs 1.00M. A new game can't pay it, and the store leaves the purchase
            // unpaid, so unlockedAreas[0] stays 0.
            Assert.Equal("1.00M", Text("UnlockPrice"));
            Do("click UnlockAreaByMoney");
            Assert.Equal("NOT ENOUGH MONEY!", Text("Message"));
            Assert.Contains("Store: purchase of MapPurchase not paid", Do("click UnlockAreaByIAP"));
            Assert.Equal(0, MapUnlockSystem.Instance.unlockedAreas[0]);
            // The cheat's money buys the island, which brings its achievement and locks its
            // button.
            Do("click AddMoney", "click UnlockAreaByMoney");
            Assert.Equal(1, MapUnlockSystem.Instance.unlockedAreas[0]);
            Assert.Contains("achievement_unlock_second_island", PlayGamesPlatform.Instance.unlockedAchievements);
            Assert.Contains("cannot be clicked", Do("click UnlockArea0"));
            // Cell (7, 1) lies on that island, and BuildRulesTests refuses it while the island is
            // locked.
            Build(0, (7, 1));
            Assert.Equal("WindTurbine 7,1", Buildings());
            Do("click UnlockSpecialArea");
            // The special area, index 8, stays locked after its unpaid purchase.
            Assert.Contains("Store: purchase of SpecialMapPurchase not paid", Do("click UnlockSpecialAreaIAP"));
            Assert.Equal(0, MapUnlockSystem.Instance.unlockedAreas[8]);
        }

        [Fact]
        public void Job20_IAPProposition_OffersStorePriceOkLeadsOnNoCountsRejection()
        {
            // Every product the proposition might offer gets a price, so whichever one is chosen
            // shows 1.99 $.
            foreach (string product in new[] { "SpecialMapPurchase", "RemoveBanner", "resPointsPurchase", "MapPurchase" }.Concat(Enumerable.Range(1, 7).Select(i => "MapPurchase" + i)))
                Billing.Store.SetPrice(product, "1.99 $");
            Begin();
            // Ten minutes of play bring the IAP icon.
            Do("wait 600");
            ClickIcon("IAP");
            Assert.Contains("IAPPropositionPanel", Seen("open"));
            Assert.Equal("(1.99 $)", Text("prizeText"));
            Assert.NotNull(Text("offerText"));
            // Saying no sets refected_number to 1. After another 900 seconds the icon returns, and
            // OK opens one of the offer panels without counting a rejection.
            Do("click IAPPropositionNO");
            Assert.Equal(1, PlayerPrefs.GetInt("refected_number"));
            Do("wait 900");
            ClickIcon("IAP");
            Do("click IAPPropositionOK");
            Assert.DoesNotContain("IAPPropositionPanel", Seen("open"));
            Assert.Matches("UnlockSpecialAreaPanel|UnlockAreaPanel|DragonOfferPanel|ResearchPanel", Seen("open"));
            Assert.Equal(1, PlayerPrefs.GetInt("refected_number"));
        }

        [Fact]
        public void Job21_Dragon_OffersBannerRemovalWhichTheStoreLeavesUnpaid()
        {
            Billing.Store.SetPrice("RemoveBanner", "2.99 $");
            Begin();
            Do("click DragonOffer");
            Assert.Contains("DragonOfferPanel", Seen("open"));
            Assert.Equal("2.99 $", Text("DragonStorePrice"));
            Assert.Contains("Store: purchase of RemoveBanner not paid", Do("click DragonIAP"));
            // The unpaid purchase leaves the banner shown.
            Assert.True(GameData.data.bannerShow);
            // Tap(-3, 7) gives the point (−112, 208). After it the bubble text is gone and the
            // dragon button remains.
            Do("wait 1", "tap -112 208");
            Assert.Null(Text("DragonBubbleText"));
            Assert.Contains("DragonOffer", Seen("buttons"));
        }

        [Fact]
        public void Job22_Prestige_ResetsWithFourTimesMultiplierKeepingPurchasedIslands()
        {
            // MapPurchase1 counts as paid before the game starts, and buying island 1 by IAP below
            // goes through.
            Billing.Store.MarkPaid("MapPurchase1");
            Begin();
            Do("click MorePanel", "click PrestigePanelShow");
            // Prestige needs every tech first.
            Assert.Equal("RESEARCH EVERY TECH FIRST", Text("PrestigeNotAvailable"));
            Assert.Contains("cannot be clicked", Do("click Prestidge"));
            Do("click PrestigePanelHide", "click CloseMorePanel", "click AddMoney");
            Research(Enumerable.Range(1, 41).ToArray());
            // Island 0 is bought with money and island 1 through the paid purchase.
            Do("click UnlockArea0", "click UnlockAreaByMoney", "click UnlockArea1", "click UnlockAreaByIAP");
            Build(0, (0, 0));
            Do("click MorePanel", "click PrestigePanelShow");
            Assert.Equal("RESET THE GAME FOR A BIGGER BONUS", Text("PrestigeAvailable"));
            // After prestige, prestidge is 1, the multiplier 4 and turbine production 2. Money is
            // back to 1, buildings and techs are gone, and only the purchased island 1 is kept.
            Do("click Prestidge", "wait 6");
            Assert.Equal(1, PlayerPrefs.GetInt("prestidge"));
            Assert.Equal(4, Stats.prestidgeMultiplier);
            Assert.Equal(2, Stats.windTurbine.powerProduction);
            Assert.Equal(1, Stats.money);
            Assert.Equal("", Buildings());
            Assert.Equal(new[] { 0, 1 }, MapUnlockSystem.Instance.unlockedAreas.Take(2));
            Assert.Equal(0, ResearchGUI.Instance.unlockedTech[1]);
        }

        [Fact]
        public void Job23_RateUs_NotifiesOpensStoreFeedsBiscuitsAndRemembers()
        {
            Begin();
            Do("wait 600");
            ClickIcon("Rate");
            Assert.Contains("RateUsPanel", Seen("open"));
            // Rating opens the app store link and closes the panel. The octopus offer then shows a
            // text starting with sprite 0 and is gone ten seconds later.
            Assert.Contains("OpenURL: " + GameGUI.appstoreLink, Do("click RateUs", "wait 2"));
            Assert.DoesNotContain("RateUsPanel", Seen("open"));
            Assert.Contains("OctopusOffer", Seen("buttons"));
            Assert.StartsWith("<sprite=0>", Text("nomNomText"));
            Do("wait 10");
            Assert.DoesNotContain("OctopusOffer", Seen("buttons"));
            // Having rated is remembered in player prefs.
            Assert.Equal(1, PlayerPrefs.GetInt("rated"));
        }

        [Fact]
        public void Job24_CloudBackup_SavesEvery30sAndOffersRestoreOnAnotherPhone()
        {
            Begin();
            // 778 less the 1-money turbine leaves 777 for the backup.
            Stats.money = 778;
            Build(0, (1, 2));
            // No cloud offer is open yet.
            Assert.Contains("cannot be clicked", Do("click CloudSaveOK"));
            Do("click MorePanel", "click SignIn", "wait 2");
            Assert.Equal("Cloud backup is active", Text("text"));
            // After sign-in, the 30-second save goes to the cloud.
            Assert.Contains("Play Games: saved game MySaveGame written", Do("click CloseMorePanel", "wait 30"));
            // The data folder Data + "2" is a second phone sharing the cloud folder, with no
            // progress of its own, so its tutorial shows again.
            Restart(data: Data + "2");
            Do("wait 1", "click TutorialOK", "click MorePanel", "click SignIn", "click CloseMorePanel", "wait 2");
            Assert.Contains("CloudSavePanel", Seen("open"));
            Assert.Contains("777", Text("containingText"));
            Do("click CloudSaveOK", "wait 2");
            // Accepting restores the 777 money, plus a little income, and the turbine at (1, 2).
            Assert.InRange(Stats.money, 777, 800);
            Assert.Equal("WindTurbine 1,2", Buildings());
        }

        [Fact]
        public void Job25_AchievementsAndLeaderboard_ReportedToSignInService()
        {
            Begin();
            Stats.money = 1000;
            // Research 1 costs 100, leaving 900 and unlocking achievement_research_1.
            Research(1);
            Assert.Contains("achievement_research_1", PlayGamesPlatform.Instance.unlockedAchievements);
            Do("wait 15");
            Assert.Contains("achievement_earn_100", PlayGamesPlatform.Instance.unlockedAchievements);
            // Quitting reports the money, 900, as the best leaderboard score.
            Do("quit");
            Assert.Equal(900, PlayGamesPlatform.Instance.bestScores["leaderboard_money"]);
        }

        [Fact]
        public void Job26_Languages_SwitchTextsFontFlagAndHinduNumerals()
        {
            Begin();
            // The language after English is Arabic, and the sound line ends with its flag and
            // font.
            Do("click MorePanel", "click NextLanguage", "wait 1");
            Assert.Equal("ar", PlayerPrefs.GetString("default_language"));
            Assert.Equal("العربية", Text("LanguageName"));
            Assert.Equal("المكانة: مكافأة X4", Text("PrestigeBonus"));
            Assert.EndsWith("(flag ar, font arabicFont)", Seen("sound"));
            Do("click UnlockSpecialArea");
            Assert.Equal("$ 9.99", Text("SpecialAreaPrice"));
            // Hindu numerals rewrite the price's digits. The switch can be clicked only while
            // Arabic is set.
            Do("click HinduNumerals");
            Assert.Equal("$ ٩.٩٩", Text("SpecialAreaPrice"));
            Assert.Equal(1, PlayerPrefs.GetInt("hindu_numerals"));
            Do("click ExitSpecialAreaPanel", "click PreviousLanguage");
            Assert.Equal("PRESTIGE: BONUS X4", Text("PrestigeBonus"));
            Assert.EndsWith("(flag en, font standardFont)", Seen("sound"));
            Assert.Contains("cannot be clicked", Do("click HinduNumerals"));
            Assert.Equal("en", PlayerPrefs.GetString("default_language"));
        }

        [Fact]
        public void Job27_Sound_MutesAndStaysMutedAfterRestart()
        {
            Begin();
            Assert.Contains("Sound: sellClip", Do("click SellPower"));
            Do("click MuteSound");
            Assert.DoesNotContain("Sound", Do("click SellPower"));
            Assert.StartsWith("off", Seen("sound"));
            // The mute is saved and restored by the restart.
            Restart();
            Do("wait 1");
            Assert.StartsWith("off", Seen("sound"));
            Assert.DoesNotContain("Sound", Do("click SellPower"));
        }

        [Fact]
        public void Job28_Camera_PansAndZoomsWithinLimits()
        {
            Begin();
            Do(Tap(0, 0), "swipe 540 960 340 760");
            Assert.Equal("(48.2, 48.2, -10.0), zoom 231.26", Seen("camera"));
            // A swipe far to the left stops the camera's x at 559.0.
            Do("swipe 540 960 -3000 960");
            Assert.StartsWith("(559.0,", Seen("camera"));
            Do("pinch -300");
            Assert.EndsWith("zoom 453.47", Seen("camera"));
            // Two pinches widen the zoom, and the second stops at 640.16, the same value ZoomOut
            // reaches.
            Do("pinch -300");
            Assert.EndsWith("zoom 640.16", Seen("camera"));
            // ZoomOut then ZoomIn returns to the 231.26 of the earlier swipe.
            Do("click ZoomOut", "click ZoomIn");
            Assert.EndsWith("zoom 231.26", Seen("camera"));
            Do("click ZoomOut");
            Assert.EndsWith("zoom 640.16", Seen("camera"));
        }

        [Fact]
        public void Job29_NotificationIcons_StackAnimateAndOpenTheirPanel()
        {
            Begin();
            Do("wait 606");
            // Icons stack 150 apart from y 1700 in order of arrival: gift, rate, IAP.
            Assert.Equal("1 Gift at y 1700, 2 Rate at y 1550, 3 IAP at y 1400", Seen("notification icons"));
            // Only icons whose child Image has a sprite are counted, and each received the notify
            // trigger.
            var icons = Engine.SceneObjects().Select(g => g.GetComponent<NotifyIcon>()).Where(i => i != null && i.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite != null).ToList();
            Assert.All(icons, i => Assert.Contains("notify", i.GetComponent<Animator>().triggers));
            ClickIcon("Rate");
            Do("wait 1");
            Assert.Contains("RateUsPanel", Seen("open"));
            // Opening Rate removes its icon, and IAP moves up to 1550.
            Assert.Equal("1 Gift at y 1700, 2 IAP at y 1550", Seen("notification icons"));
        }

        [Fact]
        public void Job30_LocalNotifications_ReminderOfGiftScheduledOnSave()
        {
            Begin();
            Do("wait 6");
            // The save after six seconds schedules one reminder, due within five seconds of the
            // gift timer's end.
            ScheduledNotification reminder = Assert.Single(NotificationCenter.Scheduled);
            Assert.Equal("Your gift is ready!", reminder.text);
            Assert.InRange((reminder.fireTime - DateTime.Now).TotalSeconds, GiftSystem.Instance.timer - 5, GiftSystem.Instance.timer + 5);
            // Pausing cancels the reminder and schedules it again, so one remains.
            Assert.Contains("Notification #1 cancelled", Do("pause 1"));
            Assert.Single(NotificationCenter.Scheduled);
        }

        [Fact]
        public void Job31_Screenshot_WritesPngAndHandsShareIntentToDevice()
        {
            Begin();
            Do("click MorePanel", "click ButtonShare", "wait 1");
            string png = Assert.Single(Directory.GetFiles(Data, "*.png"));
            // The file starts with the first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            string intent = Assert.Single(AndroidJavaObject.shareIntents);
            Assert.Contains("action=android.intent.action.SEND", intent);
            // The share intent is a SEND action carrying the file's path.
            Assert.Contains("file://" + png, intent);
        }

        [Fact]
        public void Job32_LinksAndPanels_OpenMailTwitterStoreAndCrossPromo()
        {
            Begin();
            // CrossPromoOK can't be clicked until the cross-promo panel is open.
            Assert.Contains("cannot be clicked", Do("click CrossPromoOK"));
            Do("click MorePanel", "click ContactButton");
            // The contact panel replaces MorePanel, which returns when contact is closed.
            Assert.DoesNotContain("MorePanel", Seen("open"));
            Do("click MailAZ", "click TwitterAZ", "click TwitterLORVIVIO", "click ContactCloseButton", "wait 1");
            Assert.Contains("MorePanel", Seen("open"));
            Assert.Contains("cannot be clicked", Do("click MailAZ"));
            Do("click RateLink", "click ShowCrossPromo");
            Assert.Contains("CrossPromo", Seen("open"));
            Do("click CrossPromoOK");
            // Links open in click order, and the rate link is the same app store link as in Job23.
            Assert.Equal(new[] { "mailto:contact@ralranix.com", "http://twitter.com/MirozaJalvazo", "https://twitter.com/LORVIVIOApps", GameGUI.appstoreLink,
                "https://play.google.com/store/apps/details?id=com.example.zombiecity" }, Application.openedUrls);
        }

        [Fact]
        public void Job33_BackButton_WarnsThenQuitsAndSavesOnSecondPressWithin2s()
        {
            Begin();
            // The first back press only shows the message.
            Do("wait 2", "key escape");
            Assert.Equal("PRESS BACK AGAIN TO EXIT", Text("Message"));
            // Three seconds later the warning has lapsed, so that press warns again. A press one
            // second after it quits and saves DateString.
            Do("wait 3", "key escape");
            Assert.False(Game.Over);
            Do("wait 1", "key escape");
            Assert.True(Game.Over);
            Assert.Contains("DateString", File.ReadAllText(Path.Combine(Data, "playerprefs.txt")));
        }

        [Fact]
        public void Job34_Tutorial_GuidesFromFirstBuildToFirstResearch()
        {
            Start();
            Do("wait 2");
            var seen = new System.Collections.Generic.List<string> { Text("TutorialText") };
            // see adds the tutorial text only when it differs from the last one kept, so seen
            // holds each step once.
            Action see = () =>
            {
                string text = Text("TutorialText");
                if (text != null && text != seen.Last())
                    seen.Add(text);
            };
            Do("click TutorialOK", "wait 1");
            see();
            // the starting money pays the first turbine; selling its power pays the rest
            Do("click BuildMode", "click ChooseBuilding0", Tap(0, 1), "click PlaceBuilding", "wait 1");
            see();
            Do("wait 5");
            see();
            Do("click SellPower", "wait 1");
            see();
            Do(Tap(0, 1), "wait 6");
            see();
            Do("click TutorialOK", "wait 1");
            see();
            Do("click UpgradePanel", "click WindTurbineLifeTime", "click CloseUpgradePanel");
            // With the upgraded lifetime of 10, each 11-second wait runs a full lifetime before
            // the power is sold.
            Do(Tap(0, 1), "wait 11", "click SellPower", Tap(0, 1), "wait 11", "click SellPower", "wait 1");
            see();
            Research(1);
            Do("wait 2");
            see();
            Do("click TutorialOK", "wait 1");
            // The steps seen are TUTORIAL_0 to TUTORIAL_8 in order, and no tutorial text remains
            // after the last OK.
            Assert.Equal(Enumerable.Range(0, 9).Select(i => StatsManager.languageManager.GetTextValue("TUTORIAL_" + i)), seen);
            Assert.Null(Text("TutorialText"));
        }

        [Fact]
        public void Job35_Hud_HidesButtonsOpensHelpAndMoreAndShowsMessages()
        {
            Begin();
            // Hidden buttons can't be clicked until they are shown again.
            Do("click ShowAndHideButtons");
            Assert.Contains("cannot be clicked", Do("click UpgradePanel"));
            Do("click ShowAndHideButtons", "click HelpPanel");
            Assert.Contains("HelpPanel", Seen("open"));
            Do("click CloseHelpPanel", "click MorePanel");
            Assert.Contains("MorePanel", Seen("open"));
            Assert.Equal("PRESTIGE: BONUS X4", Text("PrestigeBonus"));
            Do("click CloseMorePanel", "key escape");
            Assert.Equal("PRESS BACK AGAIN TO EXIT", Text("Message"));
            // The back message disappears within 4 seconds.
            Do("wait 4");
            Assert.Null(Text("Message"));
        }

        [Fact]
        public void Job36_ShipFpsGridLinesAndPerformanceLog()
        {
            Start();
            string log = Do("wait 1");
            // The Awake line is printed at start, before the measured wait, so the whole output is
            // searched.
            Assert.Contains("PerformanceTest: Awake at", Output.ToString());
            Assert.Contains("PerformanceTest: One frame after at", log);
            string ship = Seen("ship");
            Do("wait 3");
            // The ship moves within three seconds.
            Assert.NotEqual(ship, Seen("ship"));
            // No grid lines exist until a building is chosen in build mode.
            Assert.StartsWith("FPS :10; grid line vertices: 0", Seen("labels"));
            Stats.money = 10;
            Do("click TutorialOK", "click BuildMode", "click ChooseBuilding0");
            Assert.NotEqual("0", Seen("labels").Split(' ').Last());
        }

        [Fact]
        public void Job37_Cheats_AddMoneyAndResetMoneyAndResearch()
        {
            Begin();
            Do("click AddMoney");
            // AddMoney sets 1e37 money and 5.5e21 research, written 10.00AH and 5.50AC. The reset
            // zeroes both.
            Assert.Equal(1e37, Stats.money);
            Assert.Equal(5.5e21, Stats.researchPoints);
            Assert.Equal("10.00AH", Text("MoneyText"));
            Assert.Equal("5.50AC", Text("ResearchText"));
            Do("click ResetMoneyAndRes");
            Assert.Equal(0, Stats.money + Stats.researchPoints);
            Assert.Equal("0.00", Text("MoneyText"));
            Assert.Equal("0.00", Text("ResearchText"));
        }
    }
}
