/*
 * Shows the bottom banner and rewarded videos through Appodeal, and pays out each finished video.
 * Awake registers this object for the rewarded-video callbacks, so it must run before any show.
 * The octopusAd flag is set by each Show call just before the video plays. It decides whether a
 * finished video pays the octopus ad reward or doubles offline income.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class ADS_Manager : MonoBehaviour, IRewardedVideoAdListener
{
    public static ADS_Manager Instance;

    // true while the double offline income ad shows
    public bool DoubleIncome;

    bool octopusAd;

    void Awake()
    {
        Instance = this;
        Appodeal.setRewardedVideoCallbacks(this);
    }

    public void ShowBottomBanner()
    {
        // The banner appears only while bannerShow is set; buying banner removal clears it and
        // saves the change.
        if (GameData.data.bannerShow)
            Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public void HideBottomBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }

    public void ShowDoubleIncomeAd()
    {
        // Cleared here so a flag left from an earlier octopus video does not send this reward to
        // the octopus.
        octopusAd = false;
        DoubleIncome = true;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void ShowOctopusAd()
    {
        octopusAd = true;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        if (octopusAd)
            Octopus.Instance.AdButtonReward();
        else
            StatsManager.Instance.DoubleOfflineIncome();
    }

    public void onRewardedVideoClosed(bool finished)
    {
        // Ends the DoubleIncome window whether or not the video was watched to the end.
        DoubleIncome = false;
    }
}
