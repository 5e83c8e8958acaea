// Stand-in for the ad network: a rewarded video is always loaded and, when shown, counts as watched to the end;
// nothing is shown or fetched.
using UnityEngine;

public class AdsManager
{
    public static AdsManager _inst = new AdsManager();

    public bool isRewardLoaded = true;
    public bool isVideoFailed;
    public int Basic_Form;
    private bool isRewarded;

    public bool IsRewardVideoLoaded()
    {
        return isRewardLoaded;
    }

    public void ShowRewardVideo(int form)
    {
        Basic_Form = form;
        isRewarded = true;
        Debug.Log("AdsManager rewarded video " + form + " watched");
    }

    /// <summary>
    /// True once for each video watched to the end.
    /// </summary>
    public bool IsGetReward()
    {
        bool reward = isRewarded;
        isRewarded = false;
        return reward;
    }

    public void ShowInterstitialAd(ShowAdType type)
    {
        Debug.Log("AdsManager interstitial " + type);
    }
}
