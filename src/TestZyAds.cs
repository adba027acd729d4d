/*
 * Shows on-screen buttons that call ZYAdAggregate directly, but only when the remote config has a
 * "TestZyAds" entry. Start waits three seconds, then reads that entry from MELNETO. If the entry
 * is absent or a hide flag was saved before, Start saves the flag and destroys the component.
 * Otherwise the comma-separated entry sets which buttons OnGUI draws, behind a toggle button that
 * shows or hides them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 对于打审的测试。
/// </summary>
public class TestZyAds : MonoBehaviour
{
    /// <summary>
    /// 显示测试广告
    /// </summary>
    bool isShowTestAd = false;
    List<string> testZyTypes = new List<string>();
    IEnumerator Start()
    {
        DontDestroyOnLoad(this);
        // The delay gives MELNETO's config request time to arrive. If it has not arrived, the
        // entry reads "0", the hide flag is saved, and the buttons stay off on every later launch.
        yield return new WaitForSeconds(3);
        string jsonData = MELNETO.instance.getJsonInfo("TestZyAds");
        if (jsonData == "0"|| PlayerPrefs.GetInt("hide_test_ad") == 1)
        {
            PlayerPrefs.SetInt("hide_test_ad", 1);
            Destroy(this);
            yield break;
        }
        // ZYAdAggregate compares first_date with today's date string. "test" never matches, so
        // from the next launch its splash check treats every day as not the first.
        PlayerPrefs.SetString("first_date", "test");//测试用标识，用于跳出开屏
        // For example, "开屏,视频" yields two entries. Entries are not trimmed, so a space after a
        // comma stops a name from matching.
        testZyTypes = jsonData.Split(',').ToList();//获取测试纵益广告类型
    }

    void OnGUI()
    {
        if (testZyTypes.Count == 0) return;
        float offsetX = Screen.width / 2f - 200;
        int offsetY = 0;
        bool isShowSplash = false;
        bool isShowInterstitial = false;
        bool isShowVideo = false;
        bool isShowBanner = false;
        bool isHideBanner = false;
        GUILayout.BeginArea(new Rect(offsetX + 400, 200, 200, 100));
        bool isHideTestAdBtn = GUILayout.Button(isShowTestAd ? "隐藏测试按钮" : "显示测试按钮", GUILayout.Height(100));
        GUILayout.EndArea();
        if (testZyTypes.Contains("开屏") && isShowTestAd)
        {
            // Buttons stack in a 400-wide column centred on the screen, each 200 high with a 30
            // gap. The third shown button starts at y = 200 + 230 × 2 = 660.
            GUILayout.BeginArea(new Rect(offsetX, 200 + 230 * offsetY, 400, 200));
            isShowSplash = GUILayout.Button("显示开屏", GUILayout.Height(200));
            GUILayout.EndArea();
            offsetY++;
        }
        if (testZyTypes.Contains("插屏") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(offsetX, 200 + 230 * offsetY, 400, 200));
            isShowInterstitial = GUILayout.Button("显示插屏", GUILayout.Height(200));
            GUILayout.EndArea();
            offsetY++;
        }
        if (testZyTypes.Contains("视频") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(offsetX, 200 + 230 * offsetY, 400, 200));
            isShowVideo = GUILayout.Button("显示视频", GUILayout.Height(200));
            GUILayout.EndArea();
            offsetY++;
        }
        if (testZyTypes.Contains("横幅") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(offsetX, 200 + 230 * offsetY, 400, 200));
            isShowBanner = GUILayout.Button("显示Banner", GUILayout.Height(200));
            GUILayout.EndArea();
            offsetY++;
        }
        if (testZyTypes.Contains("横幅") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(offsetX, 200 + 230 * offsetY, 400, 200));
            isHideBanner = GUILayout.Button("隐藏Banner", GUILayout.Height(200));
            GUILayout.EndArea();
            offsetY++;
        }
        if (isShowSplash)
        {
            ZYAdAggregate.instance.ShowSplashWithZoneName("开屏");
        }
        if (isShowInterstitial)
        {
            // ShowInterstitial skips the ad for purchase users, so the saved flag is cleared for
            // this one call and then put back.
            bool backup = ZYAdAggregate.instance.IsPurchaseUser;//避免审核时购买用户为true，无法调试
            ZYAdAggregate.instance.IsPurchaseUser = false;
            ZYAdAggregate.instance.ShowInterstitial(null, "插屏");
            ZYAdAggregate.instance.IsPurchaseUser = backup;
        }
        if (isShowVideo)
        {
            ZYAdAggregate.instance.ShowVideo();
        }
        if (isShowBanner)
        {
            ZYAdAggregate.instance.ShowBanner("banner");
        }
        if (isHideBanner)
        {
            ZYAdAggregate.instance.HideBanner("banner");
        }
        if (isHideTestAdBtn)
        {
            isShowTestAd = !isShowTestAd;
        }
    }
}
