// Stand-ins for the ad services: Unity Ads (Advertisement, ShowResult) and the ad wrappers
// VideoAdsManager, Plugin.AdmobController and WindowsGateway. No network and nothing is shown; the
// rewarded ad is always ready and reports Finished.
using System;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool IsReady() => true;
    }
}

namespace Plugin
{
    public class AdmobController
    {
        public static AdmobController instance = new AdmobController();
        public void showInterstitial() { }
    }
}

public enum TypeAds { SaveMe }

public class VideoAdsManager
{
    public void ShowAd(TypeAds type, Action<ShowResult> callback) => callback(ShowResult.Finished);
}

public static class WindowsGateway
{
    public static void ShowInterstitial() { }
}
