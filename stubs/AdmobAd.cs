// Stand-in for the AdMob ad plugin: it prints what was asked for and counts it; no ad is shown.
using System;

public class AdmobAd
{
    public enum BannerAdType { SmartBanner }
    public enum AdLayout { Bottom }

    static readonly AdmobAd instance = new AdmobAd();
    public int banners, interstitials;

    public static AdmobAd Instance() => instance;

    public void LoadBannerAd(BannerAdType type, AdLayout layout)
    {
        banners++;
        Console.WriteLine("ad: banner " + type + " " + layout);
    }

    public void LoadInterstitialAd()
    {
        interstitials++;
        Console.WriteLine("ad: interstitial");
    }
}
