/*
 * Holds per-build settings in a ScriptableObject asset: which ad kinds to set up, the video
 * placement names, the Android main activity class, and the keys and ids handed to native calls.
 * MELNETO and ZYAdAggregate each load it in Awake from Resources as "AndroidBuildSetting".
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleBuildSetting : ScriptableObject
{
    public AndroidChannel m_AndroidChannel;
    //zyAdKey(运营端)
    public bool IsBanner = false;//Banner广告
    public bool IsInterstitial = false;//插屏广告
    public bool IsVideo = true;//视频广告
    public List<string> videoPlacements = new List<string>() { "视频" };
    public bool IsSplash = false;//开屏广告
    public bool IsNative = false;//原生广告位
    public string mainActivityClassName = "com.pelretec.mjsdkplugin.MainActivity";

    public string m_GameId = "YOUR_GAME_ID";//56a新接入游戏标识（h5）
    public string m_AppId = "YOUR_APP_STORE_ID";//App Store标识(ios)
    public string m_AppName = "lwzs";
    public string m_UmengKey = "YOUR_UMENG_KEY";
    //头条key
    public string m_TTKey = "";
    public string m_zyAdsKey = "YOUR_ZYADS_KEY";


    /// <summary>
    /// Copies every field from oriData into newData. videoPlacements is a reference, so afterwards
    /// both assets share one list. A new field has to be added here, or Clone leaves it unchanged
    /// in newData.
    /// </summary>
    public static void Clone(ConsoleBuildSetting oriData, ConsoleBuildSetting newData)
    {
        newData.m_GameId = oriData.m_GameId;
        newData.m_AppId = oriData.m_AppId;
        newData.m_AppName = oriData.m_AppName;
        newData.m_UmengKey = oriData.m_UmengKey;
        newData.m_AndroidChannel = oriData.m_AndroidChannel;
        newData.m_TTKey = oriData.m_TTKey;
        newData.m_zyAdsKey = oriData.m_zyAdsKey;
        newData.IsBanner = oriData.IsBanner;
        newData.IsInterstitial = oriData.IsInterstitial;
        newData.IsNative = oriData.IsNative;
        newData.IsSplash = oriData.IsSplash;
        newData.IsVideo = oriData.IsVideo;
        newData.videoPlacements = oriData.videoPlacements;
        newData.mainActivityClassName = oriData.mainActivityClassName;
    }
}
