using GoogleMobileAds.Api;

public partial class ADSManager
{
    // 하단 배너 (광고 제거를 샀으면 만들지 않는다)
    public void LineBannerCreate()
    {
        if (PlayerInfo.Instance.myData.isRemoveAds)
        {
            return;
        }
        string adUnitId;
#if UNITY_ANDROID
        adUnitId = admobbannerAndroid;
#else
        adUnitId = admobbannerIOS;
#endif
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }
}
