using System;
using UnityEngine;
using GoogleMobileAds.Api;

public partial class ADSManager : MonoBehaviour
{
    private static ADSManager sInstance = null;
    public static ADSManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("@ADSManager");
                sInstance = go.AddComponent<ADSManager>();
                DontDestroyOnLoad(go);
            }
            return sInstance;
        }

        private set
        {
        }
    }

    public GoogleAnalyticsV3 analytics;
    // Supersonic:Advertising SDK real app ID
    public const string SuperSonicIOS = "YOUR_SUPERSONIC_IOS_APP_KEY";
    public const string SuperSonicAndroid = "YOUR_SUPERSONIC_ANDROID_APP_KEY";
    // Admob
    InterstitialAd interstitial;
    public const string admobIOS = "YOUR_ADMOB_INTERSTITIAL_IOS_ID";
    public const string admobAndroid = "YOUR_ADMOB_INTERSTITIAL_ANDROID_ID";
    private BannerView bannerView;
    public const string admobbannerIOS = "YOUR_ADMOB_BANNER_IOS_ID";
    public const string admobbannerAndroid = "YOUR_ADMOB_BANNER_ANDROID_ID";

    private bool isRewardRespawn = false;
    private bool isSeeVideoToTheEnd = false;        // video를 끝까지 시청해서 상을 주려면 필요!
    private REWAREDTYPE rewardVideoType;
    private string uniqueUserId;    // Android, iOS 모두 지원 (Start에서 읽음)
    private string superSonicAppKey;

    private int interstitialCount = 3;
    #region video reward & pasue bgm
    private float prevTimeScale;
    private float prevBGMvolume;
    #endregion
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        if (analytics != null)
        {
            analytics.StartSession();
        }
        Supersonic.Agent.start();      // 수퍼소닉:Avertising 시작!

        RequestInterstitial();

        #region Rewatd Video
        // - <ADD> 리워드 영상 이벤트 리스너 등록 
        // Rewarded Video Event
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;       //비디오가 끝난 뒤를 계속 체크해야한다! 그래서 끝난부분이 아니라 Close 시점에서 확인한다.

        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;

        // init rewarded video
        uniqueUserId = SystemInfo.deviceUniqueIdentifier;
#if UNITY_ANDROID
        superSonicAppKey = SuperSonicAndroid;
#else
        superSonicAppKey = SuperSonicIOS;
#endif
        Supersonic.Agent.initRewardedVideo(superSonicAppKey, uniqueUserId);
        #endregion

        LineBannerCreate();
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        LineBannerOff();
    }

    public void LineBannerOff()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    void OnLevelWasLoaded()
    {
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            Supersonic.Agent.onPause();
        }
        else
        {
            Supersonic.Agent.onResume();
        }
    }

    public void ShowRewardVideo()
    {
        Debug.Log("Call rewardVideo");

        prevBGMvolume = BGMManager.Instance.masterVolume;
        BGMManager.Instance.masterVolume = 0f;
        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            // 비디오가 준비 완료! 영상 보여주기
            Supersonic.Agent.showRewardedVideo();
        }
        else
        {
            // 준비가 안되서 다시 init 하고 영상보여주기
            Supersonic.Agent.initRewardedVideo(superSonicAppKey, uniqueUserId);
            Supersonic.Agent.showRewardedVideo();
        }
    }
    /// <summary>
    /// RewardedVideoAdOpenedEvent의 비디오를 다 보았다고 처리를 해줌 <function>onReward</function>와 같다고보면됨
    /// </summary>
    /// <param name="placement"> 리워드의 상세정보</param>
    private void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        Debug.Log("ready reward");
        isSeeVideoToTheEnd = true;
    }

    private void RewardedVideoAdClosedEvent()
    {
        Debug.Log("video close");
        BGMManager.Instance.masterVolume = prevBGMvolume;
        // 끝까지 본 영상만 보상
        if (isSeeVideoToTheEnd)
        {
            isSeeVideoToTheEnd = false;
            Debug.Log("onReward call");
            UIManager.Instance.ShowCoinADSuccess();
        }
    }

    private void RewardedVideoInitSuccessEvent()
    {
        // result : SUCCESS!
        Debug. Log("RewardedVideoInitSuccessEvent");
    }

    private void RewardedVideoInitFailEvent(SupersonicError error)
    {
        // 연결이 실패하였다.
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() +
            ", description : " + error.getDescription());
    }

    private void RewardedVideoAdOpenedEvent()
    {
        // 비디오 시작 준비 완료
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    private void VideoAvailabilityChangedEvent(bool available)
    {
    }

    /// <summary>
    /// ON VIDEO START EVENT RECEIVED
    /// </summary>
    private void VideoStartEvent()
    {
        Debug.Log("VideoStartEvent");
        //music off 부탁
        BGMManager.Instance.PauseBGM();
    }

    /// <summary>
    /// ON VIDEO END EVENT RECEIVED
    /// </summary>
    private void VideoEndEvent()
    {
        Debug.Log("VideoEndEvent");
        BGMManager.Instance.masterVolume = prevBGMvolume;
        BGMManager.Instance.UnPauseBGM();
    }
    #region Admob
    public void RequestInterstitial()
    {
        string adUnitId;
#if UNITY_ANDROID
        adUnitId = admobAndroid;
#else
            adUnitId = admobIOS;
#endif
        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
    #endregion

    void OnApplicationQuit()
    {
    }
}
