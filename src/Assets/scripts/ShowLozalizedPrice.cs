/*
 * When enabled, writes the localized price for IAP_ID into the Text, passed through
 * FixTMProText.Fix for right-to-left cultures.
 */
using DevionGames;
using UnityEngine;
using UnityEngine.UI;

public class ShowLozalizedPrice : MonoBehaviour
{
    public string IAP_ID;

    private void OnEnable()
    {
        string price = FindObjectOfType<MyIAPManager>().LocalizedPrize(IAP_ID);
        if (price != string.Empty && StatsManager.languageManager != null)
        {
            GetComponent<Text>().text = StatsManager.languageManager.CurrentlyLoadedCulture.isRightToLeft ? FixTMProText.Fix(price) : price;
        }
    }
}
