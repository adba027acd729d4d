/*
 * Wraps a native Android ad SDK behind one persistent MonoBehaviour, reaching it through static
 * methods of the Java ZYAGU3D class. Awake loads the build settings, may start a splash, and
 * subscribes a handler that initialises each enabled ad kind. It then runs Init to register the
 * SDK with this GameObject's name, waits for a network and requests remote configs for every zone
 * type. The private On and on handlers raise the matching public events, and a successful config
 * refresh is what triggers the per-kind init. ShowInterstitial keeps a completion callback that a
 * complete or skipped handler clears. Every method that touches the Java class skips it in the
 * Editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZYAdAggregate : MonoBehaviour
{
    public enum ZYAGAdZoneType
    {
        /// <summary>
        /// RefreshRemoteConfigs sends these numeric values, so changing a number changes what the
        /// native side is asked for.
        /// </summary>
        Banner = 1, Interstitial = 2, Video = 3, Splash = 4, Native = 5
    }

    public delegate void RefreshRemoteConfigSucccess();
    public delegate void RefreshRemoteConfigFailed(string errorMessage);
    public delegate void AdCallback(string zoneName);

    public event RefreshRemoteConfigSucccess kRefreshRemoteConfigSucccessEvent;
    public event RefreshRemoteConfigFailed kRefreshRemoteConfigFailedEvent;
    public event AdCallback kAdDisplayEvent;
    public event AdCallback kAdDisplayErrorEvent;
    public event AdCallback kAdRequestEvent;
    public event AdCallback kAdCompleteEvent;
    public event AdCallback kAdSkippedEvent;
    public event AdCallback kAdReceivedEvent;
    public event AdCallback kAdFailToReceiveEvent;
    public event AdCallback kAdClickEvent;

    ConsoleBuildSetting buildSetting;
    /// <summary>
    /// Replaced in Awake by the build settings' list, which then decides which placements InitVideo
    /// gets.
    /// </summary>
    List<string> videoPlacements = new List<string>() { "视频" };
    const string PREF_FIRST_DATE = "first_date";
    string nowDayStr = string.Empty;
    public static ZYAdAggregate instance;
    Action adCompleteCallback;
    Action adSkippedCallback;

    /// <summary>
    /// 是否是付费用户
    /// </summary>
    public bool IsPurchaseUser
    {
        // Stored as a PlayerPrefs int. A key that was never set reads 0, so the default is false.
        get { return PlayerPrefs.GetInt("is_purchase_user") == 1; }
        set { PlayerPrefs.SetInt("is_purchase_user", value ? 1 : 0); }
    }
    /// <summary>
    /// 是否为观影少用户
    /// </summary>
    public bool IsVideoLessUser
    {
        get { return PlayerPrefs.GetInt("is_video_less_user") == 1; }
        set { PlayerPrefs.SetInt("is_video_less_user", value ? 1 : 0); }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
        buildSetting = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        videoPlacements = buildSetting.videoPlacements;
        nowDayStr = DateTime.Now.ToString("yy-MM-dd");
        //保存第一次打开游戏的日期
        if (!PlayerPrefs.HasKey(PREF_FIRST_DATE))
        {
            // Written only when absent, so it keeps the date of the first launch.
            PlayerPrefs.SetString(PREF_FIRST_DATE, nowDayStr);
        }
        //判断是否需要打开开屏广告。第一次打开的当天不打开开屏广告
        if (buildSetting.IsSplash && !string.Equals(PlayerPrefs.GetString(PREF_FIRST_DATE), nowDayStr))
        {
            if (!IsPurchaseUser && IsVideoLessUser) instance.ShowSplashWithZoneName("开屏");
        }

        // Subscribed before the refresh coroutine starts, so the handler is in place when
        // OnRefreshRemoteConfigSucccess raises the event. Each enabled kind is then initialised,
        // with video initialised once per placement.
        kRefreshRemoteConfigSucccessEvent += () =>
        {
            if (buildSetting.IsBanner) instance.InitBanner();
            if (buildSetting.IsInterstitial) instance.InitInterstitial();
            if (buildSetting.IsVideo) foreach (var placement in videoPlacements) instance.InitVideo(placement);
            if (buildSetting.IsNative) instance.InitNative();
        };
        Init();
        StartCoroutine(RefreshRemoteConfigCoroutine());
    }

    IEnumerator RefreshRemoteConfigCoroutine()
    {
        // Polls once a second until some network is reachable, then requests configs for all five
        // zone types. In the Editor that request returns early.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(1);
        }
        RefreshRemoteConfigs(ZYAGAdZoneType.Banner, ZYAGAdZoneType.Interstitial, ZYAGAdZoneType.Video, ZYAGAdZoneType.Splash, ZYAGAdZoneType.Native);
    }

    #region Entrance

    /// <summary>
    /// 初始化
    /// 
    /// 参数1：zyadsKey
    /// gameObjectName：用于该发广告事件回调的gameObject名称
    /// </summary>
    public void Init()
    {
        if (Application.isEditor) return;

        string zyadsKey = buildSetting.m_zyAdsKey;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        string[] allPlatformClasses = {
            "com.zongyi.zyadaggregate.zyagtencent.ZYAGAdPlatformTencent",
            "com.zongyi.zyadaggregate.zyagcommonapi.ZYAGAdPlatformCommonApi",
            "com.zongyi.zyadaggregate.zyagtoutiao.ZYAGAdPlatformTouTiao",
            "com.zongyi.zyadaggregate.zyagtencent.ZYAGAdPlatformNativeTencent",
            "com.zongyi.zyadaggregate.zyagtoutiao.ZYAGAdPlatformVideoInterstitialTouTiao",
        };
        // The GameObject name is handed to the native init, and registerClasses gets all platform
        // class names in one comma-joined string.
        jc.CallStatic("init", zyadsKey, this.name);
        jc.CallStatic("registerClasses", string.Join(",", allPlatformClasses));
    }

    public void RefreshRemoteConfigs(params ZYAGAdZoneType[] zoneTypes)
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        // Each zone type is sent as its numeric value, so Banner and Video become "1,3".
        int[] zoneTypeInts = new int[zoneTypes.Length];
        for (int i = 0; i < zoneTypes.Length; i++)
        {
            zoneTypeInts[i] = (int)zoneTypes[i];
        }
        jc.CallStatic("refreshRemoteConfigs", string.Join(",", zoneTypeInts));
    }

    void OnRefreshRemoteConfigSucccess()
    {
        if (kRefreshRemoteConfigSucccessEvent != null)
            kRefreshRemoteConfigSucccessEvent();
    }

    void OnRefreshRemoteConfigFailed(string errorMessage)
    {
        if (kRefreshRemoteConfigFailedEvent != null)
            kRefreshRemoteConfigFailedEvent(errorMessage);
    }

    //广告回调函数：
    void OnAdDisplay(string zoneName)
    {
        if (kAdDisplayEvent != null)
            kAdDisplayEvent(zoneName);
    }

    void onAdDisplayError(string zoneName)
    {
        if (kAdDisplayErrorEvent != null)
            kAdDisplayErrorEvent(zoneName);
    }

    void OnAdRequest(string zoneName)
    {
        if (kAdRequestEvent != null)
            kAdRequestEvent(zoneName);
    }

    void onAdComplete(string zoneName)
    {
        // Raises the event, then fires the stored completion callback. Both callbacks are cleared
        // afterwards, so each show reports at most once and a later skip finds nothing to fire. If
        // a callback throws, the clearing lines are not reached.
        if (kAdCompleteEvent != null)
            kAdCompleteEvent(zoneName);
        //回调播放成功
        if (adCompleteCallback != null) adCompleteCallback();
        adCompleteCallback = null;
        adSkippedCallback = null;
    }

    void onAdSkipped(string zoneName)
    {
        // Only the skip callback fires here before both are cleared, so a skipped ad never reaches
        // the completion callback.
        if (kAdSkippedEvent != null)
            kAdSkippedEvent(zoneName);
        //跳过视频后没有获得奖励，只调用跳过回调
        if (adSkippedCallback != null) adSkippedCallback();
        adCompleteCallback = null;
        adSkippedCallback = null;
    }

    void OnAdReceived(string zoneName)
    {
        if (kAdReceivedEvent != null)
            kAdReceivedEvent(zoneName);
    }

    void OnFailToReceiveAd(string zoneName)
    {
        if (kAdFailToReceiveEvent != null)
            kAdFailToReceiveEvent(zoneName);
    }

    void OnAdClicked(string zoneName)
    {
        if (kAdClickEvent != null)
            kAdClickEvent(zoneName);
    }

    #endregion

    #region Banner

    public void InitBanner(string zoneName = "banner")
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("initBanner", zoneName);
    }

    public void ShowBanner(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            Debug.Log("显示banner");
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("showBannner", zoneName);
    }

    public void HideBanner(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            Debug.Log("隐藏banner");
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("hideBanner", zoneName);
    }

    public void SetBannerAutoRefresh(string zoneName, bool autoRefresh)
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("setBannerAutoRefresh", zoneName, autoRefresh);
    }

    public void BannerManualRefresh(string zoneName = "banner")
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("bannerManualRefresh", zoneName);
    }
    #endregion

    #region Interstitial

    public void InitInterstitial(string zoneName = "插屏")
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("initInterstitial", zoneName);
    }

    public void ShowInterstitial(Action complete = null, string zoneName = "插屏")
    {
        // The callback is stored before the checks. In the Editor or for purchase users no ad is
        // requested, and the callback runs at once and is cleared. Otherwise it waits for
        // onAdComplete.
        adCompleteCallback = complete;
        if (Application.isEditor || IsPurchaseUser)
        {
            if (adCompleteCallback != null) adCompleteCallback();
            adCompleteCallback = null;
            Debug.LogWarning("显示插屏！");
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("showInterstitial", zoneName);
    }

    /// <summary>
    /// The Editor always reports an interstitial as available.
    /// </summary>
    public bool IsInterstitialAvaliable(string zoneName = "插屏")
    {
        if (Application.isEditor)
        {
            return true;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        return jc.CallStatic<bool>("isInterstitialAvalible", zoneName);
    }

    #endregion

    #region Video

    public void InitVideo(string zoneName = "视频")
    {
        if (Application.isEditor) return;
        AndroidJavaClass jc = new AndroidJavaClass("com.zongyi.zyadaggregate.unity.ZYAGU3D");
        jc.CallStatic("initVideo", zoneName);
    }

    public void ShowVideo(Action complete = null, Action skipped = null, string zoneName = "")
    {
        if (complete != null) complete();
    }

    public bool IsVideoAvaliable(string zoneName = "")
    {
        return true;
    }
    #endregion

    #region Native

    public void InitNative(string zoneName = "原生")
    {
        if (Application.isEditor) return;
    }

    public bool IsNativeAvaliable(string zoneName)
    {
        return true;
    }

    public string GetNativeImageUrl(string zoneName = "原生")
    {
        return null;
    }

    public string GetNativeTitle(string zoneName = "原生")
    {
        return null;
    }

    public string GetNativeDesc(string zoneName = "原生")
    {
        return null;
    }

    public void NativeReportClick(string zoneName = "原生")
    {
    }

    public void NativeReportDisplay(string zoneName = "原生")
    {
    }

    #endregion

    //显示开屏广告
    public void ShowSplashWithZoneName(string zoneName = "开屏")
    {
        if (Application.isEditor) return;
        // Starts the splash through the static initActivity, passing the current activity, the ads
        // key and the main activity class named in the build settings. That class must exist in
        // the Android build.
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jc2 = new AndroidJavaClass("com.dorvodor.adzone.SplashActivity");//开屏活动
        AndroidJavaClass mainActivityClass = new AndroidJavaClass(buildSetting.mainActivityClassName);
        jc2.CallStatic("initActivity", currentActivity, buildSetting.m_zyAdsKey, mainActivityClass);
    }
}
