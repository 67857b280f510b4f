/*
 * Builds the game's two scenes in code: Register gives the engine a builder for each scene index,
 * and scene 1's builder, GameScene.Build, creates the managers, camera, canvas and HUD, then the
 * panels, islands and world objects, wiring each button to a game method. Build runs in a fixed
 * order because later steps read what earlier ones made: fonts before any FontText, the explosion
 * prefab before the building prefabs, the Grass_Tile resource before the grid loads it, and every
 * panel before the Fill call that uses it as a parent. Fill only creates objects for references
 * that are still null, so anything wired by hand must be set before its Fill runs. The building
 * tables are parallel by index, each 34 entries long, one per build button.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ReactorHost.SceneKit;
using GameGUI = Reactor.GUI;

namespace ReactorHost
{
    // The game's two scenes, built in code as the Unity editor's scene files held them: scene 0 holds
    // the PreloadManager, scene 1 the game. Only objects, components and references; the game's
    // scripts do the rest.
    public static class Scenes
    {
        /// <summary>
        /// Passes the engine builders, not scenes: each lambda runs only when the engine invokes it
        /// for that index, so a fresh GameScene and fresh objects are made on each call.
        /// </summary>
        public static void Register()
        {
            // Scene 0 is only one object carrying PreloadManager; anything else that scene needs
            // comes from that script.
            Engine.RegisterScene(0, () => Obj("PreloadManager").AddComponent<PreloadManager>());
            Engine.RegisterScene(1, () => new GameScene().Build());
        }
    }

    /// <summary>
    /// Holds the references one Build pass shares between its steps, so each scene build needs its
    /// own instance; the Build* helpers are only meaningful when called from Build in its order.
    /// </summary>
    class GameScene
    {
        // the building prefabs in BuildingSystem's price order, with their scripts
        static readonly string[] buildingNames =
        {
            "WindPlant_Tile", "Office1_Tile", "Office2_Tile", "Office3_Tile", "Office4_Tile", "Office5_Tile",
            "ResearchCenter_Small_Tile", "ResearchCenter_Tile", "Battery_Tile", "CoalMine_Tile", "CoalPlant_Tile",
            "GasTank_Tile", "GasPlant_Tile", "Generator1_Tile", "Generator2_Tile", "Generator3_Tile",
            "NuclearReactor_Tile", "ThermoNuclearReactor_Tile", "FusionReactor_Tile 1", "Tokamak_Tile",
            "Stellarator_Tile", "SolarPlant_Tile", "Office6_Tile", "Office7_Tile", "Generator4_Tile",
            "UFOReactor_Tile", "ArcReactor_Tile", "ResearchCenter_TheBiggest_Tile", "CosmicRadiationReactor_Tile",
            "GeothermalReactor_Tile", "TeslaReactor_Tile", "Generator5_Tile", "Office8_Tile", "DarkEnergyReactor_Tile"
        };

        /// <summary>
        /// Parallel to buildingNames: entry i is the script added to prefab i. Indices 13, 14, 15,
        /// 24 and 31 all use Generator1 and are told apart only by generatorSizes, and index 9
        /// (CoalMine_Tile) gets the plain Building script.
        /// </summary>
        static readonly System.Type[] buildingScripts =
        {
            typeof(WindTurbine), typeof(Office1), typeof(Office2), typeof(Office3), typeof(Office4), typeof(Office5),
            typeof(ResearchCenterSmall), typeof(ResearchCenterBig), typeof(Battery), typeof(Building), typeof(CoalBurner),
            typeof(GasTank), typeof(GasBurner), typeof(Generator1), typeof(Generator1), typeof(Generator1),
            typeof(NuclearReactor), typeof(ThermoNuclear), typeof(FusionReactor), typeof(Tokamak),
            typeof(Stellerator), typeof(SolarPanel), typeof(Office6), typeof(Office7), typeof(Generator1),
            typeof(UFOReactor), typeof(ArcReactor), typeof(ResearchCenterTheBiggest), typeof(CosmicRadiationReactor),
            typeof(GeohermalReactor), typeof(TeslaReactor), typeof(Generator1), typeof(Office8), typeof(DarkEnergyReactor)
        };

        /// <summary>
        /// Keys are building indices, so a key must land on a Generator1 entry in buildingScripts;
        /// BuildingPrefab also tags exactly these five prefabs "Generator".
        /// </summary>
        static readonly Dictionary<int, string> generatorSizes = new Dictionary<int, string>
        {
            { 13, "SmallGenerator" }, { 14, "MediumGenerator" }, { 15, "BigGenerator" }, { 24, "TheBiggestGenerator" }, { 31, "UltraGenerator" }
        };

        // the research that unlocks each build button
        static readonly int[] buildUnlocks = { 0, 2, 8, 15, 18, 21, 1, 11, 4, 7, 7, 10, 10, 5, 7, 13, 13, 16, 19, 22, 24, 5, 25, 31, 24, 27, 29, 32, 33, 35, 37, 33, 39, 40 };

        // the research buttons in the panel's order: the tech each one unlocks
        static readonly int[] researchButtonTechs = { 1, 3, 2, 5, 4, 6, 7, 9, 8, 10, 12, 11, 13 };

        // the islands: first cell (x, y) of each 4x4 locked island, the ninth is the special one
        static readonly (int x, int y)[] islands = { (5, -2), (-9, -2), (-2, 6), (-2, -10), (5, 6), (-9, 6), (5, -10), (-9, -10), (12, -2) };

        /// <summary>
        /// Each name is both the button's name and an UpgradeGUI method bound by name in
        /// BuildPanels, so a name with no matching parameterless method throws when the delegate is
        /// made; the tutorial also finds "WindTurbineLifeTime" by this name.
        /// </summary>
        static readonly string[] upgrades =
        {
            "WindTurbineProduction", "WindTurbineLifeTime", "SolarPanelProduction", "SolarPanelLifeTime", "CoalBurnerProduction",
            "CoalBurnerLifeTime", "GasBurnerProduction", "GasBurnerLifeTime", "NuclearReactorProduction", "NuclearReactorLifeTime",
            "ThermoNuclearReactorProduction", "ThermoNuclearReactorLifeTime", "FusionReactorProduction", "FusionReactorLifeTime",
            "TokamakProduction", "TokamakLifeTime", "StelleratorProduction", "StelleratorLifeTime", "UfoReactorProduction",
            "UfoReactorLifeTime", "ArcReactorProduction", "ArcReactorLifeTime", "CosmicRadiationReactorProduction",
            "CosmicRadiationReactorLifeTime", "GeothermalReactorProduction", "GeoThermalReactorLifeTime", "TeslaReactorProduction",
            "TeslaReactorLifeTime", "DarkEnergyReactorProduction", "DarkEnergyReactorLifeTime", "GeneratorEfectiveness",
            "GeneratorMaxHeat", "OfficeProduction", "ResearchCenterProduction", "BatteryProduction"
        };

        /// <summary>
        /// Turns grid cell numbers into world coordinates, 32 units a cell and shifted by half a
        /// cell: Cell(4, 2) gives (112, 48) and Cell(-1, 6) gives (-48, 176).
        /// </summary>
        static Vector2 Cell(int x, int y)
        {
            return new Vector2(x * 32 - 16, y * 32 - 16);
        }

        /// <summary>
        /// The main canvas; most panels and buttons are parented here and several Fill calls create
        /// their missing objects under it.
        /// </summary>
        Transform canvas;
        Transform hud;
        /// <summary>
        /// Set in BuildBuilding and read again by the tutorial wiring in BuildWorld for its
        /// PlaceBuilding button.
        /// </summary>
        BuildingSystem system;
        /// <summary>
        /// Added in Build before BuildPanels fills its price texts and buttons, and its
        /// newOfferButton is later shared with the Octopus in BuildWorld.
        /// </summary>
        ResearchGUI research;
        /// <summary>
        /// Must exist before BuildBuilding, since each building prefab with a life bar and each
        /// generator prefab stores this prefab.
        /// </summary>
        GameObject explosion;
        /// <summary>
        /// Set by BuildFonts and given to every FontText, so BuildFonts has to run before BuildHud.
        /// </summary>
        Material standardMaterial;

        public void Build()
        {
            // managers, in the Awake order the game needs: the saved store purchases and the save
            // before StatsManager, StatsManager before GUI, GUI before ResearchGUI
            GameObject managers = Obj("Managers");
            managers.AddComponent<SavingScript>();
            managers.AddComponent<MyIAPManager>();
            // Sets entry 0 of unlockedTechs to 1; entry 0 of buildUnlocks (the wind turbine
            // button) is the only button whose unlock number is 0.
            managers.AddComponent<GameData>().unlockedTechs[0] = 1;
            managers.AddComponent<ADS_Manager>();
            managers.AddComponent<SocialPlatforms>();
            managers.AddComponent<Notifications>();
            Obj("CloudSaver").AddComponent<CloudSaver>();
            Obj("EventSystem").AddComponent<EventSystem>();

            GameObject cameraObject = Obj("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -10);
            // The camera sits at z -10 so the world objects at z 0 lie in front of it.
            cameraObject.AddComponent<Camera>().orthographicSize = 231.26f;
            cameraObject.AddComponent<AudioSource>();
            // StatsManager sits on the camera, not under Managers, and its chronoPanel and other
            // references are wired later: chronoPanel in BuildChronoPanel, the rest by Fill at the
            // end of Build.
            var stats = cameraObject.AddComponent<StatsManager>();
            // a new game keeps the scene's money: the first wind turbine's price, for the tutorial
            stats.money = 1;

            // Has no parent, so it is a root object; the action and destroy canvases made later
            // are roots too.
            canvas = UiObj("Canvas", null).transform;
            canvas.gameObject.AddComponent<Canvas>();
            // Panels are laid out against a 1080 by 1920 portrait reference; the notification
            // points in BuildWorld use this same range.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            // Kept so TouchEvents can raycast UI hits on this canvas at the end of Build.
            var raycaster = canvas.gameObject.AddComponent<GraphicRaycaster>();
            // Passes active true, unlike the other panels, so the HUD is visible from the start.
            hud = Panel("HUD", canvas, true).transform;

            GameObject guiObject = Obj("GUI");
            var gui = guiObject.AddComponent<GameGUI>();
            var statsPanel = guiObject.AddComponent<StatsPanel>();
            // ResearchGUI, RateUsPanel, MapUnlockSystem, Sound, TouchEvents, CameraMovement and
            // DrawLines all share the camera object, added after StatsManager and GUI to keep the
            // Awake order noted above.
            research = cameraObject.AddComponent<ResearchGUI>();
            var rateUs = cameraObject.AddComponent<RateUsPanel>();
            var maps = cameraObject.AddComponent<MapUnlockSystem>();
            var sound = cameraObject.AddComponent<Sound>();
            var touch = cameraObject.AddComponent<TouchEvents>();
            var movement = cameraObject.AddComponent<CameraMovement>();
            var lines = cameraObject.AddComponent<DrawLines>();

            var fonts = Obj("FontsAssets").AddComponent<FontsAssets>();
            BuildFonts(fonts);
            // Made into a prefab so its Explosion_Controller is not live in the scene; buildings
            // only hold the reference.
            explosion = Engine.MakePrefab(Obj("Explosion"));
            explosion.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("Explosion");
            explosion.AddComponent<Explosion_Controller>();
            var grass = Engine.MakePrefab(Obj("Grass_Tile"));
            grass.AddComponent<SpriteRenderer>().sprite = Art<Sprite>("Grass_Tile");
            // Registered under the name BuildIslands loads it by, so this must come before
            // BuildIslands.
            Engine.RegisterResource("Grass_Tile", grass);

            // Order matters: BuildHud sets gui.exitBuildModeButton, buildModeButton and the
            // Upgrade and Research buttons that BuildBuilding and the tutorial read, and
            // BuildPanels sets research.newOfferButton that BuildWorld reuses.
            BuildHud(gui, movement);
            BuildChronoPanel(gui, stats);
            BuildBuilding(gui);
            BuildPanels(gui, stats, statsPanel, rateUs);
            BuildIslands(maps);
            BuildWorld(gui);

            // Runs after BuildChronoPanel so the chrono panel set there is kept; Fill only touches
            // references still null.
            Fill(stats, canvas);
            // The resource name must match a TextAsset the engine can load, and TextFile is set
            // before Fill(gui, canvas) so Fill does not put an empty asset in its place.
            gui.TextFile = Resources.Load<TextAsset>("ChronoTexts");
            gui.canvasM = canvas.GetComponent<Canvas>();
            // Action and destroy canvases are separate root canvases, each with its own scaler,
            // not children of the main canvas.
            gui.actionCanvas = UiObj("ActionCanvas", null).AddComponent<Canvas>();
            gui.actionCanvas.gameObject.AddComponent<CanvasScaler>();
            gui.destroyCanvas = UiObj("DestroyCanvas", null).AddComponent<Canvas>();
            gui.destroyCanvas.gameObject.AddComponent<CanvasScaler>();
            // Every panel and button wired in the Build* helpers is already set, so this only
            // fills what is left, under the main canvas.
            Fill(gui, canvas);
            // Needs gui.statsPanel from BuildPanels; the missing StatsPanel references become
            // children of that panel.
            Fill(statsPanel, gui.statsPanel.transform);
            Fill(research, gui.researchPanel.transform);
            // Uses the octopus object made in BuildPanels as parent, so rateUs.octopus must be set
            // before this line.
            Fill(rateUs, rateUs.octopus.transform);
            Fill(maps, canvas);
            Fill(sound, cameraObject.transform);
            touch.GR = raycaster;
            // Zoom speed and the four camera offsets are scene values given as they stand; the
            // offsets are not derived from the grid here.
            touch.orthoZoomSpeed = 800f;
            touch.CameraOffsetLEFT = -400;
            touch.CameraOffsetRIGHT = 560;
            touch.CameraOffsetDOWN = -400;
            touch.CameraOffsetUP = 400;
            lines.lineMat = Art<Material>("GridLines");
            // White at alpha 64 of 255, so the grid lines are about a quarter opaque.
            lines.lineColor = new Color32(255, 255, 255, 64);
        }

        void BuildFonts(FontsAssets fonts)
        {
            // A null parent puts every filled object at the scene root; the material lists are
            // skipped by Fill, so they are filled by hand below.
            Fill(fonts, null);
            standardMaterial = Art<Material>("Standard Outline");
            // One material per language list; the standard one is kept so FontText can apply it to
            // each language-following text.
            fonts.standardMaterials.Add(standardMaterial);
            fonts.arabicMaterials.Add(Art<Material>("Arabic Outline"));
            fonts.koreanMaterials.Add(Art<Material>("Korean Outline"));
            fonts.russianMaterials.Add(Art<Material>("Russian Outline"));
            fonts.chineseMaterials.Add(Art<Material>("Chinese Outline"));
            fonts.hebrewMaterials.Add(Art<Material>("Hebrew Outline"));
            fonts.thaiMaterials.Add(Art<Material>("Thai Outline"));
        }

        // a text whose font follows the language
        TextMeshProUGUI FontText(string name, Transform parent)
        {
            // Unlike plain Text, these texts also carry ChangeFont; the power, money and research
            // values and the language name use it.
            var text = Text(name, parent);
            text.fontMaterial = standardMaterial;
            text.gameObject.AddComponent<ChangeFont>();
            return text;
        }

        void BuildHud(GameGUI gui, CameraMovement movement)
        {
            // Reuses the HUD panel object itself as gui.hudCanvas.
            gui.hudCanvas = hud.gameObject;
            gui.powerText = FontText("PowerText", hud);
            gui.moneyText = FontText("MoneyText", hud);
            gui.researchText = FontText("ResearchText", hud);
            gui.powerGainTxt = Text("PowerGain", hud);
            gui.moneyGainTxt = Text("MoneyGain", hud);
            gui.researchGainTxt = Text("ResearchGain", hud);
            gui.messageText = Text("Message", hud);
            // a production bonus that nothing in the game starts: its timer stays hidden
            gui.moreProductionTimerText = Text("MoreProductionTimer", UiObj("MoreProduction", hud, false).transform);
            // Each HUD button calls a GUI method directly; the game object is stored, not the
            // Button, because these GUI fields are GameObjects.
            gui.buildModeButton = Button("BuildMode", hud, gui.BuildMode).gameObject;
            gui.sellButton = Button("SellPower", hud, gui.SellPower).gameObject;
            gui.showButtonsButton = Button("ShowAndHideButtons", hud, gui.ShowAndHideButtons).gameObject;
            // The six panel buttons go under this one object, which ShowAndHideButtons can then
            // hide or show as a group.
            gui.buttons = UiObj("Buttons", hud);
            Transform buttons = gui.buttons.transform;
            gui.UpgradeButton = Button("UpgradePanel", buttons, gui.UpgradePanel).gameObject;
            gui.ResearchButton = Button("ResearchPanel", buttons, gui.ResearchPanel).gameObject;
            gui.DeleteButton = Button("DeleteMode", buttons, gui.DeleteMode).gameObject;
            gui.statsButton = Button("StatsPanel", buttons, gui.StatsPanel).gameObject;
            gui.helpButton = Button("HelpPanel", buttons, gui.HelpPanel).gameObject;
            gui.moreButton = Button("MorePanel", buttons, gui.MorePanel).gameObject;
            // Both exit buttons call the same method, which leaves whichever mode is on.
            gui.exitBuildModeButton = Button("ExitBuildMode", hud, gui.ExitBuildOrDeleteMode).gameObject;
            gui.exitDeleteModeButton = Button("ExitDeleteMode", hud, gui.ExitBuildOrDeleteMode).gameObject;
            gui.soundIcon = UiObj("SoundIcon", hud);
            Button("MuteSound", hud, gui.MuteSound);
            Button("AddMoney", hud, gui.AddMoney);
            Button("ResetMoneyAndRes", hud, gui.ResetMoneyAndRes);
            // Zoom buttons go to CameraMovement rather than GUI, so BuildHud needs the movement
            // component passed in.
            Button("ZoomIn", hud, movement.ZoomInCamera);
            Button("ZoomOut", hud, movement.ZoomOutCamera);
            gui.showSprite = Art<Sprite>("ShowButtons");
            gui.hideSprite = Art<Sprite>("HideButtons");
        }

        void BuildChronoPanel(GameGUI gui, StatsManager stats)
        {
            GameObject chrono = Panel("ChronoPanel", canvas);
            // The same panel object is shared by StatsManager and GUI.
            stats.chronoPanel = chrono;
            gui.chronoPanel = chrono;
            gui.chronoTimeText = Text("ChronoTime", chrono.transform);
            gui.chronoMoneyText = Text("ChronoMoney", chrono.transform);
            gui.chronoResText = Text("ChronoResearch", chrono.transform);
            gui.chronoSpecialText = Text("ChronoSpecial", chrono.transform);
            gui.DoubleIncomeButton = Button("DoubleOfflineIncome", chrono.transform, gui.DoubleOfflineIncome);
            // AdImage and LoadingText sit inside the double-income button, so they show and hide
            // with it.
            gui.AdImage = UiObj("AdImage", gui.DoubleIncomeButton.transform);
            gui.LoadingText = Text("LoadingText", gui.DoubleIncomeButton.transform);
            gui.x2 = UiObj("x2", chrono.transform);
            // Bound to StatsManager, not GUI.
            Button("AddChronoData", chrono.transform, stats.AddChronoData);
        }

        void BuildBuilding(GameGUI gui)
        {
            system = Obj("BuildingSystem").AddComponent<BuildingSystem>();
            var buildGui = Obj("BuildGUI").AddComponent<BuildGUI>();
            GameObject buildPanel = Panel("BuildPanel", canvas);
            gui.buildingsList_Panel = buildPanel;
            buildGui.buildPanel = buildPanel;
            // The close button calls BuildMode, the same method as the HUD's BuildMode button, to
            // leave the panel.
            Button("CloseBuildPanel", buildPanel.transform, gui.BuildMode);
            for (int i = 0; i < buildingNames.Length; i++)
            {
                // Copies the loop index so each lambda keeps its own building number; capturing i
                // itself would leave every button calling ChooseBuilding(34) after the loop ends.
                int number = i;
                var button = Button("ChooseBuilding" + i, buildPanel.transform, () => buildGui.ChooseBuilding(number));
                // Each build button gets a Lock child and its unlock number from buildUnlocks:
                // button 6 (ResearchCenter_Small_Tile) gets 1, the tech the tutorial's UnlockTech1
                // button unlocks.
                UiObj("Lock", button.transform);
                button.gameObject.AddComponent<ButtonBlockingScript>().unlockNumber = buildUnlocks[i];
                // Button 14 (Generator2_Tile) has unlock number 7, the same as button 10,
                // CoalPlant_Tile; the help text is linked to that button.
                if (i == 14)
                    Text("MediumGeneratorHelp", buildPanel.transform, "RESEARCH THE COAL BURNER FIRST").gameObject.AddComponent<MediumGeneratorHelp>().button = button;
            }
            // Fills BuildGUI only after all the ChooseBuilding buttons exist, with the build panel
            // as parent for anything still missing.
            Fill(buildGui, buildPanel.transform);

            system.confirmBuildPanel = Panel("ConfirmBuildPanel", canvas);
            Button("PlaceBuilding", system.confirmBuildPanel.transform, system.PlaceBuilding);
            Button("CancelBuild", system.confirmBuildPanel.transform, gui.CancelBuild);
            system.confirmDeletePanel = Panel("ConfirmDeletePanel", canvas);
            Button("DeleteBuildings", system.confirmDeletePanel.transform, system.DeleteBuildings);
            Button("CancelDelete", system.confirmDeletePanel.transform, gui.CancelDelete);
            system.buildCostText = Text("BuildCost", system.confirmBuildPanel.transform);
            // Shares the exit button made in BuildHud, so BuildHud must run first.
            system.exitBuildModeButton = gui.exitBuildModeButton;
            // One object is assigned to both the building system and the GUI.
            system.tutorialCanvas = gui.tutorialCanvas = UiObj("TutorialCanvas", canvas);
            gui.tutorialText = Text("TutorialText", gui.tutorialCanvas.transform);
            // Frames are prefabs, so the building system places copies of them, not these objects.
            system.frame_prefab = Frame("Frame");
            system.errorFrame_prefab = Frame("ErrorFrame");
            system.deleteFrame_prefab = Frame("DeleteFrame");
            // Starts inactive with an empty SpriteRenderer; the plus and minus sprites below are
            // the ones it can take.
            system.actionIcon = Obj("ActionIcon", null, false);
            system.actionIcon.AddComponent<SpriteRenderer>();
            system.plusSprite = Art<Sprite>("Plus");
            system.minusSprite = Art<Sprite>("Minus");
            system.gridGO = Obj("GridLines");
            // Adds prefabs in buildingNames order, so object_prefabs[i] matches ChooseBuilding(i)
            // and buildingType i.
            for (int i = 0; i < buildingNames.Length; i++)
                system.object_prefabs.Add(BuildingPrefab(i));
        }

        GameObject Frame(string name)
        {
            var frame = Engine.MakePrefab(Obj(name));
            frame.AddComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
            return frame;
        }

        GameObject BuildingPrefab(int type)
        {
            // Placed at the origin with no parent and turned into a prefab; only indices in
            // generatorSizes are tagged "Generator".
            GameObject prefab = Engine.MakePrefab(Tile(buildingNames[type], null, Vector2.zero, generatorSizes.ContainsKey(type) ? "Generator" : null));
            System.Type script = buildingScripts[type];
            // Any script with a public lifeBar field except WindTurbine gets a
            // UniversalPlantManager with the explosion prefab, added before the building script
            // itself.
            if (script.GetField("lifeBar") != null && script != typeof(WindTurbine))
                prefab.AddComponent<UniversalPlantManager>().explosion = explosion;
            // AddComponent with the type from the table, cast to Building; every entry in
            // buildingScripts has to derive from Building or this cast throws.
            var building = (Building)prefab.AddComponent(script);
            building.buildingType = type;
            var generator = building as Generator1;
            if (generator != null)
            {
                // Indexing by type is sound here because only the five generator indices carry
                // Generator1.
                generator.generatorSize = generatorSizes[type];
                generator.explosion = explosion;
            }
            // Fill runs after buildingType and the generator fields are set so it leaves them
            // alone; new objects go under the prefab.
            Fill(building, prefab.transform);
            if (script.GetField("activeColor") != null)
            {
                // Set works by field name through reflection, so both fields are assumed to exist
                // once activeColor does.
                Set(building, "activeColor", Color.white);
                Set(building, "inactiveColor", new Color(0.57f, 0.58f, 0.6f));
            }
            return prefab;
        }

        void BuildPanels(GameGUI gui, StatsManager stats, StatsPanel statsPanel, RateUsPanel rateUs)
        {
            // upgrades
            gui.upgradePanel = Panel("UpgradePanel", canvas);
            // UpgradeGUI sits on its own object, not on the panel.
            var upgrade = Obj("UpgradeGUI").AddComponent<UpgradeGUI>();
            Button("CloseUpgradePanel", gui.upgradePanel.transform, gui.UpgradePanel);
            foreach (string method in upgrades)
                Button(method, gui.upgradePanel.transform, (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), upgrade, method));
            Text("WindTurbineLifetimeLabel", gui.upgradePanel.transform).gameObject.AddComponent<LocalizedLifetime>().localizedKey = "STRING_PLANTS_WIND_TURBINE";
            // Filled after the upgrade buttons exist, under the upgrade panel.
            Fill(upgrade, gui.upgradePanel.transform);

            // research
            gui.researchPanel = Panel("ResearchPanel", canvas);
            Button("CloseResearchPanel", gui.researchPanel.transform, gui.ResearchPanel);
            // the price texts, declared in tech order from tech 1 on, each on its button
            var priceTexts = typeof(ResearchGUI).GetFields().Where(f => f.Name.EndsWith("PriceTxt")).ToList();
            // The 41 research buttons go under this ScrollContent list, so the tutorial has to
            // look them up through it.
            Transform list = UiObj("ResearchList", gui.researchPanel.transform).AddComponent<ScrollContent>().transform;
            for (int i = 0; i < 41; i++)
            {
                // The first 13 buttons follow researchButtonTechs, a reordering of techs 1 to 13;
                // the rest map straight, so button 13 unlocks tech 14 and button 40 tech 41, and
                // each tech gets one button.
                int tech = i < researchButtonTechs.Length ? researchButtonTechs[i] : i + 1;
                Button button = Button("UnlockTech" + tech, list, null);
                // Creates the price text on the button and stores it in the matching ResearchGUI
                // field, so each field names its own text object.
                priceTexts[tech - 1].SetValue(research, Text(priceTexts[tech - 1].Name, button.transform));
                // Both listeners run in the order added: the button is marked as current before
                // UnlockTech is asked for its tech.
                button.onClick.AddListener(() => research.SetActualButton(button));
                button.onClick.AddListener(() => research.UnlockTech(tech));
                // buttons is in panel order, not tech order: buttons[1] is tech 3.
                research.buttons.Add(button);
            }
            research.buttons[1].gameObject.AddComponent<LocalizedManager>().localizedKey = "STRING_PLANTS_WIND_TURBINE";
            research.researchDone = new Object[] { Text("AllResearchDone", gui.researchPanel.transform, "ALL RESEARCH DONE").gameObject };
            research.researchNotDone = new Object[] { UiObj("ResearchOffer", gui.researchPanel.transform) };
            // The offer text lives in the first researchNotDone object, so it shows and hides with
            // that group.
            research.resPointsbyIAP = Text("ResearchPointsOffer", ((GameObject)research.researchNotDone[0]).transform);
            research.yOffset = -120;
            // Made here on the HUD with no listener; BuildWorld hands this same object to the
            // Octopus and adds ShowOffer to it.
            research.newOfferButton = Button("OctopusOffer", hud, null).gameObject;

            // stats
            gui.statsPanel = Panel("StatsPanel", canvas);
            Button("CloseStatsPanel", gui.statsPanel.transform, gui.StatsPanel);
            statsPanel.autoreplaceButton = Button("AutoReplaceSwitcher", gui.statsPanel.transform, statsPanel.AutoReplaceSwitcher);
            // The checkmark sits inside the auto-replace switch.
            statsPanel.checkmark = UiObj("Checkmark", statsPanel.autoreplaceButton.transform);

            // help
            gui.helpPanel = Panel("HelpPanel", canvas);
            Button("CloseHelpPanel", gui.helpPanel.transform, gui.HelpPanel);
            // The help picture's texture is chosen by its localized key, not set here.
            UiObj("HelpPicture", gui.helpPanel.transform).AddComponent<Image>().gameObject.AddComponent<LocalizedTexture>().localizedKey = "HELP_PICTURE";

            BuildMorePanel(gui, stats);

            // destroy warning
            gui.destroyWarningPanel = Panel("DestroyWarningPanel", canvas);
            // The button shares the panel's name and calls DestroyWarningPanel.
            Button("DestroyWarningPanel", gui.destroyWarningPanel.transform, gui.DestroyWarningPanel);

            // rate us
            gui.rateUsPanel = Panel("RateUsPanel", canvas);
            Button("RateUs", gui.rateUsPanel.transform, rateUs.Rate);
            Button("RateUsPanelHide", gui.rateUsPanel.transform, gui.RateUsPanelHide);
            // A world object at Cell(-1, 6), (-48, 176); Fill(rateUs, ...) in Build uses it as
            // parent, so it must exist first.
            rateUs.octopus = Obj("Octopus");
            rateUs.octopus.transform.position = Cell(-1, 6);

            // prestige
            gui.prestigePanel = Panel("PrestigePanel", canvas);
            // PrestidgePanel lives on its own panel object, and its Prestidge button gets an
            // Animator.
            var prestige = gui.prestigePanel.AddComponent<PrestidgePanel>();
            prestige.button = Button("Prestidge", gui.prestigePanel.transform, prestige.Prestidge);
            prestige.buttonAnimator = prestige.button.gameObject.AddComponent<Animator>();
            Button("PrestigePanelHide", gui.prestigePanel.transform, gui.PrestigePanelHide);
            prestige.prestidgeAvailable = new[] { Text("PrestigeAvailable", gui.prestigePanel.transform, "RESET THE GAME FOR A BIGGER BONUS").gameObject };
            prestige.prestidgeNotAvailable = new[] { Text("PrestigeNotAvailable", gui.prestigePanel.transform, "RESEARCH EVERY TECH FIRST").gameObject };
            // Starts inactive; its two reset texts are set up ready for the reset sequence.
            prestige.PrestidgeResetPanel = UiObj("PrestigeResetPanel", gui.prestigePanel.transform, false);
            prestige.resetTexts = new[]
            {
                Text("ResetText1", prestige.PrestidgeResetPanel.transform, "SHUTTING DOWN THE REACTORS...").gameObject,
                Text("ResetText2", prestige.PrestidgeResetPanel.transform, "STARTING AGAIN...").gameObject
            };
            // Filled after every hand-wired prestige field is set.
            Fill(prestige, gui.prestigePanel.transform);

            // store proposition
            gui.iapPropositionPanel = Panel("IAPPropositionPanel", canvas);
            // The proposition script sits on its panel, like the prestige one.
            var proposition = gui.iapPropositionPanel.AddComponent<IAPPropositionPanel>();
            Button("IAPPropositionOK", gui.iapPropositionPanel.transform, proposition.OKButtonClick);
            Button("IAPPropositionNO", gui.iapPropositionPanel.transform, proposition.NOButtonClick);
            Fill(proposition, gui.iapPropositionPanel.transform);

            // info window over the tapped building, in the world
            gui.infoWindowCanvas = WorldUi("InfoWindow", null, Vector2.zero, new Vector2(120, 80), false);
            var info = Obj("InfoWindowScript").AddComponent<InfoWindow>();
            info.infoWindowCanvas = gui.infoWindowCanvas;
            Button("InfoWindowClose", gui.infoWindowCanvas.transform, info.HideWindow);
            info.ppWindow = UiObj("PowerPlantWindow", gui.infoWindowCanvas.transform);
            info.genWindow = UiObj("GeneratorWindow", gui.infoWindowCanvas.transform);
            // Every public TextMeshProUGUI field of InfoWindow gets a text of the same name: names
            // beginning "pp" go in the power plant window, every other one in the generator
            // window.
            foreach (var field in typeof(InfoWindow).GetFields().Where(f => f.FieldType == typeof(TextMeshProUGUI)))
                field.SetValue(info, Text(field.Name, (field.Name.StartsWith("pp") ? info.ppWindow : info.genWindow).transform));
        }

        void BuildMorePanel(GameGUI gui, StatsManager stats)
        {
            gui.morePanel = Panel("MorePanel", canvas);
            Transform more = gui.morePanel.transform;
            Button("CloseMorePanel", more, gui.MorePanel);
            gui.moreButtonPrestidgeText = Text("PrestigeBonus", more);
            Button("PrestigePanelShow", more, gui.PrestigePanelShow);
            // No listener is attached here.
            gui.restorePurchasesButton = Button("RestorePurchases", more, null).gameObject;
            Button("RateLink", more, gui.Rate);
            Button("ContactButton", more, gui.ContactButton);
            // Parented to the canvas, not the more panel, and hidden at start; its buttons reach
            // the GUI contact methods.
            gui.contactPanel = UiObj("ContactPanel", canvas, false);
            Button("MailAZ", gui.contactPanel.transform, gui.MailAZ);
            Button("TwitterAZ", gui.contactPanel.transform, gui.TwitterAZ);
            Button("TwitterLORVIVIO", gui.contactPanel.transform, gui.TwitterLORVIVIO);
            Button("ContactCloseButton", gui.contactPanel.transform, gui.ContactCloseButton);

            // languages
            Button("NextLanguage", more, stats.NextLanguage);
            Button("PreviousLanguage", more, stats.PreviousLanguage);
            FontText("LanguageName", more).gameObject.AddComponent<LocalizedLanguageName>();
            UiObj("Flag", more).AddComponent<Image>().gameObject.AddComponent<FlagImageManager>();
            var hindu = UiObj("HinduNumeralsButton", more).AddComponent<HinduNumeralsButton>();
            // The numeral switch's button, check image and text sit inside the HinduNumeralsButton
            // object.
            hindu.hinduButton = Button("HinduNumerals", hindu.transform, hindu.HinduButtonClick);
            hindu.checkImage = UiObj("Check", hindu.hinduButton.transform).AddComponent<Image>();
            hindu.text = Text("HinduText", hindu.hinduButton.transform);

            // cloud backup
            var cloudButton = UiObj("CloudSaveButton", more).AddComponent<CloudSaveButton>();
            // The sign-in button calls the component's own Authenticate.
            cloudButton.button = Button("SignIn", cloudButton.transform, cloudButton.Authenticate);
            Fill(cloudButton, cloudButton.transform);
            var cloudPanel = UiObj("CloudSavePanel", canvas).AddComponent<CloudSavePanel>();
            Button("CloudSaveOK", cloudPanel.transform, cloudPanel.OKButtonClick);
            Button("CloudSaveHide", cloudPanel.transform, cloudPanel.HideCloudSavePanel);
            Fill(cloudPanel, cloudPanel.transform);
            // Run after its buttons and Fill have added children, so all of them start hidden
            // while the panel's own scripts stay active.
            HiddenContent(cloudPanel.gameObject);

            // cross promotion
            var crossPromo = UiObj("CrossPromo", canvas).AddComponent<CrossPromo>();
            Button("CrossPromoOK", crossPromo.transform, crossPromo.OKButtonClick);
            Button("CrossPromoHide", crossPromo.transform, crossPromo.HideCrossPromo);
            // Same as the cloud panel: the panel stays active and only its children are hidden.
            HiddenContent(crossPromo.gameObject);
            var crossPromoButton = UiObj("CrossPromoButton", more).AddComponent<CrossPromoButton>();
            Button("ShowCrossPromo", crossPromoButton.transform, crossPromoButton.ShowCrossPromo);

            // screenshot share
            var share = UiObj("SaveScreenshot", more).AddComponent<SaveScreenshot>();
            // Stores the share button's Image, not the Button.
            share.buttonShare = Button("ButtonShare", share.transform, share.ButtonShare).GetComponent<Image>();
            share.message = "I'm playing Reactor!";
            Fill(share, share.transform);
        }

        void BuildIslands(MapUnlockSystem maps)
        {
            // The starting island is cells -2 to 3 on both axes, 36 cells; each of the nine
            // islands below adds 16 more, so the map ends with 180 cells.
            var grid = Obj("Grid").AddComponent<Grid>();
            for (int x = -2; x <= 3; x++)
                for (int y = -2; y <= 3; y++)
                    grid.map.Add(new Vector2(x, y));
            for (int i = 0; i < islands.Length; i++)
            {
                var first = islands[i];
                for (int x = first.x; x < first.x + 4; x++)
                    for (int y = first.y; y < first.y + 4; y++)
                        grid.map.Add(new Vector2(x, y));
                // The centre sits between the island's four cell positions: for (5, -2), Cell
                // gives x from 144 to 240 and y from -80 to 16, and the centre is (192, -32).
                var centre = new Vector2((first.x + 1) * 32, (first.y + 1) * 32);
                // A 128 by 128 cover spans the 4 by 4 cells at 32 units each; its tag and collider
                // let taps find it as a locked island.
                GameObject cover = WorldUi("Island" + (i + 1) + "Cover", null, centre, new Vector2(128, 128));
                cover.tag = "Cloud";
                cover.AddComponent<BoxCollider2D>().size = new Vector2(128, 128);
                // areas and unlockButtons get one entry per island in islands order, so index i in
                // each list refers to the same island.
                maps.areas.Add(cover);
                // Copies the index so each lambda unlocks its own area; the ninth island calls
                // UnlockSpecialArea instead.
                int area = i;
                UnityAction unlock = i < 8 ? () => maps.UnlockArea(area) : (UnityAction)maps.UnlockSpecialArea;
                Button button = Button(i < 8 ? "UnlockArea" + i : "UnlockSpecialArea", canvas, unlock);
                maps.unlockButtons.Add(button.gameObject);
            }
            // Loads the prefab registered in Build under this name.
            grid.tilePrefab = Resources.Load<GameObject>("Grass_Tile").transform;
            grid.tileSet = new TileSet();

            maps.unlockPanel = Panel("UnlockAreaPanel", canvas);
            Button("UnlockAreaByMoney", maps.unlockPanel.transform, maps.UnlockAreaByMoney);
            Button("UnlockAreaByIAP", maps.unlockPanel.transform, maps.UnlockAreaByIAP);
            Button("ExitUnlockAreaPanel", maps.unlockPanel.transform, maps.ExitUnlockAreaPanel);
            maps.unlockPriceText = Text("UnlockPrice", maps.unlockPanel.transform);
            // This price uses a plain UI Text, not TextMeshPro.
            maps.mapIAPPriceText = UiObj("MapStorePrice", maps.unlockPanel.transform).AddComponent<Text>();
            maps.unlockSpecialPanel = Panel("UnlockSpecialAreaPanel", canvas);
            Button("UnlockSpecialAreaIAP", maps.unlockSpecialPanel.transform, maps.UnlockSpecialAreaIAP);
            Button("ExitSpecialAreaPanel", maps.unlockSpecialPanel.transform, maps.ExitSpecialAreaPanel);
            var specialPrice = Text("SpecialAreaPrice", maps.unlockSpecialPanel.transform, "9.99 $");
            specialPrice.gameObject.AddComponent<FixArabicPriceText>();
            // Both store prices are found by their IAP_ID, the special area by
            // "SpecialMapPurchase".
            UiObj("SpecialAreaStorePrice", maps.unlockSpecialPanel.transform).AddComponent<Text>().gameObject.AddComponent<ShowLozalizedPrice>().IAP_ID = "SpecialMapPurchase";
        }

        void BuildWorld(GameGUI gui)
        {
            // obstacles beside the starting island
            var obstacles = Obj("RemoveObstaclesWindow").AddComponent<RemoveObstaclesWindow>();
            // A world-space canvas, 120 by 90, hidden until an obstacle is tapped.
            obstacles.removeObstaclesWindowCanvas = WorldUi("RemoveObstaclesWindowCanvas", null, Vector2.zero, new Vector2(120, 90), false);
            Transform window = obstacles.removeObstaclesWindowCanvas.transform;
            obstacles.useButton = Button("UseButton", window, obstacles.UseButton);
            Button("ObstaclesWindowClose", window, obstacles.HideWindow);
            obstacles.iconWindow = UiObj("IconWindow", window);
            obstacles.iconWindow.AddComponent<Image>();
            obstacles.iconButton = UiObj("IconButton", obstacles.useButton.transform);
            obstacles.iconButton.AddComponent<Image>();
            Fill(obstacles, window);
            // Cells (4, 2), (4, 3) and (-3, 2) fall just outside the starting island's -2 to 3
            // range; Cell gives (112, 48), (112, 80) and (-112, 48).
            foreach (var (name, x, y) in new[] { ("Trees_Tile", 4, 2), ("Trees_Tile", 4, 3), ("Mountains_Tile", -3, 2) })
            {
                GameObject tile = Tile(name, null, Cell(x, y));
                // MountainsTile is assigned to a TreesTile variable, so it must derive from
                // TreesTile; each obstacle gets a LifeBar child.
                TreesTile script = name == "Trees_Tile" ? tile.AddComponent<TreesTile>() : tile.AddComponent<MountainsTile>();
                script.lifeBar = Obj("LifeBar", tile.transform);
            }

            // gift
            var gift = Obj("GiftSystem").AddComponent<GiftSystem>();
            gift.giftPanel = Panel("GiftPanel", canvas);
            gift.giftPanel.AddComponent<HideBannerOnEnable>();
            gift.giftImage = UiObj("GiftImage", gift.giftPanel.transform);
            gift.giftImage.AddComponent<Animator>();
            gift.giftButton = Button("Gift", gift.giftPanel.transform, gift.TapOnGift);
            // The gift button starts disabled.
            gift.giftButton.interactable = false;
            gift.prizePanel = UiObj("PrizePanel", gift.giftPanel.transform);
            Button("GiftClose", gift.prizePanel.transform, gift.ClosePanel);
            gift.prizeTxt = Text("Prize", gift.prizePanel.transform);
            gift.counter1Txt = Text("GiftCounter", hud);
            // Filled after the gift's hand-wired fields, under the gift panel.
            Fill(gift, gift.giftPanel.transform);

            // octopus
            var octopus = Obj("OctopusOffer").AddComponent<Octopus>();
            // Shares the HUD button made in BuildPanels and adds ShowOffer to it.
            octopus.newOfferButton = research.newOfferButton;
            octopus.newOfferButton.GetComponent<Button>().onClick.AddListener(octopus.ShowOffer);
            octopus.actualOfferPanel = Panel("OctopusOfferPanel", canvas);
            Transform offer = octopus.actualOfferPanel.transform;
            octopus.yesButton = Button("OctopusYes", offer, octopus.YesButton);
            octopus.adButton = Button("OctopusAd", offer, octopus.AdButton);
            Button("OctopusNo", offer, octopus.NoButton);
            Fill(octopus, offer);

            // dragon
            GameObject dragonObject = Tile("Dragon", null, new Vector2(-112, 208));
            var dragon = dragonObject.AddComponent<Dragon>();
            dragon.newOfferPanel = WorldUi("DragonNewOffer", dragonObject.transform, new Vector2(-112, 224), new Vector2(32, 24));
            Button("DragonOffer", dragon.newOfferPanel.transform, dragon.ShowOffer);
            dragon.noNewOfferPanel = WorldUi("DragonBubble", dragonObject.transform, new Vector2(-112, 224), new Vector2(64, 24));
            Text("DragonBubbleText", dragon.noNewOfferPanel.transform, "ZZZ...");
            dragon.actualOfferPanel = Panel("DragonOfferPanel", canvas);
            Transform dragonOffer = dragon.actualOfferPanel.transform;
            Button("DragonIAP", dragonOffer, dragon.IAPButton);
            Button("DragonNo", dragonOffer, dragon.NoButton);
            // The dragon's price is found by its IAP_ID "RemoveBanner".
            UiObj("DragonStorePrice", dragonOffer).AddComponent<Text>().gameObject.AddComponent<ShowLozalizedPrice>().IAP_ID = "RemoveBanner";

            // ship on its roads around the island
            var roads = Obj("RoadNetwork").AddComponent<RoadNetwork>();
            // The Vector2 corners turn into Vector3 with z 0: a square 300 units wide centred on
            // the origin.
            var corners = new Vector3[] { new Vector2(-150, -150), new Vector2(150, -150), new Vector2(150, 150), new Vector2(-150, 150) };
            for (int i = 0; i < corners.Length; i++)
                roads.roadSystem.crossroadList.Add(new RoadSystem.Crossroad(corners[i], i));
            for (int i = 0; i < corners.Length; i++)
                roads.roadSystem.ConnectCrossroads(roads.roadSystem.crossroadList[i], roads.roadSystem.crossroadList[(i + 1) % corners.Length]);
            GameObject shipObject = Obj("Ship");
            // The ship starts on corner 0, (-150, -150).
            shipObject.transform.position = corners[0];
            Obj("ShipSprite", shipObject.transform).AddComponent<SpriteRenderer>();
            shipObject.AddComponent<Ship>().speed = 20f;
            // This HUD button calls the Ship's Facebook method.
            Button("Facebook", hud, shipObject.GetComponent<Ship>().Facebook);

            // notifications
            var notify = Obj("NotifySystem").AddComponent<NotifySystem>();
            notify.notificationsParent = UiObj("Notifications", hud).transform;
            notify.notificationsTopPoint = UiObj("NotificationsTop", hud).transform;
            notify.notificationsTopPoint.position = new Vector2(1000, 1700);
            notify.notificationsStartPoint = UiObj("NotificationsStart", hud).transform;
            // icons slide in from above the screen
            notify.notificationsStartPoint.position = new Vector2(1000, 2100);
            // Start and top points are 400 units apart, crossed in 0.3 seconds.
            notify.notificationsAnimationTime = 0.3f;
            notify.canvasScaler = canvas.GetComponent<CanvasScaler>();
            // The icon prefab is 150 by 150 with an Icon child, Animator, NotifyIcon, Image and
            // Button.
            GameObject icon = Engine.MakePrefab(UiObj("NotificationIcon", null));
            ((RectTransform)icon.transform).sizeDelta = new Vector2(150, 150);
            UiObj("Icon", icon.transform).AddComponent<Image>();
            icon.AddComponent<Animator>();
            var notifyIcon = icon.AddComponent<NotifyIcon>();
            icon.AddComponent<Image>();
            // Added as a persistent listener by method name, so the clicks reach NotifyButtonClick
            // on each copy made from the prefab.
            icon.AddComponent<Button>().onClick.AddPersistentListener(notifyIcon, "NotifyButtonClick");
            notify.notificationIconPrefab = icon;
            // A null parent: whatever Fill creates for NotifySystem goes to the scene root.
            Fill(notify, null);
            var rewarded = Obj("RewardedAdsController").AddComponent<RewardedAdsController>();
            rewarded.teslaPanel = Panel("TeslaPanel", canvas);

            // tutorial
            var tutorial = Obj("TutorialManager").AddComponent<TutorialManager>();
            tutorial.tutorialPanel = UiObj("TutorialPanel", canvas);
            Transform panel = tutorial.tutorialPanel.transform;
            tutorial.okButton = Button("TutorialOK", panel, tutorial.OKButton).gameObject;
            tutorial.hand = UiObj("Hand", panel).transform;
            tutorial.hand.gameObject.AddComponent<HandBlink>();
            tutorial.text = Text("TutorialText", panel);
            tutorial.personImage = UiObj("Person", panel);
            tutorial.textPanel = UiObj("TextPanel", panel);
            // The tutorial reuses buttons built earlier instead of making its own, so all the
            // panels have to exist by now.
            tutorial.buildButton = gui.buildModeButton.transform;
            // Child looks only at direct children by name and returns null if none match, so
            // renaming ChooseBuilding0, PlaceBuilding or WindTurbineLifeTime breaks these lookups.
            tutorial.buildTurbineButton = Child(gui.buildingsList_Panel, "ChooseBuilding0");
            tutorial.acceptBuildButton = Child(system.confirmBuildPanel, "PlaceBuilding");
            tutorial.sellEnergyButton = gui.sellButton.transform;
            tutorial.upgradesButton = gui.UpgradeButton.transform;
            tutorial.researchButton = gui.ResearchButton.transform;
            tutorial.upgradeTurbineLifetimeButton = Child(gui.upgradePanel, "WindTurbineLifeTime");
            // UnlockTech1 is inside the ResearchList object, so two lookups are needed.
            tutorial.unlockResearchCenterButton = Child(Child(gui.researchPanel, "ResearchList").gameObject, "UnlockTech1");

            Obj("FPS").AddComponent<FPS>();
            Obj("PerformanceTest").AddComponent<PerformanceTest>();
        }
    }
}
