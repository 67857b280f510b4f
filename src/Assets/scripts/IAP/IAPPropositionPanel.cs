/*
 * Picks one in-app purchase offer at random each time the panel is enabled, fills the offer and
 * price texts, and on confirmation sends the player to the matching purchase or unlock flow.
 * SetupProposition asks the Can helpers which offers apply and picks one. It stores the pick in
 * propositionType, and for a normal island the chosen index in currentArea. OKButtonClick later
 * reads both. Declining raises a counter kept in PlayerPrefs, which NotifySystem reads to space
 * out later offers.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IAPPropositionPanel : MonoBehaviour
{
    public enum IAPPropositionType
    {
        BiggestIsland,
        DragonOffer,
        ResearchPoints,
        NormalIsland
    }

    public TextMeshProUGUI offerText;
    public Text prizeText;

    /// <summary>
    /// Set by SetupProposition and read by OKButtonClick; before any setup it holds BiggestIsland,
    /// the enum's zero value.
    /// </summary>
    IAPPropositionType propositionType;

    /// <summary>
    /// Index into MapUnlockSystem.unlockedAreas chosen by SetupNormalIsland; only used when
    /// propositionType is NormalIsland.
    /// </summary>
    private int currentArea;

    /// <summary>
    /// Changing this key restarts every stored count at zero, because GetInt returns 0 for a
    /// missing key.
    /// </summary>
    private const string REJECTED_KEY = "refected_number";

    #region Unity Callbacks
    void OnEnable()
    {
        // Until stats are loaded no offer is chosen, so the panel keeps the texts and
        // propositionType from any earlier setup.
        if (!StatsManager.STATS_LOADED)
            return;

        SetupProposition();
    }
    #endregion

    #region UI Callbacks

    public void OKButtonClick()
    {
        // always hide iap proposition panel.
        Reactor.GUI.Instance.HideIAPPropositionPanel();

        switch (propositionType)
        {
            // unlocking
            case IAPPropositionType.BiggestIsland:
                Camera.main.GetComponent<MapUnlockSystem>().UnlockSpecialArea();
                break;
            case IAPPropositionType.DragonOffer:
                FindObjectOfType<Dragon>().ShowOffer();
                break;
            case IAPPropositionType.ResearchPoints:
                Reactor.GUI.Instance.ResearchPanel();
                break;
            case IAPPropositionType.NormalIsland:
                // Uses the index picked in SetupNormalIsland, so this relies on SetupProposition
                // having run for the current showing.
                Camera.main.GetComponent<MapUnlockSystem>().UnlockArea(currentArea);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void NOButtonClick()
    {
        // always hide iap proposition panel.
        Reactor.GUI.Instance.HideIAPPropositionPanel();

        // Only a refusal counts; confirming an offer leaves the counter unchanged.
        IncrementRejectedCount();
    }

    #endregion

    #region Proposition Decision

    private void SetupProposition()
    {
        var propositions = new System.Collections.Generic.List<IAPPropositionType>();

        if (CanUnlockBiggestIsland())
            propositions.Add(IAPPropositionType.BiggestIsland);

        if (CanUnlockAnyArea())
            propositions.Add(IAPPropositionType.NormalIsland);

        if (CanBuyDragoOffer())
            propositions.Add(IAPPropositionType.DragonOffer);

        if (CanBuyResearchPoints())
            propositions.Add(IAPPropositionType.ResearchPoints);

        // Research points are the fallback, so the list is never empty and the pick below always
        // gets a valid index.
        if (propositions.Count == 0)
            propositions.Add(IAPPropositionType.ResearchPoints);

        // The int overload of Random.Range excludes its upper bound, so each applicable offer is
        // equally likely; with three entries the result is 0, 1 or 2.
        propositionType = propositions[UnityEngine.Random.Range(0, propositions.Count)];

        switch (propositionType)
        {
            case IAPPropositionType.BiggestIsland:
                SetupBiggestIsland();
                break;
            case IAPPropositionType.DragonOffer:
                SetupDragonOffer();
                break;
            case IAPPropositionType.ResearchPoints:
                SetupResearchPoints();
                break;
            case IAPPropositionType.NormalIsland:
                // choose a random locked area
                SetupNormalIsland();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion

    #region Decision Helpers

    private bool CanUnlockBiggestIsland()
    {
        var unlockedAreas = Camera.main.GetComponent<MapUnlockSystem>().unlockedAreas;
        return unlockedAreas[8] == 0;
    }

    private bool CanUnlockAnyArea()
    {
        var unlockedAreas = Camera.main.GetComponent<MapUnlockSystem>().unlockedAreas;
        // Looks only at the eight regular areas, the same range SetupNormalIsland scans when the
        // list holds nine entries.
        return unlockedAreas.Take(8).Any(a => a == 0);
    }

    private static bool CanBuyDragoOffer()
    {
        return GameData.data.bannerShow;
    }

    private static bool CanBuyResearchPoints()
    {
        var researchGui = Camera.main.GetComponent<ResearchGUI>();

        // find if all techs are unlocked.
        if (researchGui.unlockedTech.All(u => u > 0))
            return false;

        // find first locked tech.
        int unlockedTechIndex = -1;
        for (int i = 0; i < researchGui.unlockedTech.Count; i++)
        {
            if (researchGui.unlockedTech[i] != 0) continue;
            unlockedTechIndex = i;
            break;
        }

        var techPrice = researchGui.techPrices[unlockedTechIndex];

        // Offers points only when even twice the current points fall short of that price: 40
        // points against a price of 100 gives 80 < 100, true; 60 points gives 120, false.
        double rp = Camera.main.GetComponent<StatsManager>().researchPoints;
        double doubleRp = rp * 2;
        return doubleRp < techPrice;
    }

    #endregion

    #region Setup Panel

    private void SetupBiggestIsland()
    {
        var prize = FindObjectOfType<MyIAPManager>().LocalizedPrize("SpecialMapPurchase");
        TextsSetup(StatsManager.languageManager.GetTextValue("STRING_ACTION_UNLOCKSPECIALAREA").ToUpper(), prize);
    }

    private void SetupDragonOffer()
    {
        var prize = FindObjectOfType<MyIAPManager>().LocalizedPrize("RemoveBanner");
        TextsSetup(StatsManager.languageManager.GetTextValue("STRING_ACTION_DRAGON_TEXT").ToUpper(), prize);
    }

    private void SetupResearchPoints()
    {
        var prize = FindObjectOfType<MyIAPManager>().LocalizedPrize("resPointsPurchase");
        TextsSetup(StatsManager.languageManager.GetTextValue("STRING_RESEARCHPOINTS").ToUpper(), prize);
    }

    private void SetupNormalIsland()
    {
        // chose any locked area
        var unlockedAreas = Camera.main.GetComponent<MapUnlockSystem>().unlockedAreas;
        var lockedAreas = new System.Collections.Generic.List<int>();

        // Stops before the last entry, the special map at index 8, so it is not offered as a
        // normal island.
        for (int i = 0; i < unlockedAreas.Count - 1; i++)
        {
            if (unlockedAreas[i] == 0)
                lockedAreas.Add(i);
        }

        // area not unlocked
        currentArea = lockedAreas[UnityEngine.Random.Range(0, lockedAreas.Count)];

        // set the prize
        var prize = FindObjectOfType<MyIAPManager>().LocalizedPrize(string.Format("MapPurchase{0}", currentArea == 0 ? string.Empty : currentArea.ToString()));

        // The product id drops the number for area 0 ("MapPurchase") and appends it otherwise
        // ("MapPurchase3" for area 3), matching UnlockArea; the shown number is one-based, so area
        // 3 reads as 4.
        TextsSetup(string.Format("{0} {1}",
            StatsManager.languageManager.GetTextValue("STRING_ACTION_UNLOCKAREA").ToUpper(),
            currentArea + 1), prize);
    }

    private void TextsSetup(string offer, string prize)
    {
        offerText.text = offer;
        // The price is wrapped in parentheses; for Arabic the line below replaces it with the
        // reshaped price without them.
        prizeText.text = string.Format("({0})", prize);

        if (StatsManager.languageCode.Equals("ar"))
        {
            prizeText.text = FixTMProText.Fix(prize);
        }
    }
    #endregion

    #region Number Rejected

    public static int GetRejectedCount()
    {
        return PlayerPrefs.GetInt(REJECTED_KEY);
    }

    private static void IncrementRejectedCount()
    {
        PlayerPrefs.SetInt(REJECTED_KEY, GetRejectedCount() + 1);
    }
    #endregion
}
