// Stand-ins for the ad plug-ins, CallAdmob (off Android) and CallGDT (on Android): there is no ad
// network here, so each prints which ad would show, and no rewarded video is ever ready.
using UnityEngine;

public class CallAdmob
{
    public static readonly CallAdmob Instance = new CallAdmob();

    public void showInterstitial()
    {
        Debug.Log("ad: Admob interstitial");
    }

    public bool isRewardedVideoReady()
    {
        return false;
    }

    public void showRewardedVideo()
    {
        Debug.Log("ad: Admob rewarded video");
    }
}

public class CallGDT
{
    public static readonly CallGDT Instance = new CallGDT();

    public void ShowCP()
    {
        Debug.Log("ad: GDT interstitial");
    }
}
