// Stand-in for the phone's Java side that the game reaches through AndroidJavaClass: the Unity player and
// its activity (the MJ_* SDK calls), the ad aggregator SDK, the splash activity and the toast. Where the
// game waits for an answer, they answer through UnitySendMessage, which reaches the named object in the
// next frame, as on the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Android
{
    public static class Java
    {
        /// <summary>Java class name to its stand-in; the host adds the activity under the settings' class name.</summary>
        public static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayer),
            ["com.zongyi.zyadaggregate.unity.ZYAGU3D"] = typeof(ZYAGU3D),
            ["com.dorvodor.adzone.SplashActivity"] = typeof(SplashActivity),
            ["android.widget.Toast"] = typeof(Toast),
        };

        internal static Type Find(string className) =>
            Classes.TryGetValue(className, out var type) ? type : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);

        internal static string NameOf(Type type) => Classes.First(c => c.Value == type).Key;
    }

    public class UnityPlayer
    {
        public static UnityActivity currentActivity = new UnityActivity();

        public static void UnitySendMessage(string objectName, string methodName, string message) => Engine.Post(() =>
        {
            Engine.Print($"android -> {objectName}.{methodName}({message})");
            var target = GameObject.Find(objectName);
            if (target == null) Debug.LogError("UnitySendMessage: no active object " + objectName);
            else target.SendMessage(methodName, message);
        });
    }

    /// <summary>The game's activity: the analytics and SDK calls are taken as printed; share and rating answer their callback.</summary>
    public class UnityActivity
    {
        public void MJ_initUmeng(string key, string channel) { }
        public void MJ_init56a(string gameId, string appId) { }
        public void MJ_initTT(string key, string channel, string appName) { }
        public void MJ_send56aEvent(string eventId, string param) { }
        public void MJ_TTeventRegister(string value) { }
        public void MJ_TTeventPurchase(string type, string name, string id, int number, long amount) { }
        public void MJ_TTeventUpdateLevel(int level) { }
        public void MJ_TTevent(string strEvent, string param, string value) { }
        public void MJ_toolShare(string imgPath, string objectName, string method) => UnityPlayer.UnitySendMessage(objectName, method, "");
        public void MJ_toolAppraise(string storePackage, string url, string objectName, string method) => UnityPlayer.UnitySendMessage(objectName, method, "");
        public void runOnUiThread(AndroidJavaRunnable run) => run();
    }

    /// <summary>The ad aggregator SDK: zones become available once initialised; an interstitial plays to its end.</summary>
    public class ZYAGU3D
    {
        static string callbackObject;
        static readonly HashSet<string> zones = new HashSet<string>();

        public static void init(string key, string objectName)
        {
            callbackObject = objectName;
            zones.Clear();
        }

        public static void registerClasses(string classNames) { }
        public static void refreshRemoteConfigs(string zoneTypes) => UnityPlayer.UnitySendMessage(callbackObject, "OnRefreshRemoteConfigSucccess", "");
        public static void initBanner(string zoneName) => zones.Add(zoneName);
        public static void showBannner(string zoneName) { }
        public static void hideBanner(string zoneName) { }
        public static void setBannerAutoRefresh(string zoneName, bool autoRefresh) { }
        public static void bannerManualRefresh(string zoneName) { }
        public static void initInterstitial(string zoneName) => zones.Add(zoneName);

        public static void showInterstitial(string zoneName)
        {
            UnityPlayer.UnitySendMessage(callbackObject, "OnAdDisplay", zoneName);
            UnityPlayer.UnitySendMessage(callbackObject, "onAdComplete", zoneName);
        }

        public static bool isInterstitialAvalible(string zoneName) => zones.Contains(zoneName);
        public static void initVideo(string zoneName) => zones.Add(zoneName);
    }

    public class SplashActivity
    {
        public static void initActivity(object activity, string zyAdsKey, Type mainActivityClass) { }
    }

    public class Toast
    {
        public static int LENGTH_LONG = 1;
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast makeText(object context, string text, int duration) => new Toast(text);
        public void show() => Engine.Print("toast: " + text);
    }
}
