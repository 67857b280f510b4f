/*
 * Buys islands, the special island and banner removal through the store. Each purchase reports
 * back through a callback that acts only when paid is true. A paid island is marked in
 * purchasedMaps, and the list is written to PlayerPrefs under the maps key. It is also unlocked in
 * MapUnlockSystem, which then rechecks and saves its own areas. Awake loads the list before any
 * purchase can index it.
 */
using Billing;
using UnityEngine;

public class MyIAPManager : MonoBehaviour
{
    public static MyIAPManager Instance;

    // islands bought in the store, kept across prestige
    public int[] purchasedMaps;

    const string MAPS_KEY = "maps";

    void Awake()
    {
        Instance = this;
        purchasedMaps = PrefsSerializer.Serializer.LoadfromPlayerPrefs<int[]>(MAPS_KEY);
        // A missing or too short saved list becomes nine zeros, so indexes 0 to 8 always exist.
        if (purchasedMaps == null || purchasedMaps.Length < 9)
            purchasedMaps = new int[9];
    }

    // the store's price of a product, empty while the store knows none
    public string LocalizedPrize(string productId)
    {
        return Store.LocalizedPrice(productId);
    }

    public void Buy_MapPurchase(int areaNumber)
    {
        // Area 0 buys the product "MapPurchase" and area 3 buys "MapPurchase3". The unlock panel
        // closes only after a paid purchase.
        Store.Purchase(areaNumber > 0 ? "MapPurchase" + areaNumber : "MapPurchase", paid =>
        {
            if (paid)
            {
                UnlockMap(areaNumber);
                MapUnlockSystem.Instance.ExitUnlockAreaPanel();
            }
        });
    }

    public void Buy_SpecialMap()
    {
        Store.Purchase("SpecialMapPurchase", paid =>
        {
            if (paid)
            {
                // The special island takes slot 8, the last of the nine.
                UnlockMap(8);
                MapUnlockSystem.Instance.ExitSpecialAreaPanel();
            }
        });
    }

    public void Buy_RemoveBanner()
    {
        Store.Purchase("RemoveBanner", paid =>
        {
            if (paid)
            {
                GameData.data.bannerShow = false;
                ADS_Manager.Instance.HideBottomBanner();
                // Saved at once so the cleared bannerShow flag still holds after a restart.
                GameData.data.NewSave();
            }
        });
    }

    void UnlockMap(int areaNumber)
    {
        // areaNumber must be a valid index both here and in MapUnlockSystem's unlockedAreas.
        purchasedMaps[areaNumber] = 1;
        PrefsSerializer.Serializer.SavetoPlayerPrefs(MAPS_KEY, purchasedMaps);

        MapUnlockSystem.Instance.unlockedAreas[areaNumber] = 1;
        MapUnlockSystem.Instance.CheckUnlockedAreas();
        MapUnlockSystem.Instance.Save();
    }
}
