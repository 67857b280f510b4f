// Stand-in for the Appodeal ads SDK (AppodealAds.Unity), the ad service ADS_Manager shows ads through.
// Plain stand-in of an ad service: the rewarded video is always loaded, showing it completes at once
// and tells the listener that it finished; banners shown and hidden are printed.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener rewardedVideoListener;
        static bool bannerShown;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            return adTypes == REWARDED_VIDEO;
        }

        public static bool show(int adTypes)
        {
            if (adTypes == REWARDED_VIDEO)
            {
                Debug.Log("Ads: rewarded video shown and watched to the end");
                if (rewardedVideoListener != null)
                {
                    rewardedVideoListener.onRewardedVideoFinished(1, "reward");
                    rewardedVideoListener.onRewardedVideoClosed(true);
                }
                return true;
            }
            if (adTypes == BANNER_BOTTOM && !bannerShown)
            {
                bannerShown = true;
                Debug.Log("Ads: bottom banner shown");
            }
            return true;
        }

        public static void hide(int adTypes)
        {
            if (bannerShown)
            {
                bannerShown = false;
                Debug.Log("Ads: banner hidden");
            }
        }
    }
}
