/*
 * Drives the game's main HUD. It keeps one open/closed flag per panel, fires Show/Hide triggers on
 * each panel's Animator, and hides the bottom banner while a panel covers the screen, showing it
 * again on close. Awake publishes the static Instance and caches animators and canvas scalers.
 * Start then builds the text dictionary, reads the start-text lines, fills the offline-earnings
 * panel and launches the per-second gain coroutine, so these steps must come before any
 * UpdateTexts call. Counters come from StatsManager.Instance and are shortened by IntegerSystem
 * into suffixed strings.
 */
using ArabicSupport;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using TMPro;

namespace Reactor
{
    public class GUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last awakened instance wins; HideBannerOnEnable reads it and
        /// checks it for null first.
        /// </summary>
        public static GUI Instance;

        /// <summary>
        /// Each flag mirrors whether its panel or mode is active; the toggle methods flip a flag
        /// together with its Animator trigger, so setting one by hand leaves the flag and the
        /// animation out of step.
        /// </summary>
        public bool buildPanelOpen = false;
        public bool buildMode = false;
        public bool deleteMode = false;
        public bool upgradePanelOpen = false;
        public bool researchPanelOpen = false;
        public bool helpPanelOpen = false;
        public bool morePanelOpen = false;
        public bool statsPanelOpen = false;
        public bool giftPanelOpen = false;
        public bool ratePanelOpen = false;
        public bool prestidgePanelOpen = false;
        public bool teslaPanelOpen = false;
        public bool crossPromoOpen = false;
        public bool iapPropositionPanelOpen = false;

        /// <summary>
        /// True while any panel flag or build/delete mode is set; HideBannerOnEnable uses it to
        /// keep the banner hidden when one overlay closes while another is still up.
        /// </summary>
        public bool SomePanelOpen
        {
            get =>
                buildPanelOpen ||
                buildMode ||
                deleteMode ||
                upgradePanelOpen ||
                researchPanelOpen ||
                helpPanelOpen ||
                morePanelOpen ||
                statsPanelOpen ||
                giftPanelOpen ||
                ratePanelOpen ||
                prestidgePanelOpen ||
                teslaPanelOpen ||
                crossPromoOpen ||
                iapPropositionPanelOpen;
        }

        /// <summary>
        /// Swapped for the x2 badge once the doubled offline income is displayed, and restored by
        /// UpdateChronoPanelTexts.
        /// </summary>
        public Button DoubleIncomeButton;
        public GameObject x2;
        public TextMeshProUGUI LoadingText;
        public GameObject AdImage;
        public GameObject buildingsList_Panel;
        public GameObject buildModeButton;
        public GameObject ResearchButton;
        public GameObject UpgradeButton;
        public GameObject DeleteButton;
        public GameObject helpButton;
        public GameObject moreButton;
        public GameObject exitDeleteModeButton;
        public GameObject exitBuildModeButton;
        public GameObject statsButton;
        public GameObject upgradePanel;
        public GameObject researchPanel;
        public GameObject buildConfirmPanel;
        public GameObject helpPanel;
        public GameObject chronoPanel;
        public GameObject morePanel;
        public GameObject statsPanel;
        public GameObject restorePurchasesButton;
        public GameObject showButtonsButton;
        public GameObject buttons;
        public GameObject sellButton;
        public GameObject giftPanel;
        public GameObject tutorialCanvas;
        public GameObject soundIcon;
        public GameObject destroyWarningPanel;
        public GameObject hudCanvas;
        public GameObject rateUsPanel;
        public GameObject prestigePanel;
        public GameObject infoWindowCanvas;
        public GameObject iapPropositionPanel;
        public GameObject contactPanel;

        /// <summary>
        /// Scratch value for IntegerSystem, overwritten on every call; afterwards it holds the
        /// scaled number of the last value formatted.
        /// </summary>
        public double tempDouble;

        /// <summary>
        /// Totals seen at the previous tick of UpdateGainTexts; they start at 0, so the first tick
        /// reports the whole current total as gain.
        /// </summary>
        public double lastMoney;
        public double lastPower;
        public double lastResearch;
        /// <summary>
        /// Per-second deltas computed by UpdateGainTexts and shown in the three gain labels.
        /// </summary>
        public double currentMoneyGain;
        public double currentPowerGain;
        public double currentResearchGain;

        /// <summary>
        /// Suffix scratch for IntegerSystem, reset to empty at the start of each call.
        /// </summary>
        string textToDisplay = string.Empty;

        public bool buttonsActive = true;

