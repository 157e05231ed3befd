using UnityEngine;
using AdNetwork;

/// <summary>
/// Shows the ad network's banner in play, an interstitial after every third finished level and
/// the rewarded video that pays coinsForRewarded coins.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public bool canShowBanner;
    static int finishedLevels;

    public void ShowBanner()
    {
        if (canShowBanner)
            Ads.ShowBanner();
    }

    public void HideBanner()
    {
        Ads.HideBanner();
    }

    public void AddFinishedLevel()
    {
        finishedLevels++;
        if (finishedLevels % 3 == 0)
            Ads.ShowInterstitial();
    }

    /// <summary>
    /// Returns false when no rewarded ad is ready. Coins are paid only for a video watched to the
    /// end.
    /// </summary>
    public bool ShowRewarded()
    {
        if (!Ads.IsRewardedReady())
            return false;
        Ads.ShowRewarded(result =>
        {
            if (result == ShowResult.Finished)
            {
                GameController.coins += GameController.Instance.coinsForRewarded;
                InGameController.Instance.ShowSuccessReward();
            }
        });
        return true;
    }
}
