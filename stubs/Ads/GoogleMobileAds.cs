// Stand-in for the Google Mobile Ads (AdMob) plugin: interstitial and banner ads that only print what they show.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class InterstitialAd
    {
        readonly string adUnitId;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Debug.Log("AdMob: interstitial loaded " + adUnitId);
    }

    // A loaded banner shows itself, as AdMob's does.
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; this.position = position; }
        public void LoadAd(AdRequest request) => Show();
        public void Show() => Debug.Log("AdMob: banner shown at " + position + " " + adUnitId);
        public void Hide() => Debug.Log("AdMob: banner hidden " + adUnitId);
    }
}