        public TextMeshProUGUI powerGainTxt;
        public TextMeshProUGUI researchGainTxt;
        public TextMeshProUGUI moneyGainTxt;
        public TextMeshProUGUI messageText;
        public TextMeshProUGUI moreProductionTimerText;
        public TextMeshProUGUI chronoTimeText;
        public TextMeshProUGUI chronoMoneyText;
        public TextMeshProUGUI chronoResText;
        public TextMeshProUGUI chronoSpecialText;
        public TextMeshProUGUI tutorialText;
        public TextAsset TextFile;

        /// <summary>
        /// Lines of TextFile, filled once in Start; UpdateChronoPanelTexts picks one of them at
        /// random.
        /// </summary>
        private List<string> startTextList;

        Image showButtonsImage;
        public Sprite showSprite;
        public Sprite hideSprite;

        /// <summary>
        /// Fetched in Awake from the panel objects, so they are hidden from the Inspector instead
        /// of being wired by hand.
        /// </summary>
        [HideInInspector] public Animator statsPanelAnim;
        [HideInInspector] public Animator morePanelAnim;
        [HideInInspector] public Animator helpPanelAnim;
        [HideInInspector] public Animator researchPanelAnim;
        [HideInInspector] public Animator upgradePanelAnim;
        [HideInInspector] public Animator buildPanelAnim;
        [HideInInspector] public Animator hudCanvasAnim;
        [HideInInspector] public Animator destroyPanelAnim;
        [HideInInspector] public Animator rateUsPanelAnim;
        [HideInInspector] public Animator prestigePanelAnim;
        [HideInInspector] public Animator iapPropositionPanelAnim;

        public TextMeshProUGUI moreButtonPrestidgeText;
        string PRESTIGE_BONUS_TEXT;
        StatsPanel statsPanelScript;

        /// <summary>
        /// Canvases whose scalers Awake switches to width matching on very tall screens.
        /// </summary>
        public Canvas canvasM;
        public Canvas actionCanvas;
        public Canvas destroyCanvas;

        CanvasScaler canvasM_Scaler;
        CanvasScaler actionCanvas_Scaler;
        CanvasScaler destroycanvas_Scaler;

        public const string appstoreLink = "https://play.google.com/store/apps/details?id=com.rsgapps.reactor";

        void Awake()
        {
            // Set in Awake, before any Start runs in the scene, so other components can reach this
            // instance from their own Start.
            Instance = this;

            // Each referenced object must carry the component fetched here; if it does not, the
            // field stays empty and the first trigger call on it fails.
            showButtonsImage = showButtonsButton.GetComponent<Image>();
            statsPanelAnim = statsPanel.GetComponent<Animator>();
            morePanelAnim = morePanel.GetComponent<Animator>();
            helpPanelAnim = helpPanel.GetComponent<Animator>();
            researchPanelAnim = researchPanel.GetComponent<Animator>();
            upgradePanelAnim = upgradePanel.GetComponent<Animator>();
            buildPanelAnim = buildingsList_Panel.GetComponent<Animator>();
            hudCanvasAnim = hudCanvas.GetComponent<Animator>();
            destroyPanelAnim = destroyWarningPanel.GetComponent<Animator>();
            rateUsPanelAnim = rateUsPanel.GetComponent<Animator>();
            prestigePanelAnim = prestigePanel.GetComponent<Animator>();
            iapPropositionPanelAnim = iapPropositionPanel.GetComponent<Animator>();
            statsPanelScript = GetComponent<StatsPanel>();

            canvasM_Scaler = canvasM.GetComponent<CanvasScaler>();
            actionCanvas_Scaler = actionCanvas.GetComponent<CanvasScaler>();
            destroycanvas_Scaler = destroyCanvas.GetComponent<CanvasScaler>();

            // Camera aspect is width over height, so screens narrower than 1:2 (e.g. 1080x2340,
            // about 0.46) make all three scalers match width fully and the UI fits the narrow
            // side.
            if (Camera.main.aspect < 0.5f)
            {
                canvasM_Scaler.matchWidthOrHeight = 0.0f;
                actionCanvas_Scaler.matchWidthOrHeight = 0.0f;
                destroycanvas_Scaler.matchWidthOrHeight = 0.0f;
            }
        }


