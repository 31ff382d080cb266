// Stand-in for the MoPub ads SDK: it shows no ad and writes one line per call, naming the call and
// the ad unit, so a run shows where the game asks for ads.
using System;

public enum MoPubAdPosition
{
    TopCenter,
}

public static class MoPubAds
{
    public static string _bannerAdUnitId = "banner";
    public static string _interstitialOnSelectionId = "interstitial-on-selection";
    public static string _interstitialOnGpEndId = "interstitial-on-gameplay-end";

    public static void initBanner(string adUnitId, MoPubAdPosition position) => Say("initBanner", adUnitId + " at " + position);
    public static void loadAd(string adUnitId) => Say("loadAd", adUnitId);
    public static void showAd(string adUnitId) => Say("showAd", adUnitId);

    static void Say(string call, string adUnit) => Console.WriteLine("MoPubAds." + call + ": " + adUnit + " (no ad in this stand-in)");
}
