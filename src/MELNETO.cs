/*
 * Bridges game code to the Android activity for analytics events, sharing and rating, and fetches
 * a remote JSON config. Awake makes this the persistent static instance, loads the build settings,
 * takes the current Android activity and runs Init. Init passes the keys to the activity's init
 * methods and starts Request56aJson when a network is reachable. The fetched object is read later
 * through getJsonInfo, which appraise and TestZyAds use. share and appraise store a callback and
 * hand the native side this GameObject's name with a method name, so it can reach
 * ShareCompleteCallback or AppraiseCompleteCallback.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class MELNETO : MonoBehaviour
{
    public static MELNETO instance;
    /// <summary>
    /// Starts with no keys, so getJsonInfo answers "0" for every key until Request56aJson completes
    /// and replaces this object.
    /// </summary>
    JsonData mjJsonData = new JsonData();
    /// <summary>
    /// Set only on Android, and every method that uses it checks for Android first.
    /// </summary>
    AndroidJavaObject currentActivity;
    ConsoleBuildSetting buildSetting;
    Action shareCompleteCallback;
    Action appraiseCompleteCallback;
    void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
        buildSetting = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        Init();
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_initUmeng", buildSetting.m_UmengKey, buildSetting.m_AndroidChannel.ToString());
            currentActivity.Call("MJ_init56a", buildSetting.m_GameId, buildSetting.m_AppId);
            currentActivity.Call("MJ_initTT", buildSetting.m_TTKey, buildSetting.m_AndroidChannel.ToString(), buildSetting.m_AppName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }

        //获取56a游戏json信息
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Request56aJson();
        }
    }

    /// <summary>
    /// Sends the registration event only once per install: once the "TTRegister" key exists, the
    /// coroutine ends at once. The key is saved before the call, so a call that fails is not
    /// repeated on a later launch.
    /// </summary>
    IEnumerator Start()
    {
        if (PlayerPrefs.HasKey("TTRegister")) yield break;
        yield return new WaitForEndOfFrame();
        PlayerPrefs.SetInt("TTRegister", 1);
        instance.TTeventRegister(buildSetting.m_AppName);
    }

    async void Request56aJson()
    {
        try
        {
            // Any platform other than iPhone, the Editor included, asks for the "a" config.
            string type = Application.platform == RuntimePlatform.IPhonePlayer ? "i" : "a";
            using HttpClient httpClient = new HttpClient();
            string url = "http://config.example/capi/config?gameid=" + buildSetting.m_GameId + "&type=" + type;
            using HttpResponseMessage response = await httpClient.GetAsync(url);
            string content = await response.Content.ReadAsStringAsync();
            // When errno is 100, only the "info" object is kept. For other codes the whole
            // response stays, and getJsonInfo looks up its top-level keys. A missing or
            // non-integer errno throws into the catch after mjJsonData has already been replaced.
            mjJsonData = JsonMapper.ToObject(content);
            if ((int)mjJsonData["errno"] == 100)
            {
                mjJsonData = mjJsonData["info"];
            }
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }

    #region 上报56a事件

    /// <summary>
    /// 上报56a广告事件
    /// </summary>
    /// <param name="msg1">广告事件</param>
    /// <param name="msg2">广告位置</param>
    public void Send56aEvent(string msg1, string msg2)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_send56aEvent", msg1, msg2);
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("发送56aEvent!Id:" + msg1 + ",param:" + msg2);
        }
    }

    /// <summary>
    /// Turns the pairs into one query-like string: pairs (lv, 3) and (star, 2) give
    /// "&amp;lv=3&amp;star=2", and no pairs give an empty string. That string goes to the
    /// two-string overload.
    /// </summary>
    public void Send56aEvent(string eveId, params KeyValuePair<string, int>[] paramValuePair)
    {
        StringBuilder sb = new StringBuilder();
        foreach(var d in paramValuePair)
        {
            sb.Append(string.Format("&{0}={1}", d.Key, d.Value));
        }
        Send56aEvent(eveId, sb.ToString());
    }

    #endregion

    /// <summary>
    /// 获取56a游戏json
    /// </summary>
    /// <param name="key">key</param>
    public string getJsonInfo(string key)
    {
        // Returns "0" for a missing key, which TestZyAds reads as "no entry". A stored value is
        // returned in its ToString form.
        if (((IDictionary)mjJsonData).Contains(key))
        {
            return mjJsonData[key].ToString();
        }
        return "0";
    }

    /// <summary>
    /// 头条事件上报
    /// </summary>
    /// <param name="value">用户设置</param>
    public void TTeventRegister(string value)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_TTeventRegister", value);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public void TTeventPurchase(string type, string name, string ID, int number, long amount)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_TTeventPurchase", type, name, ID, number, amount);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public void TTeventUpdateLevel(int level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_TTeventUpdateLevel", level);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public void TTevent(string strEvent, string param, string value)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_TTevent", strEvent, param, value);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="complete">回调</param>
    /// <param name="imgPath">图片本地地址</param>
    public void share(Action complete, string imgPath)
    {
        shareCompleteCallback = complete;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Passes this GameObject's name and the callback method name so the native side can
            // call ShareCompleteCallback.
            currentActivity.Call("MJ_toolShare", imgPath, name, "ShareCompleteCallback");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public void ShareCompleteCallback(string msg)
    {
        Debug.Log("MJ_Unity ShareCompleteCallback");
        if (shareCompleteCallback != null)
        {
            shareCompleteCallback();
        }
    }

    /// <summary>
    /// 评价
    /// </summary>
    /// <param name="complete">回调</param>
    public void appraise(Action complete)
    {
        appraiseCompleteCallback = complete;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Defaults to the TapTap package and URL key. Only HaoYou switches both, and any other
            // channel keeps the defaults. The rating URL comes from the remote config, or is "0"
            // if absent.
            string storePackageName = "com.taptap";
            string key = "rate_url_taptap";
            switch (buildSetting.m_AndroidChannel)
            {
                case AndroidChannel.TapTap:
                    storePackageName = "com.taptap";
                    key = "rate_url_taptap";
                    break;
                case AndroidChannel.HaoYou:
                    storePackageName = "com.xmcy.hykb";
                    key = "rate_url_haoyou";
                    break;
            }
            currentActivity.Call("MJ_toolAppraise", storePackageName, getJsonInfo(key), name, "AppraiseCompleteCallback");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    public void AppraiseCompleteCallback(string msg)
    {
        Debug.Log("MJ_Unity AppraiseCompleteCallback");
        if (appraiseCompleteCallback != null)
        {
            appraiseCompleteCallback();
        }
    }

    /// <summary>
    /// ios需求：获取下方banner高度
    /// </summary>
    /// <returns></returns>
    public float getBottomHeight()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        return 0;
    }

    /// <summary>
    /// Static and independent of instance, so it works before Awake. Off Android it only logs. On
    /// Android it builds the toast inside runOnUiThread, since Android widgets must be touched from
    /// the UI thread.
    /// </summary>
    public static void ShowAndroidToast(string msg)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.Log(msg);
            return;
        }
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaRunnable run = () =>
        {
            //调用Toast
            toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, msg, toastClass.GetStatic<int>("LENGTH_LONG")).Call("show");
        };
        currentActivity.Call("runOnUiThread", run);
    }
}