        // Use this for initialization
        void Start()
        {
            // The tutorial overlay starts hidden; BuildMode and DeleteMode show it with their
            // instruction text.
            tutorialCanvas.SetActive(false);

            // Both collections must exist before the calls that follow: AddTextsToDictionary fills
            // uiTexts, UpdateTexts indexes it, and UpdateChronoPanelTexts reads startTextList.
            uiTexts = new Dictionary<string, TextMeshProUGUI>();
            startTextList = new List<string>();
            readTextFileLines();
            AddTextsToDictionary();
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
            // Runs for the object's lifetime and refreshes the per-second gain labels once a
            // second.
            StartCoroutine(UpdateGainTexts());
            messageText.gameObject.SetActive(false);
            showButtonsImage.sprite = showSprite;

            // A positive offline gap opens the offline-earnings panel; otherwise the help panel
            // opens, with banner and HUD hidden, but only when the prestige multiplier is exactly
            // zero.
            if (StatsManager.Instance.secondsDifference > 0)
            {
                StatsManager.Instance.chronoPanelOpen = true;
                // The flag is set before the trigger fires; DoubleIncomeButtonCoroutine, started
                // further down in Start, keeps polling only while it stays true.
                StatsManager.Instance.chronoPanelAnim.SetTrigger("Open");
            }
            else
            {
                StatsManager.Instance.chronoPanelOpen = false;
                if (StatsManager.Instance.prestidgeMultiplier == 0.0)
                {
                    helpPanelAnim.SetTrigger("Show");
                    helpPanelOpen = true;
                    HideButtons();
                }
            }

            if (StatsManager.Instance.soundMuted)
            {
                soundIcon.SetActive(false);
            }
            else { soundIcon.SetActive(true); }

            // Runs even when the offline panel stays closed, so the labels are filled anyway; the
            // coroutine it starts then exits at its first check, unless an ad is already loaded.
            UpdateChronoPanelTexts();
            RestorePurchasesButtonActive();

            // Subscribed only when the localization manager exists; OnDestroy removes the same
            // handler.
            if (SmartLocalization.LanguageManager.HasInstance)
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;

            // Cached upper-case string that MorePanel and OnChangeLanguage use as a string.Format
            // template for the prestige bonus.
            PRESTIGE_BONUS_TEXT = StatsManager.languageManager.GetTextValue("STRING_PRESTIGE_BUTTON_2").ToUpper();
        }

        /// <summary>
        /// Fills the offline-earnings panel with the research and money added offline, the offline
        /// duration and one random line from startTextList. It also resets the double-income button
        /// to its undoubled state and starts polling for a rewarded ad.
        /// </summary>
        public void UpdateChronoPanelTexts()
        {
            DoubleIncomeButton.gameObject.SetActive(true);
            x2.SetActive(false);

            StartCoroutine(DoubleIncomeButtonCoroutine());

            // A negative research gain from the last session replaces the research figure with a
            // fixed error string.
            if (StatsManager.Instance.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineResearch, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }

            chronoMoneyText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineMoney, true);
            // Each TimeSpan component is shown separately; e.g. 1 day, 3 h, 5 min and 9 s are
            // appended as "1d 3h 5m 9s".
            chronoTimeText.text = StatsManager.languageManager.GetTextValue("STRING_CHRONO_YOU_WERE_OFFLINE").ToUpper() + " " +
                StatsManager.Instance.normalTimeDifference.Days + "d " +
                StatsManager.Instance.normalTimeDifference.Hours + "h " +
                StatsManager.Instance.normalTimeDifference.Minutes + "m " +
                StatsManager.Instance.normalTimeDifference.Seconds + "s";

            int whichText = UnityEngine.Random.Range(0, startTextList.Count - 1);

