using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The jobs on Android, through the phone's stand-ins.</summary>
public class PhoneTests : GameTest
{
    /// <summary>
    /// These prefixes are printed before calls on MainActivity and on ZYAGU3D.
    /// </summary>
    const string Activity = "android: com.pelretec.mjsdkplugin.MainActivity.";
    const string Sdk = "android: com.zongyi.zyadaggregate.unity.ZYAGU3D.";

    [Fact]
    public void SdkBridgeInitsTheSdksAndSendsTheRegisterEventOncePerInstall()
    {
        Launch(RuntimePlatform.Android);
        Do("wait 0.1");
        Assert.Contains(Activity + "MJ_initUmeng(YOUR_UMENG_KEY, TapTap)", Output);
        Assert.Contains(Activity + "MJ_init56a(YOUR_GAME_ID, YOUR_APP_STORE_ID)", Output);
        Assert.Contains(Activity + "MJ_initTT(, TapTap, lwzs)", Output);
        Assert.Equal(1, Count("MJ_TTeventRegister(lwzs)"));
        // PlayerPrefs survive the relaunch, since only GameTest's constructor clears them. The
        // register event is therefore not sent a second time.
        Launch(RuntimePlatform.Android);
        Do("wait 0.1");
        Assert.Equal(1, Count("MJ_TTeventRegister(lwzs)"));
    }

    [Fact]
    public void ShareAndAppraiseAnswerThroughTheirCallbacks()
    {
        Launch(RuntimePlatform.Android);
        int shared = 0, rated = 0;
        MELNETO.instance.share(() => shared++, "shot.png");
        MELNETO.instance.appraise(() => rated++);
        // Neither callback runs during the call itself. Each runs once after the next frame.
        Assert.Equal((0, 0), (shared, rated));
        Do("wait 0.1");
        Assert.Equal((1, 1), (shared, rated));
        Assert.Contains(Activity + "MJ_toolShare(shot.png, MELNETO, ShareCompleteCallback)", Output);
        // No config was served, so the rating URL reads "0" on the default TapTap channel.
        Assert.Contains(Activity + "MJ_toolAppraise(com.taptap, 0, MELNETO, AppraiseCompleteCallback)", Output);
    }

    [Fact]
    public void EventsCarryTheirParametersAndTheToastShows()
    {
        Launch(RuntimePlatform.Android);
        MELNETO.instance.Send56aEvent("level", new KeyValuePair<string, int>("stage", 3), new KeyValuePair<string, int>("hints", 2));
        // The parameters are joined as "&key=value" in the order they are given.
        Assert.Contains(Activity + "MJ_send56aEvent(level, &stage=3&hints=2)", Output);
        MELNETO.ShowAndroidToast("saved");
        Assert.Contains("toast: saved", Output);
    }

    [Fact]
    public void SplashWaitsForALaterDayAndShowsOnlyToVideoLessNonPayingUsers()
    {
        // With no first_date there is no splash. An earlier first_date brings the splash for a
        // video-less user. Once is_purchase_user is set, no further splash appears, so the count
        // stays at 1.
        PlayerPrefs.SetInt("is_video_less_user", 1);
        Launch(RuntimePlatform.Android, s => s.IsSplash = true);
        Assert.DoesNotContain("SplashActivity", Output);
        PlayerPrefs.SetString("first_date", "20-01-01");
        Launch(RuntimePlatform.Android, s => s.IsSplash = true);
        Assert.Contains("SplashActivity.initActivity(com.pelretec.mjsdkplugin.MainActivity, YOUR_ZYADS_KEY, com.pelretec.mjsdkplugin.MainActivity)", Output);
        PlayerPrefs.SetInt("is_purchase_user", 1);
        Launch(RuntimePlatform.Android, s => s.IsSplash = true);
        Assert.Equal(1, Count("SplashActivity"));
    }

    [Fact]
    public void ConfigRefreshCreatesTheAdUnitsTheSettingsTurnOn()
    {
        Launch(RuntimePlatform.Android);
        // The refresh is printed at launch, but the interstitial becomes available only after a
        // frame. The default settings create the video unit but no banner.
        Assert.Contains(Sdk + "refreshRemoteConfigs(1,2,3,4,5)", Output);
        Assert.False(ZYAdAggregate.instance.IsInterstitialAvaliable());
        Do("wait 0.1");
        Assert.True(ZYAdAggregate.instance.IsInterstitialAvaliable());
        Assert.Contains(Sdk + "initVideo(视频)", Output);
        Assert.DoesNotContain("initBanner", Output);
    }

    [Fact]
    public void InterstitialCallsBackOnCompletionAndAtOnceForPayingUsers()
    {
        Launch(RuntimePlatform.Android);
        var events = new List<string>();
        ZYAdAggregate.instance.kAdDisplayEvent += zone => events.Add("display " + zone);
        ZYAdAggregate.instance.kAdCompleteEvent += zone => events.Add("complete " + zone);
        int done = 0;
        // The callback runs after the display and complete events. For a paying user it runs at
        // once, without a second SDK call.
        ZYAdAggregate.instance.ShowInterstitial(() => done++);
        Assert.Equal(0, done);
        Do("wait 0.1");
        Assert.Equal(1, done);
        Assert.Equal(new[] { "display 插屏", "complete 插屏" }, events);
        ZYAdAggregate.instance.IsPurchaseUser = true;
        ZYAdAggregate.instance.ShowInterstitial(() => done++);
        Assert.Equal(2, done);
        Assert.Equal(1, Count(Sdk + "showInterstitial"));
    }

    [Fact]
    public void SkippingClearsTheCompletionCallback()
    {
        Launch(RuntimePlatform.Android);
        int done = 0, skipped = 0;
        ZYAdAggregate.instance.kAdSkippedEvent += zone => skipped++;
        ZYAdAggregate.instance.ShowInterstitial(() => done++);
        // The skip message fires the skipped event and drops the pending completion callback, so
        // done stays 0.
        Do("send ZYAdAggregate onAdSkipped 插屏", "wait 0.1");
        Assert.Equal((0, 1), (done, skipped));
    }

    [Fact]
    public void HintStepsShowAgainAfterARelaunch()
    {
        Launch(RuntimePlatform.Android);
        // Two videos are counted on stage 3 before the relaunch. After the relaunch and a second
        // of waiting, Step3.2 is shown again.
        Do("fsm Stage Stage Array Local 3", "show HelpPlane", "click voidButton", "click voidButton");
        Launch(RuntimePlatform.Android);
        Do("fsm Stage Stage Array Local 3", "show HelpPlane", "wait 1.1");
        Assert.True(Obj("Step3.2").activeSelf);
        Assert.DoesNotContain("error: ", Output);
    }
}
