/*
 * Tests that serve a remote config through GameTest.Serve, launch the scene and check what the
 * game reads with MELNETO.instance.getJsonInfo, and what the review panel, the rating prompt and
 * the appraise call do with the config's keys. Each test first waits with RunUntil until the fetch
 * has come, then drives input lines with Do and checks the console output and PlayerPrefs. A key
 * that is not there, or a request that failed, reads as "0".
 */
using UnityEngine;
using Xunit;

/// <summary>The remote config from the config server, and the jobs that read it.</summary>
public class ConfigTests : GameTest
{
    [Fact]
    public void ConfigInfoIsUnwrappedOnErrno100()
    {
        Serve("{\"rrr\":1}");
        Launch();
        RunUntil(() => MELNETO.instance.getJsonInfo("rrr") == "1");
        // Once the reply has been unwrapped, errno reads "0" even though the config's own keys can
        // be read.
        Assert.Equal("0", MELNETO.instance.getJsonInfo("errno"));
    }

    [Fact]
    public void AnotherReplyKeepsTheTopLevelAndAFailedRequestLeavesZero()
    {
        Serve("{\"rrr\":1}");
        // Serve files the config only under YOUR_GAME_ID, so the "another" id gets a reply whose
        // errno is 101, and that reply is read at its top level, where rrr is missing.
        Launch(settings: s => s.m_GameId = "another");
        RunUntil(() => MELNETO.instance.getJsonInfo("errno") == "101");
        Assert.Equal("0", MELNETO.instance.getJsonInfo("rrr"));
        // The proxy still points at the stopped port, so the fetch after the relaunch prints an
        // HttpRequestException and rrr stays "0".
        Dispose();  // the server is gone: the request fails
        Launch();
        RunUntil(() => Output.Contains("HttpRequestException"));
        Assert.Equal("0", MELNETO.instance.getJsonInfo("rrr"));
    }

    [Fact]
    public void ReviewPanelShowsTheListedAdButtonsAndReachesTheSdk()
    {
        Serve("{\"TestZyAds\":\"插屏,视频\"}");
        Launch(RuntimePlatform.Android);
        RunUntil(() => MELNETO.instance.getJsonInfo("TestZyAds") != "0");
        // The panel shows its single button three seconds after launch. Clicking it adds one
        // button for each ad listed in the comma-separated TestZyAds value.
        Do("wait 3");
        Assert.Contains("buttons: [显示测试按钮]", Output);
        Do("gui 显示测试按钮", "wait 0.1");
        Assert.Contains("buttons: [隐藏测试按钮 | 显示插屏 | 显示视频]", Output);
        // A paying user still reaches the SDK from the panel, and the click leaves the flag set.
        ZYAdAggregate.instance.IsPurchaseUser = true;
        Do("gui 显示插屏", "wait 0.1");
        Assert.Contains("ZYAGU3D.showInterstitial(插屏)", Output);
        Assert.True(ZYAdAggregate.instance.IsPurchaseUser);
        Assert.Equal("test", PlayerPrefs.GetString("first_date"));
    }

    [Fact]
    public void ReviewPanelIsRemovedByZeroAndStaysRemoved()
    {
        Serve("{\"TestZyAds\":\"0\"}");
        Launch();
        // A TestZyAds value of "0" destroys the panel and stores hide_test_ad = 1. The next launch
        // then destroys it again, even though that config lists an ad, so no button line is
        // printed.
        Do("wait 3.1");
        Assert.Contains("destroy TestZyAds", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("hide_test_ad"));
        Serve("{\"TestZyAds\":\"插屏\"}");
        Launch();
        RunUntil(() => MELNETO.instance.getJsonInfo("TestZyAds") == "插屏");
        Do("wait 3");
        Assert.Equal(2, Count("destroy TestZyAds"));
        Assert.DoesNotContain("buttons:", Output);
    }

    [Fact]
    public void RatingPromptOpensOnceFromStageTenThenByTheSecondRule()
    {
        Serve("{\"rrr\":1}");
        Launch();
        RunUntil(() => MELNETO.instance.getJsonInfo("rrr") == "1");
        // Completing stage 9 does not open the prompt. Stage 10 opens it once, and the completion
        // after that does not open it again. Resetting ShowEvaluate to 0 opens it at stage 3.
        Do("fsm Stage Stage Array Local 9", "show NextImage", "hide NextImage");
        Assert.False(Obj("EvaluatePlane").activeSelf);
        Do("fsm Stage Stage Array Local 10", "show NextImage");
        Assert.True(Obj("EvaluatePlane").activeSelf);
        Do("hide EvaluatePlane", "hide NextImage", "show NextImage", "hide NextImage");
        Assert.False(Obj("EvaluatePlane").activeSelf);
        PlayerPrefs.SetInt("ShowEvaluate", 0);
        Do("fsm Stage Stage Array Local 3", "show NextImage");
        Assert.True(Obj("EvaluatePlane").activeSelf);
    }

    [Fact]
    public void AppraisePassesTheChannelsRatingUrlFromTheConfig()
    {
        Serve("{\"rate_url_taptap\":\"https://rate.example/t\",\"rate_url_haoyou\":\"https://rate.example/h\"}");
        // On the HaoYou channel the URL is taken from rate_url_haoyou, and the call passes the
        // com.xmcy.hykb package.
        Launch(RuntimePlatform.Android, s => s.m_AndroidChannel = AndroidChannel.HaoYou);
        RunUntil(() => MELNETO.instance.getJsonInfo("rate_url_haoyou") != "0");
        Do("send MELNETO appraise");
        Assert.Contains("MJ_toolAppraise(com.xmcy.hykb, https://rate.example/h, MELNETO, AppraiseCompleteCallback)", Output);
    }
}