            // The null branch only logs a debug analytics event with the chosen index and leaves
            // the previous special text in place.
            if (startTextList[whichText] != null)
            {
                chronoSpecialText.text = "... " + startTextList[whichText];
            }
            else
            {
                GameAnalytics.NewErrorEvent(GAErrorSeverity.Debug, string.Format("lchronoTextList out of range (counter = {0})", whichText));
            }
        }

        /// <summary>
        /// Requests the rewarded double-income ad and locks the button at once, so a second tap
        /// cannot ask for another ad.
        /// </summary>
        public void DoubleOfflineIncome()
        {
            ADS_Manager.Instance.ShowDoubleIncomeAd();
            DoubleIncomeButton.interactable = false;
        }

        /// <summary>
        /// Swaps the button for the x2 badge and redraws both offline figures doubled; this method
        /// itself changes only labels, not StatsManager totals.
        /// </summary>
        public void DoubleOfflineIncomeCallback()
        {
            DoubleIncomeButton.gameObject.SetActive(false);
            x2.SetActive(true);

            if (StatsManager.Instance.lastgameResearchGain >= 0)
            {
                chronoResText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineResearch * 2, true);
            }
            else
            {
                chronoResText.text = "FCK! ERROR...";
            }

            // Doubling is applied to the displayed value only; e.g. 1,500 offline money shows as
            // "3.00k".
            chronoMoneyText.text = IntegerSystem(StatsManager.Instance.lastAddedOfflineMoney * 2, true);
        }

        /// <summary>
        /// Polls every 0.2 s until a rewarded video is loaded, cycling the label through four dot
        /// frames while the button stays non-interactive; on success it hides the label, shows the
        /// ad icon and enables the button.
        /// </summary>
        IEnumerator DoubleIncomeButtonCoroutine()
        {
            DoubleIncomeButton.interactable = false;
            AdImage.SetActive(false);
            LoadingText.gameObject.SetActive(true);
            string[] texts = new string[] { "LOADING", "LOADING .", "LOADING ..", "LOADING ..." };
            int currentText = 0;
            // A single WaitForSeconds instance is reused for every iteration of the loop.
            WaitForSeconds wait = new WaitForSeconds(0.2f);

            // Checked before each animation frame, so an ad that is already loaded skips the loop
            // and enables the button immediately.
            while (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
            {
                // Stops as soon as the offline panel is flagged closed, which leaves the button
                // disabled and the loading text visible.
                if (!StatsManager.Instance.chronoPanelOpen)
                {
                    UnityEngine.Debug.Log("Chrono Panel Closed");
                    yield break;
                }
                // Wraps back to the first frame after the fourth, so the dots grow from none to
                // three and then repeat.
                if (currentText >= texts.Length)
                {
                    currentText = 0;
                }
                LoadingText.text = texts[currentText];
                currentText++;
                yield return wait;
            }
            AdImage.SetActive(true);
            LoadingText.gameObject.SetActive(false);
            UnityEngine.Debug.Log("Ad Ready");
            DoubleIncomeButton.interactable = true;
        }

        // Update is called once per frame
        void Update()
        {
            // moreProductionTimer is read as seconds, and only the hours, minutes and seconds
            // components are shown; e.g. 3725 s prints "1h 2m 5s", and whole days do not appear.
            TimeSpan time = TimeSpan.FromSeconds(StatsManager.Instance.moreProductionTimer);
            moreProductionTimerText.text = time.Hours + "h " + time.Minutes + "m " + time.Seconds + "s";
        }

        /// <summary>
        /// Once a second, shows how far staticMoney, staticPower and researchPoints grew since the
        /// previous tick. A drop gives a negative delta, which stays below 1000 and so gets no
        /// suffix.
        /// </summary>
        IEnumerator UpdateGainTexts()
        {
            while (true)
            {
                double currentMoney = StatsManager.Instance.staticMoney;
                currentMoneyGain = currentMoney - lastMoney;
                moneyGainTxt.text = "+" + IntegerSystem(currentMoneyGain, true) + "/s";
                lastMoney = StatsManager.Instance.staticMoney;

                double currentPower = StatsManager.Instance.staticPower;
                currentPowerGain = currentPower - lastPower;
                powerGainTxt.text = "+" + IntegerSystem(currentPowerGain, true) + "/s";
                lastPower = StatsManager.Instance.staticPower;

                double currentResearchPoints = StatsManager.Instance.researchPoints;
                currentResearchGain = currentResearchPoints - lastResearch;
                researchGainTxt.text = "+" + IntegerSystem(currentResearchGain, true) + "/s";
                lastResearch = StatsManager.Instance.researchPoints;
                // With a one-second wait, each delta equals the gain per second.
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Adds 10^37 money and overwrites research with 5.5×10^21, then refreshes both labels;
        /// these show as "10.00AH" and "5.50AC".
        /// </summary>
        public void AddMoney()
        {
            StatsManager.Instance.money += 1 * Math.Pow(10, 36 + 1);

            StatsManager.Instance.researchPoints = 5.5 * Math.Pow(10, 21);
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
        }

        public void AddRes()
        {
        }

        /// <summary>
        /// Zeroes money and research and redraws all three counters; power is not changed, only its
        /// label is redrawn.
        /// </summary>
        public void ResetMoneyAndRes()
        {
            StatsManager.Instance.money = 0;
            StatsManager.Instance.researchPoints = 0;
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
        }

        /// <summary>
        /// buttonsActive decides which branch runs, so it must match the bar's real visibility; the
        /// toggle icon is swapped alongside.
        /// </summary>
        public void ShowAndHideButtons()
        {

            if (buttonsActive)
            {
                buttons.SetActive(false);
                showButtonsImage.sprite = hideSprite;
            }
            else
            {
                showButtonsImage.sprite = showSprite;
                buttons.SetActive(true);
            }
            buttonsActive = !buttonsActive;
        }

        /// <summary>
        /// Three-state toggle. With nothing open, it opens the building list, hides banner and HUD
        /// and shows the build tutorial. With the list open and not building, it closes the list
        /// and restores them. In build mode, it leaves build mode and restores banner, HUD and
        /// tutorial without hiding the list.
        /// </summary>
        public void BuildMode()
        {
            if (!buildPanelOpen && !buildMode)
            {
                ADS_Manager.Instance.HideBottomBanner();
                buildPanelAnim.SetTrigger("Show");
                buildPanelOpen = true;
                infoWindowCanvas.SetActive(false);
                hudCanvasAnim.SetTrigger("HideBMode");
                tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_BUILD").ToUpper();
                tutorialCanvas.SetActive(true);
            }
            else if (buildPanelOpen && !buildMode)
            {
                buildPanelAnim.SetTrigger("Hide");
                // buildMode is already false in this branch; the assignment keeps both flags
                // cleared together.
                buildMode = false;
                buildPanelOpen = false;
                ADS_Manager.Instance.ShowBottomBanner();
                hudCanvasAnim.SetTrigger("ShowBMode");
                tutorialCanvas.SetActive(false);
            }
            else
            if (buildMode)
            {
                buildMode = false;
                ADS_Manager.Instance.ShowBottomBanner();
                hudCanvasAnim.SetTrigger("ShowBMode");
                tutorialCanvas.SetActive(false);
            }
        }

        /// <summary>
        /// Removes placement frames through BuildingSystem and ends build mode unconditionally;
        /// buildPanelOpen is left untouched, and ShowButtons restores banner and HUD.
        /// </summary>
        public void CancelBuild()
        {
            BuildingSystem.Instance.DeleteFramesIfExitBuildMode();
            buildMode = false;
            tutorialCanvas.SetActive(false);
            ShowButtons();
        }

        /// <summary>
        /// Toggles delete mode. Entering hides the banner, info window and HUD and shows the delete
        /// tutorial; leaving restores the banner and HUD and hides the tutorial.
        /// </summary>
        public void DeleteMode()
        {
            if (!deleteMode)
            {
                deleteMode = !deleteMode;
                ADS_Manager.Instance.HideBottomBanner();
                infoWindowCanvas.SetActive(false);
                hudCanvasAnim.SetTrigger("HideDMode");
                tutorialText.text = StatsManager.languageManager.GetTextValue("STRING_TUTORIAL_DELETE").ToUpper();
                tutorialCanvas.SetActive(true);
            }
            else
            {
                deleteMode = !deleteMode;
                ADS_Manager.Instance.ShowBottomBanner();
                hudCanvasAnim.SetTrigger("ShowDMode");
                tutorialCanvas.SetActive(false);
            }
        }

        /// <summary>
        /// Clears deletion frames through BuildingSystem and always ends delete mode, unlike
        /// DeleteMode, which toggles.
        /// </summary>
        public void CancelDelete()
        {
            BuildingSystem.Instance.DeleteFramesIfExitDeleteMode();
            deleteMode = false;
            tutorialCanvas.SetActive(false);
            ShowButtons();
        }

        /// <summary>
        /// Build mode takes precedence when both flags are set; each call reaches the matching
        /// toggle, whose set flag sends it into its exit branch.
        /// </summary>
        public void ExitBuildOrDeleteMode()
        {
            if (buildMode)
            {
                BuildMode();
            }
            else if (deleteMode)
            {
                DeleteMode();
            }
        }

        /// <summary>
        /// Upgrade, research, help, more and stats panels share one toggle pattern. Opening hides
        /// banner and HUD, closes the info window and refreshes the panel's content; closing hides
        /// the panel and restores banner and HUD.
        /// </summary>
        public void UpgradePanel()
        {
            if (!upgradePanelOpen)
            {
                HideButtons();
                upgradePanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                upgradePanelOpen = true;
                UpgradeGUI.Instance.UpgradeTexts();
            }
            else
            {
                upgradePanelOpen = false;
                upgradePanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }

        public void ResearchPanel()
        {
            if (!researchPanelOpen)
            {
                HideButtons();
                researchPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                researchPanelOpen = true;
                ResearchGUI.Instance.UpdateIAPText();
            }
            else
            {
                researchPanelOpen = false;
                researchPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }

        public void HelpPanel()
        {
            if (!helpPanelOpen)
            {
                HideButtons();
                helpPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                helpPanelOpen = true;
            }
            else
            {
                helpPanelOpen = false;
                helpPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }

        public void MorePanel()
        {
            if (!morePanelOpen)
            {
                // The bonus is 4^(saved prestige + 1), formatted without decimals: prestige 0
                // gives "4", prestige 2 gives "64", and prestige 5 gives 4096, shown as "4k".
                moreButtonPrestidgeText.text = string.Format(PRESTIGE_BONUS_TEXT, IntegerSystem(Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0) + 1), false));
                HideButtons();
                morePanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                morePanelOpen = true;
            }
            else
            {
                morePanelOpen = false;
                morePanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }

        /// <summary>
        /// Shows the contact panel while the more panel animates out; morePanelOpen stays true the
        /// whole time.
        /// </summary>
        public void ContactButton()
        {
            contactPanel.SetActive(true);
            morePanelAnim.SetTrigger("Hide");
        }

        public void ContactCloseButton()
        {
            // Invoke finds the method by its name string, so renaming HideContactPaneel silently
            // stops the contact panel from deactivating; the one-second delay keeps it up while
            // the more panel shows again.
            Invoke("HideContactPaneel", 1);
            morePanelAnim.SetTrigger("Show");
        }

        void HideContactPaneel()
        {
            contactPanel.SetActive(false);
        }

        public void StatsPanel()
        {
            if (!statsPanelOpen)
            {
                HideButtons();
                statsPanelAnim.SetTrigger("Show");
                infoWindowCanvas.SetActive(false);
                // Building counts are recomputed on each open through the StatsPanel component
                // cached in Awake.
                statsPanelScript.UpdateBuildingsAmount();
                statsPanelOpen = true;
            }
            else
            {
                statsPanelOpen = false;
                statsPanelAnim.SetTrigger("Hide");
                ShowButtons();
            }
        }

        public void RateUsPanelShow()
        {
            rateUsPanelAnim.SetTrigger("Show");
            ratePanelOpen = true;
        }

        /// <summary>
        /// Closing always shows the bottom banner again, whatever its state when the panel opened;
        /// PrestigePanelHide does the same.
        /// </summary>
        public void RateUsPanelHide()
        {
            ratePanelOpen = false;
            rateUsPanelAnim.SetTrigger("Hide");
            ADS_Manager.Instance.ShowBottomBanner();
        }

        public void PrestigePanelShow()
        {
            prestigePanelAnim.SetTrigger("Show");
            prestidgePanelOpen = true;
        }

        public void PrestigePanelHide()
        {
            prestidgePanelOpen = false;
            prestigePanelAnim.SetTrigger("Hide");
            ADS_Manager.Instance.ShowBottomBanner();
        }

        /// <summary>
        /// Opening and closing only flip the flag and fire the trigger; the banner is left as it
        /// is.
        /// </summary>
        public void ShowIAPPropositionPanel()
        {
            iapPropositionPanelOpen = true;
            iapPropositionPanelAnim.SetTrigger("Show");
        }

        public void HideIAPPropositionPanel()
        {
            iapPropositionPanelOpen = false;
            iapPropositionPanelAnim.SetTrigger("Hide");
        }

        /// <summary>
        /// Every panel open and close goes through this pair, so banner visibility and the HUD
        /// animation change together.
        /// </summary>
        private void HideButtons()
        {
            ADS_Manager.Instance.HideBottomBanner();
            hudCanvasAnim.SetTrigger("Hide");
        }

        public void ShowButtons()
        {
            ADS_Manager.Instance.ShowBottomBanner();
            hudCanvasAnim.SetTrigger("Show");
        }

        /// <summary>
        /// Converts tempPower into money at 6 per unit, e.g. 250 gives 1,500 money, then zeroes
        /// tempPower and redraws both labels.
        /// </summary>
        public void SellPower()
        {
            Sound.Instance.SellSound();
            StatsManager.Instance.money += 6.0 * StatsManager.Instance.tempPower;
            StatsManager.Instance.tempPower = 0;
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
        }

        /// <summary>
        /// The sound icon is visible only while unmuted, matching the logic in Start.
        /// </summary>
        public void MuteSound()
        {
            StatsManager.Instance.soundMuted = !StatsManager.Instance.soundMuted;
            if (StatsManager.Instance.soundMuted)
            {
                soundIcon.SetActive(false);
            }
            else { soundIcon.SetActive(true); }
        }

        /// <summary>
        /// Clears destroyWarning in StatsManager and animates the warning panel away.
        /// </summary>
        public void DestroyWarningPanel()
        {
            StatsManager.Instance.destroyWarning = false;
            destroyPanelAnim.SetTrigger("Hide");
        }

        public void MailAZ()
        {
            Application.OpenURL("mailto:contact@ralranix.com");
        }

        public void TwitterAZ()
        {
            Application.OpenURL("http://twitter.com/MirozaJalvazo");
        }

        public void TwitterLORVIVIO()
        {
            Application.OpenURL("https://twitter.com/LORVIVIOApps");
        }

        /// <summary>
        /// Opens the store page held in appstoreLink.
        /// </summary>
        public void Rate()
        {
            Application.OpenURL(appstoreLink);
        }

        #region Texts
        //TEXTS
        public TextMeshProUGUI powerText;
        public TextMeshProUGUI moneyText;
        public TextMeshProUGUI researchText;

        /// <summary>
        /// Maps the three fixed keys to their labels and is filled once in Start; indexing an
        /// unknown key throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, TextMeshProUGUI> uiTexts;

        void AddTextsToDictionary()
        {
            uiTexts.Add("PowerText", powerText);
            uiTexts.Add("MoneyText", moneyText);
            uiTexts.Add("ResearchText", researchText);
        }

        /// <summary>
        /// Redraws one counter from StatsManager; the power label shows current power over
        /// capacity, e.g. "1.50k/10.00k". Other names match no case and change nothing.
        /// </summary>
        public void UpdateTexts(string textName)
        {
            switch (textName)
            {
                case "PowerText":
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.power, true) + "/" + IntegerSystem(StatsManager.Instance.pwrCapacitance, true);
                    break;
                case "MoneyText":
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.money, true);
                    break;
                case "ResearchText":
                    uiTexts[textName].text = IntegerSystem(StatsManager.Instance.researchPoints, true);
                    break;
            }
        }

        /// <summary>
        /// Unlike UpdateTexts, an unknown name throws here, because the dictionary is indexed
        /// directly.
        /// </summary>
        public void ChangeTextColor(string textName, Color color)
        {
            uiTexts[textName].color = color;
        }
        #endregion

        /// <summary>
        /// Divides a value by the largest power of 1000 it reaches and appends the matching suffix:
        /// k, M, B, T, then two-letter codes from AA upward, and "A?" at 10^90 and beyond. When
        /// round is true two decimals are kept, otherwise none, so 1,234,567 gives "1.23M" or "1M".
        /// Values below 1000, negatives included, get no suffix.
        /// </summary>
        public string IntegerSystem(double number, bool round)
        {
            tempDouble = number;
            textToDisplay = String.Empty;

            // Each branch tests against the next threshold, so an exact boundary belongs to the
            // larger unit: 1,000,000 gives "1.00M", not "1000.00k".
            if (number < 1000)
            {
                tempDouble = number;
            }
            else if (number < 1000000)
            {
                tempDouble = number / 1000.0;
                textToDisplay = "k";
            }
            else if (number < 1000000000)
            {
                tempDouble = number / 1000000.0;
                textToDisplay = "M";
            }
            else if (number < 1000000000000)
            {
                tempDouble = number / 1000000000.0;
                textToDisplay = "B";
            }
            else if (number < 1000000000000000)
            {
                tempDouble = number / 1000000000000.0;
                textToDisplay = "T";
            }
            else if (number < 1000000000000000000)
            {
                tempDouble = number / 1000000000000000.0;
                textToDisplay = "AA";
            }
            else if (number < 1.0 * Math.Pow(10, 21))
            {
                // Divides by 10^18, written as a product; from the next branch on, bounds and
                // divisors come from Math.Pow, still one factor of 1000 per suffix.
                tempDouble = number / (1000000000000000.0 * 1000.0);
                textToDisplay = "AB";
            }
            else
            if (number < 1.0 * Math.Pow(10, 24))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 21));
                textToDisplay = "AC";
            }
            else
            if (number < 1.0 * Math.Pow(10, 27))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 24));
                textToDisplay = "AD";
            }
            else
            if (number < 1.0 * Math.Pow(10, 30))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 27));
                textToDisplay = "AE";
            }
            else
            if (number < 1.0 * Math.Pow(10, 33))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 30));
                textToDisplay = "AF";
            }
            else
            if (number < 1.0 * Math.Pow(10, 36))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 33));
                textToDisplay = "AG";
            }
            else
            if (number < 1.0 * Math.Pow(10, 39))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 36));
                textToDisplay = "AH";
            }
            else
            if (number < 1.0 * Math.Pow(10, 42))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 39));
                textToDisplay = "AI";
            }
            else
            if (number < 1.0 * Math.Pow(10, 45))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 42));
                textToDisplay = "AJ";
            }
            else
            if (number < 1.0 * Math.Pow(10, 48))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 45));
                textToDisplay = "AK";
            }
            else
            if (number < 1.0 * Math.Pow(10, 51))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 48));
                textToDisplay = "AL";
            }
            else
            if (number < 1.0 * Math.Pow(10, 54))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 51));
                textToDisplay = "AM";
            }
            else
            if (number < 1.0 * Math.Pow(10, 57))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 54));
                textToDisplay = "AN";
            }
            else
            if (number < 1.0 * Math.Pow(10, 60))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 57));
                textToDisplay = "AO";
            }
            else
            if (number < 1.0 * Math.Pow(10, 63))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 60));
                textToDisplay = "AP";
            }
            else
            if (number < 1.0 * Math.Pow(10, 66))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 63));
                textToDisplay = "AQ";
            }
            else
            if (number < 1.0 * Math.Pow(10, 69))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 66));
                textToDisplay = "AR";
            }
            else
            if (number < 1.0 * Math.Pow(10, 72))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 69));
                textToDisplay = "AS";
            }
            else
            if (number < 1.0 * Math.Pow(10, 75))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 72));
                textToDisplay = "AT";
            }
            else
            if (number < 1.0 * Math.Pow(10, 78))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 75));
                textToDisplay = "AU";
            }
            else
            if (number < 1.0 * Math.Pow(10, 81))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 78));
                textToDisplay = "AV";
            }
            else
            if (number < 1.0 * Math.Pow(10, 84))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 81));
                textToDisplay = "AX";
            }
            else
            if (number < 1.0 * Math.Pow(10, 87))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 84));
                textToDisplay = "AY";
            }
            else
            if (number < 1.0 * Math.Pow(10, 90))
            {
                tempDouble = number / (1.0 * Math.Pow(10, 87));
                textToDisplay = "AZ";
            }
            else
            {
                // Reached by values at or above 10^90, and also by infinity and NaN, since every
                // comparison with them fails.
                tempDouble = number / (1.0 * Math.Pow(10, 90));
                textToDisplay = "A?";
            }

            // F2 and F0 round after scaling, so a value can display as the next unit's worth:
            // 999,999 with round true gives "1000.00k".
            if (round)
            {
                return tempDouble.ToString("F2") + textToDisplay;
            }
            return tempDouble.ToString("F0") + textToDisplay;
        }

        /// <summary>
        /// Must be run with StartCoroutine. It plays the mail sound, shows the text for three
        /// seconds, then hides it; if a second message starts within those seconds, the first run's
        /// timer hides it early.
        /// </summary>
        public IEnumerator ShowMessage(string text)
        {
            Sound.Instance.MailSound();
            messageText.gameObject.SetActive(true);
            messageText.text = text;

            yield return new WaitForSeconds(3);

            messageText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Splits on '\n' only, so each entry keeps any trailing '\r' from Windows line endings,
        /// and a final newline adds an empty last entry.
        /// </summary>
        void readTextFileLines()
        {
            var lines = TextFile.text.Split('\n');
            foreach (var line in lines)
            {
                startTextList.Add(line);
            }
        }

        /// <summary>
        /// Always hides the restore-purchases button; Start calls it once.
        /// </summary>
        void RestorePurchasesButtonActive()
        {
            restorePurchasesButton.SetActive(false);
        }

        public void HeyzapAdsTestPanel()
        {
        }

        /// <summary>
        /// Removes the handler added in Start, so the localization manager no longer calls into a
        /// destroyed object.
        /// </summary>
        void OnDestroy()
        {
            if (SmartLocalization.LanguageManager.HasInstance)
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        /// <summary>
        /// Re-reads the localized prestige template, rebuilds the prestige button text with
        /// 4^(prestige + 1) and redraws the three counters.
        /// </summary>
        void OnChangeLanguage(SmartLocalization.LanguageManager languageManager)
        {
            PRESTIGE_BONUS_TEXT = StatsManager.languageManager.GetTextValue("STRING_PRESTIGE_BUTTON_2").ToUpper();

            moreButtonPrestidgeText.text = string.Format(PRESTIGE_BONUS_TEXT, IntegerSystem(Math.Pow(4, PlayerPrefs.GetInt("prestidge", 0) + 1), false));
            UpdateTexts("PowerText");
            UpdateTexts("MoneyText");
            UpdateTexts("ResearchText");
        }
    }
}
