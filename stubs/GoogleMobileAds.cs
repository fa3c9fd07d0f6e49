// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network and no ads. An ad is
// loaded once LoadAd is called, until Destroy; showing it prints one line.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("Ads: initialized for " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("Ads: interstitial " + adUnitId + " shown");
        public void Destroy() => loaded = false;
    }
}
