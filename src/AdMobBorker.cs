/*
 * Connects game code to mobile ads. Rewarded video goes through the Google Mobile Ads
 * RewardBasedVideoAd singleton, while banner and interstitial requests are forwarded to
 * GDTMobBorker.Inst. Awake makes the first instance the static Inst, keeps it across scene loads,
 * initializes the SDK and subscribes the video handlers, so video calls depend on Awake having
 * run. Callers register one Action<object> for rewards and one for banner height; each new
 * registration replaces the previous one, and CleanCallees clears both. After a reward or a close,
 * another video is requested so the next one is preloaded.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobBorker : MonoBehaviour
{
    /// <summary>
    /// APP_ID goes to MobileAds.Initialize once; VIDEO_ID is the ad unit passed to every LoadAd.
    /// </summary>
    private const string APP_ID = "YOUR_ADMOB_APP_ID";
    private const string VIDEO_ID = "YOUR_ADMOB_VIDEO_ID";
    /// <summary>
    /// Pixels. This is set to 0 on banner failure or close, and GDTMobBorker.OnBannerLoad writes
    /// its computed height here.
    /// </summary>
    public int CurBannerHeight; //当前banner高度

    /// <summary>
    /// While this is null, HandleAdLoaded reports a height of 0.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Set only by the first Awake; later instances leave it unchanged.
    /// </summary>
    public static AdMobBorker Inst { get; private set; }

    /// <summary>
    /// Holds a single listener that each ShowRewardBasedVideo call replaces; it receives the reward
    /// amount as a boxed double.
    /// </summary>
    private Action<object> OnReward;
    /// <summary>
    /// Internal so GDTMobBorker can invoke it when a banner loads; it receives the height in pixels
    /// as a boxed int.
    /// </summary>
    internal Action<object> OnBannorUpdate;

    public void Awake()
    {
        // A second instance returns here, so SDK setup and handler subscription happen once.
        if (Inst != null)
        {
            return;
        }

        Inst = this;

        DontDestroyOnLoad(gameObject);
        InitMob();

    }

    /// <summary>
    /// 初始化广告系统
    /// </summary>
    private void InitMob()
    {
        MobileAds.Initialize(APP_ID);

        // The instance is shared, so the handlers subscribed below fire for every load and show
        // made through it.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;        
    }

    /// <summary>
    /// The height reaches callee later, through GDTMobBorker.OnBannerLoad, not from this call; an
    /// empty addId is forwarded as is.
    /// </summary>
    public void RequestBanner(Action<object> callee, string addId = "")
    {
        OnBannorUpdate = callee;

        GDTMobBorker.Inst.RequestBanner(addId);
    }

    /// <summary>
    /// Registers the listener without requesting a banner.
    /// </summary>
    public void AddBannerUpdate(Action<object> callee)
    {
        OnBannorUpdate = callee;       
    }

    /// <summary>
    /// 初始化插页广告
    /// </summary>
    public void RequestInterstitial()
    {
    }

    /// <summary>
    /// 显示插页广告
    /// </summary>
    public void ShowInterstitial(string adId = "")
    {
        GDTMobBorker.Inst.ShowInterstitial(adId);
    }

    /// <summary>
    /// 申请视频广告
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        // Each load uses a fresh, empty request; its outcome only reaches the logging handlers, so
        // callers check IsVideoAvailable.
        rewardBasedVideo.LoadAd(CreateAdRequest(), VIDEO_ID);
    }

    /// <summary>
    /// 请求视频广告
    /// </summary>
    /// <param name="callee"></param>
    public void ShowRewardBasedVideo(Action<object> callee)
    {
        // The listener is stored even when no video is loaded; in that case nothing is shown and
        // the call returns silently.
        OnReward = callee;

        //加载视频奖励广告
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// 是否有视频广告
    /// </summary>
    public bool IsVideoAvailable()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    public void CleanCallees()
    {
        OnReward = null;
        OnBannorUpdate = null;
    }

    /// <summary>
    ///  下面是相应的事件处理代码，他们是调试用的，没有实际的功能。
    /// </summary>    
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    #region 横幅广告状态显示

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        if (bannerView == null)
        {
            CurBannerHeight = 0;
        }
        else
        {
            CurBannerHeight = CalcSmartBannerHeight();
        }

        // The banner path calls the listener directly, unlike the reward path, which checks for
        // null first.
        OnBannorUpdate(CurBannerHeight);

        MonoBehaviour.print("HandleAdLoaded event received");
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        CurBannerHeight = 0;
        OnBannorUpdate(CurBannerHeight);
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        CurBannerHeight = 0;
        OnBannorUpdate(CurBannerHeight);
        MonoBehaviour.print("HandleAdClosed event received");
    }

    private void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region 视频广告状态显示

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received" + args);
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Requesting on close keeps a video loaded for the next ShowRewardBasedVideo.
    /// </summary>
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");        

        RequestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The type is only logged; listeners get the amount alone.
        string type = args.Type;
        double amount = args.Amount;

        //发放奖励
        if (OnReward != null)
        {
            // The listener stays set after a reward, so a later video pays the same callee unless
            // it is replaced or cleaned.
            OnReward(amount);
        }

        RequestRewardBasedVideo();

        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion

    #region 插页广告

    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");        
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    private void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    private void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");        
    }

    #endregion

    /// <summary>
    /// Converts banner height from density-independent units to pixels at dpi/160, using
    /// screen-height thresholds scaled by the rounded density. Example: at dpi 320 the factor is 2;
    /// height 1280 is at most 1440, so this returns 50*2=100; height 1920 returns 90*2=180.
    /// </summary>
    int CalcSmartBannerHeight()
    {
        if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160f))
        {
            return (int)(32 * Screen.dpi / 160f); //]將 banner 淨高度和畫面解析度轉換為高度，以像素為單位 
        }
        if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160f))
        {
            return (int)(50 * Screen.dpi / 160f);  //]將 banner 淨高度和畫面解析度轉換為高度，以像素為單位 
        }
        return (int)(90 * Screen.dpi / 160f);  //]將 banner 淨高度和畫面解析度轉換為高度，以像素為單位 
    }
}
