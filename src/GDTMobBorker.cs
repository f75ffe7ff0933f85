/*
 * Forwards banner and interstitial requests to the current Android activity through JNI. Its
 * ShowBannerAd and ShowInterstitialAd methods receive GdtCfg.APP_ID and the given ad id.
 * OnBannerLoad handles the banner-loaded report: it computes a pixel height, stores it in
 * AdMobBorker.Inst.CurBannerHeight and passes it to the listener AdMobBorker holds. Awake sets the
 * first instance as Inst and keeps it across scenes. AdMobBorker reaches this class only through
 * Inst, so this object must exist before those calls.
 */
using System;
using UnityEngine;

public class GDTMobBorker : MonoBehaviour
{
    private Action<object> OnReward;
    private Action<object> OnBannorUpdate;

    public static GDTMobBorker Inst { get; private set; }

    public void Awake()
    {
        if (Inst != null)
        {
            return;
        }
        Inst = this;

        DontDestroyOnLoad(gameObject);        
    }

    public void RequestBanner(string addId)
    {
        // Any JNI failure, including running off Android, is caught and only printed, so the
        // caller gets no exception.
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("ShowBannerAd", GdtCfg.APP_ID, addId); 
        }
        catch (Exception e)
        {
            print(e.Message);
        }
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
    public void ShowInterstitial(string addId)
    {
        //播放插页广告
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            //在安卓中实现ShowInterstitialAd，显示插页广告
            currentActivity.Call("ShowInterstitialAd", GdtCfg.APP_ID, addId); 
        }
        catch (Exception e)
        {
            print(e.Message);
        }
    }

    /// <summary>
    /// 申请视频广告
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        return;
    }
    
    /// <summary>
    /// 请求视频广告
    /// </summary>
    /// <param name="callee"></param>
    public void ShowRewardBasedVideo(Action<object> callee)
    {
    }    

    public void CleanCallees()
    {
    }

    #region 横幅广告状态显示

    /// <summary>
    /// 调用安卓原生java场景显示banner广告
    /// </summary>
    public void OnBannerLoad(string height)
    {        
        //显示banner的回幅度
        Debug.Log("OnBannerLoad: " + height + "mathed height:" + CalcSmartBannerHeight());        
        // Stored before the listener runs, so the listener can read CurBannerHeight; with no
        // listener (cleaned, or none set yet) only the height is kept.
        AdMobBorker.Inst.CurBannerHeight = CalcSmartBannerHeight();
        // With no listener, set or cleaned, only the stored height changes.
        if (AdMobBorker.Inst.OnBannorUpdate != null)
        {
            // The string passed by the native side is only logged; the height given to the
            // listener is recomputed from Screen.
            AdMobBorker.Inst.OnBannorUpdate(CalcSmartBannerHeight());
        }
    }

    /// <summary>
    /// Same thresholds and results as AdMobBorker.CalcSmartBannerHeight: at dpi 320, a screen
    /// height of 800 returns 64.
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
    #endregion
}
