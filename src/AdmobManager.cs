using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Kept across scene loads by the base Awake; every ad object is created once in Awake and reused
/// afterwards.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class AdmobManager : Singleton<AdmobManager>
{
    private enum EAdType
    {
        Banner,
        Medium_Reactangle,
        Full_Banner,
        Leaderboard,
        Smart_Banner,
    }

    [Header("Input Test Device Code")]
    [SerializeField]
    private string testDeviceCode;

    [Header("Determine Type and Position Of Banner")]
    [SerializeField]
    private EAdType adType;
    [SerializeField]
    private AdPosition adPosition = AdPosition.Bottom;

    [Header("AD Codes of Android")]
    [SerializeField]
    private string and_BannerAdCode;
    [SerializeField]
    private string and_InterstitialAdCode;
    [SerializeField]
    private string and_RewardvideoAdCode;

    private AdRequest request;
    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideo;

    private Action<bool> rewardCallback;
    private Action rewardLoadCallBack;

    [SerializeField]
    private Image backgroundImage;

    private bool isLoadingInterstitial;

    public bool IsBannerHidden { get; set; }

    protected override void Awake()
    {
        base.Awake();

        // One request is built here and shared by every banner, interstitial and rewarded load;
        // the test device is added only when a code is set.
        if (!string.IsNullOrEmpty(testDeviceCode))
        {
            request = new AdRequest.Builder().AddTestDevice(testDeviceCode).Build();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }

        // These calls only create the ad objects and attach handlers; nothing is fetched until
        // LoadBanner, LoadInterstitial or LoadReward is called.
        RequestBanner();
        RequestInterstitial();
        RequestRewardvideo();
    }

    #region Banner view

    /// <summary>
    /// 배너 광고를 요청
    /// </summary>
    private void RequestBanner()
    {
        // An empty ad code leaves bannerView null, and then every banner method returns early,
        // except HideBanner, which still hides the background.
        if (!string.IsNullOrEmpty(and_BannerAdCode))
        {
            // A new EAdType value needs its own case here, otherwise bannerView stays null.
            switch (adType)
            {
                case EAdType.Banner:
                    bannerView = new BannerView(and_BannerAdCode, AdSize.Banner, adPosition);
                    break;

                case EAdType.Medium_Reactangle:
                    bannerView = new BannerView(and_BannerAdCode, AdSize.MediumRectangle, adPosition);
                    break;

                case EAdType.Full_Banner:
                    bannerView = new BannerView(and_BannerAdCode, AdSize.IABBanner, adPosition);
                    break;

                case EAdType.Leaderboard:
                    bannerView = new BannerView(and_BannerAdCode, AdSize.Leaderboard, adPosition);
                    break;

                case EAdType.Smart_Banner:
                    bannerView = new BannerView(and_BannerAdCode, AdSize.SmartBanner, adPosition);
                    break;
            }
        }

        // RequestBanner runs only from Awake, so these handlers are attached once per created
        // view.
        if (bannerView != null)
        {
            // BannerView 이벤트 핸들러 등록
            // Called when the user returned from the app after an ad click.
            bannerView.OnAdClosed += HandleBannerClosed;
            // Called when an ad request failed to load.
            bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
            // Called when the ad click caused the user to leave the application.
            bannerView.OnAdLeavingApplication += HandleBannerLeavingApplication;
            // Called when an ad request has successfully loaded.
            bannerView.OnAdLoaded += HandleBannerLoaded;
            // Called when the ad is clicked.
            bannerView.OnAdOpening += HandleBannerOpened;
        }
    }

    /// <summary>
    /// 배너 광고 Load
    /// </summary>
    public void LoadBanner()
    {
        if (bannerView == null) { return; }

        bannerView.LoadAd(request);
    }

    /// <summary>
    /// 배너 광고 Show
    /// </summary>
    public void ShowBanner()
    {
        if (bannerView == null) { return; }

        bannerView.Show();

        // This must be cleared before GetBannerHeight is called below, because GetBannerHeight
        // returns 0 while the banner is marked hidden.
        IsBannerHidden = false;

        backgroundImage.rectTransform.offsetMax = new Vector2(0f, GetBannerHeight());
        backgroundImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// 배너 광고 Hide
    /// </summary>
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }

        // The background is hidden even when no banner view exists.
        backgroundImage.gameObject.SetActive(false);

        IsBannerHidden = true;
    }

    /// <summary>
    /// 배너 광고의 높이(픽셀) 얻기
    /// </summary>
    /// <returns>배너 광고 높이</returns>
    public float GetBannerHeight()
    {
        // Returns 0 both with no view and while hidden, so callers cannot tell those cases apart.
        if (bannerView != null && IsBannerHidden == false)
        {
            return bannerView.GetHeightInPixels();
        }

        return 0f;
    }

    /// <summary>
    /// 배너 광고의 높이를 스크린과 컨버스의 비례에 맞게 계산
    /// </summary>
    /// <param name="canvasHeight"></param>
    /// <returns></returns>
    public float GetBannerHeightInCanvas(float canvasHeight)
    {
        if (bannerView != null)
        {
            // Scales pixels to canvas units, ignoring IsBannerHidden; e.g. a 150 px banner, 1920
            // px screen and 1280 canvas height gives 150 * (1280 / 1920) = 100.
            return bannerView.GetHeightInPixels() * (canvasHeight / Screen.height);
        }

        return 0f;
    }

    /// <summary>
    /// 배너 물리오브젝트 파괴
    /// </summary>
    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            // Once this is null, Load and Show do nothing; only Awake calls RequestBanner, so the
            // banner cannot be brought back.
            bannerView = null;

            backgroundImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called when an ad request has successfully loaded.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleBannerLoaded(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when an ad request failed to load.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    /// <summary>
    /// Called when an ad is clicked.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleBannerOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when the user returned from the app after an ad click.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleBannerClosed(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when the ad click caused the user to leave the application.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleBannerLeavingApplication(object sender, EventArgs args)
    {
    }

    #endregion

    #region Interstitial view

    /// <summary>
    /// 전면 광고 요청
    /// </summary>
    private void RequestInterstitial()
    {
        if (!string.IsNullOrEmpty(and_InterstitialAdCode))
        {
            interstitialAd = new InterstitialAd(and_InterstitialAdCode);
        }

        if (interstitialAd != null)
        {
            interstitialAd.OnAdClosed += HandleInterstitialClosed;
            interstitialAd.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitialAd.OnAdLeavingApplication += HandleInterstitialLeavingApplication;
            interstitialAd.OnAdLoaded += HandleInterstitialLoaded;
            interstitialAd.OnAdOpening += HandleInterstitialOpened;
        }
    }

    /// <summary>
    /// 전면 광고의 Load 여부
    /// </summary>
    public void LoadInterstitial()
    {
        if (interstitialAd == null)
        {
            return;
        }

        // Set before LoadAd and cleared by the loaded and failed handlers, so
        // IsInterstitialAdReady does not start a second load while one is pending.
        isLoadingInterstitial = true;
        interstitialAd.LoadAd(request);
    }

    /// <summary>
    /// 전면 광고의 Load의 여부에 따른 실행
    /// </summary>
    /// <returns>전면 광고 요청의 성공 여부</returns>
    private bool IsInterstitialAdReady()
    {
        if (interstitialAd == null)
        {
            // This recreates the ad and attaches handlers again, for example after
            // DestroyInterstitial, but still reports not ready because nothing is loaded yet.
            RequestInterstitial();
            return false;
        }

        if (interstitialAd.IsLoaded())
        {
            return true;
        }
        // A call that finds no ad only starts a load; the ad is not shown when that load finishes,
        // so the caller must ask again.
        if (isLoadingInterstitial == false)
        {
            LoadInterstitial();
        }

        return false;
    }

    /// <summary>
    /// 전면 광고 Show
    /// </summary>
    public void ShowInterstitial()
    {
        if (IsInterstitialAdReady())
        {
            interstitialAd.Show();
        }
    }

    /// <summary>
    /// 전면 광고 물리오브젝트 파괴
    /// </summary>
    public void DestroyInterstitial()
    {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
            interstitialAd = null;
        }
    }

    /// <summary>
    /// Called when an ad request has successfully loaded.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        isLoadingInterstitial = false;
    }

    /// <summary>
    /// Called when an ad request failed to load.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isLoadingInterstitial = false;
    }

    /// <summary>
    /// Called when the ad is shown.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when the ad is closed.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Reloads right after closing so the next ShowInterstitial has an ad ready.
        LoadInterstitial();
    }

    /// <summary>
    /// Called when the ad click caused the user to leave the application.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleInterstitialLeavingApplication(object sender, EventArgs args)
    {
    }

    #endregion

    #region Rewardvideo view

    /// <summary>
    /// 보상형 광고 요청
    /// </summary>
    private void RequestRewardvideo()
    {
        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeavingApplication;
    }

    /// <summary>
    /// 보상형 광고 Load 여부
    /// </summary>
    public void LoadReward()
    {
        // With an empty code no load is ever issued, so IsLoaded never turns true here.
        if (!string.IsNullOrEmpty(and_RewardvideoAdCode))
        {
            rewardBasedVideo.LoadAd(request, and_RewardvideoAdCode);
        }
    }

    /// <summary>
    /// 보상형 광고 Load의 여부에 따른 Show여부
    /// </summary>
    /// <param name="callback">로드 된 후에 실행할 함수</param>
    /// <returns>로드 된 상태 여부</returns>
    public bool IsRewardvideoAdReady(Action callback = null)
    {
        if (callback != null)
        {
            // Callbacks pile up with += until one load completes; then all of them run once and
            // are cleared. Passing the same callback twice runs it twice.
            rewardLoadCallBack += callback;
        }

        if (rewardBasedVideo == null)
        {
            RequestRewardvideo();
            return false;
        }

        if (rewardBasedVideo.IsLoaded())
        {
            if (rewardLoadCallBack != null)
            {
                rewardLoadCallBack.Invoke();
                rewardLoadCallBack = null;
            }

            return true;
        }

        // No pending flag is kept, so every call on an unloaded ad issues another LoadAd.
        LoadReward();

        return false;
    }

    /// <summary>
    /// 광고 입장 루틴
    /// </summary>
    /// <param name="callback">광고 애니매이션 종료 후의 함수</param>
    /// <returns>보상형 광고 입장 여부</returns>
    public bool ShowReward(Action<bool> callback = null)
    {
        if (IsRewardvideoAdReady())
        {
            // Stored only when the ad is actually shown; a still-pending earlier callback is
            // replaced without being invoked.
            rewardCallback = callback;
            rewardBasedVideo.Show();

            return true;
        }
        else
        {
            LoadReward();
        }

        return false;
    }

    /// <summary>
    /// Called when an ad request has successfully loaded.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        if (rewardLoadCallBack != null)
        {
            rewardLoadCallBack();
            rewardLoadCallBack = null;
        }
    }

    /// <summary>
    /// Called when an ad request failed to load.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    /// <summary>
    /// Called when an ad is shown.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when the ad starts to play.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Called when the ad is closed.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (rewardCallback != null)
        {
            // Reports false only if the rewarded event has not already taken the callback, so each
            // shown ad invokes it at most once.
            rewardCallback.Invoke(false);
            rewardCallback = null;
        }

        // Reloads after closing so a later ShowReward can succeed.
        LoadReward();
    }

    /// <summary>
    /// Called when the user should be rewarded for viewing a video.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (rewardCallback != null)
        {
            // Cleared here so that the closed event that follows does not also report false.
            rewardCallback.Invoke(true);
            rewardCallback = null;
        }
    }

    /// <summary>
    /// Called when the ad click caused the user to leave the application.
    /// </summary>
    /// <param name="sender">보낸이</param>
    /// <param name="args">이벤트 인자 값</param>
    public void HandleRewardBasedVideoLeavingApplication(object sender, EventArgs args)
    {
    }

    #endregion
}
