// Stand-in for the ad network's SDK (a service, not rebuilt here): it shows nothing but prints
// what it would show. A rewarded ad is always ready and reported watched to the end, unless a
// test's own call to SetRewardedReady(false) says the network has none.
using System;
using UnityEngine;

namespace AdNetwork
{
    public enum ShowResult { Finished, Skipped, Failed }

    public static class Ads
    {
        static bool rewardedReady = true;

        public static void SetRewardedReady(bool ready) { rewardedReady = ready; }
        public static void ShowBanner() { Debug.Log("Ads: banner shown"); }
        public static void HideBanner() { Debug.Log("Ads: banner hidden"); }
        public static void ShowInterstitial() { Debug.Log("Ads: interstitial shown"); }
        public static bool IsRewardedReady() { return rewardedReady; }
        public static void ShowRewarded(Action<ShowResult> onClosed)
        {
            Debug.Log("Ads: rewarded video shown");
            onClosed(ShowResult.Finished);
        }
    }
}
