/*
 * Tests the scene on the editor platform with no config served, so the remote fetch fails. They
 * cover the hint button and its steps, the subscription screen and its restore, the interstitial
 * after every fifth level, the video-less message, the RPC proxy, the wheel's spin and
 * ConsoleBuildSetting.Clone. Each test drives input lines with Do, then reads whether objects are
 * active, their components, PlayerPrefs and the console output.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

/// <summary>The jobs that run without the phone: the scene on the editor platform.</summary>
public class GameJobsTests : GameTest
{
    [Fact]
    public void HintButtonUnlocksTheNextStepAfterTheVideoAndShowsItEachSecond()
    {
        Launch();
        // The Stage FSM's Local variable picks stage 2. Hovering the hint button shows VoidBG and
        // leaving hides it. A click counts one video in "2VideoCount", but Step2.1 appears only
        // after a second has passed.
        Do("fsm Stage Stage Array Local 2", "show HelpPlane", "enter voidButton");
        Assert.True(Obj("VoidBG").activeSelf);
        Do("exit voidButton", "click voidButton");
        Assert.False(Obj("VoidBG").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("2VideoCount"));
        Assert.False(Obj("Step2.1").activeSelf);
        Do("wait 1.1");
        Assert.True(Obj("Step2.1").activeSelf);
        Assert.False(Obj("Step2.2").activeSelf);
    }

    [Fact]
    public void HintButtonAtTheLastStepHidesAndShowsTheUnlock()
    {
        Launch();
        Do("show HelpPlane");
        Subscribe();
        // A subscriber clicks three times on stage 1, which counts three videos. At the last step
        // the hint button and "maximum" are hidden and voidUnlock is shown.
        Do("click voidButton", "click voidButton", "click voidButton", "wait 1.1");
        Assert.Equal(3, PlayerPrefs.GetInt("1VideoCount"));
        Assert.True(Obj("Step1.3").activeSelf);
        Assert.False(Obj("voidButton").activeSelf);
        Assert.False(Obj("maximum").activeSelf);
        Assert.True(Obj("voidUnlock").activeSelf);
        // Two clicks within one second on the last step count past it: the last step still shows.
        Launch();
        Do("fsm Stage Stage Array Local 2", "show HelpPlane");
        Subscribe();
        // The second pair of clicks pushes the count past three on a stage with three steps.
        // Step2.3 still shows and no "error: " line is printed.
        Do("click voidButton", "click voidButton", "wait 1.1", "click voidButton", "click voidButton", "wait 1.1");
        Assert.True(Obj("Step2.3").activeSelf);
        Assert.DoesNotContain("error: ", Output);
    }

    [Fact]
    public void SubscriptionButtonOpensTheScreenWithTheOfferForNonSubscribers()
    {
        Launch();
        Do("enter Subscription");
        Assert.True(Obj("SubscriptionBG").activeSelf);
        Do("exit Subscription", "click Subscription");
        Assert.False(Obj("SubscriptionBG").activeSelf);
        Assert.True(Obj("subscription_Image").activeSelf);
        // For a non-subscriber, opening the screen hides UICamera, leaves the buy button clickable
        // with the "立即订阅" label, and keeps the second text hidden.
        Assert.False(Obj("UICamera").activeSelf);
        Assert.True(Obj("BuyBtn").GetComponent<BoxCollider>().enabled);
        Assert.Equal("立即订阅", Obj("BuysubscriptionText").GetComponent<TMPro.TextMeshPro>().text);
        Assert.False(Obj("BuysubscriptionText2").activeSelf);
    }

    [Fact]
    public void UnpaidRestoreChangesNothingAndTheBonusStagesStayLocked()
    {
        Launch();
        Assert.False(Obj("VIPbtn").activeSelf);
        // The restore with nothing bought sets no subscription, and Pluto's FSM bool stays false.
        // VIPbtn is already hidden at launch.
        Do("click Subscription", "click recoverBuyBtn", "wait 0.1");
        Assert.False(InAppPurchase.Instance.IsPurchaseSubscription.Value);
        Assert.False(Obj("subscriptionOK").activeSelf);
        Assert.False(Obj("Pluto").GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("Pluto").Value);
    }

    [Fact]
    public void RestoredSubscriptionUnlocksTheNineStagesAndTheScreenShowsIt()
    {
        Launch();
        Do("wait 0.1");
        // The "monthly" product is granted in Store.Billing after the first 0.1 s. The restore
        // then sets the subscription flag.
        Store.Billing.Grant("monthly");
        Do("click Subscription", "click recoverBuyBtn");
        Assert.True(InAppPurchase.Instance.IsPurchaseSubscription.Value);
        Assert.True(Obj("subscriptionOK").activeSelf);
        // Each planet's FSM holds a bool with the planet's own name, and the restore sets all nine
        // to true.
        var planets = new[] { "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Moon", "Pluto" };
        Assert.All(planets, p => Assert.True(Obj(p).GetComponent<PlayMakerFSM>().FsmVariables.GetFsmBool(p).Value));
        // Hiding and reshowing the screen makes it show the subscribed state: the buy collider is
        // off, the button is gray, the first text is empty and the second text is shown.
        Do("hide subscription_Image", "show subscription_Image");
        Assert.False(Obj("BuyBtn").GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.gray, Obj("BuyBtn").GetComponent<SpriteRenderer>().color);
        Assert.Equal("", Obj("BuysubscriptionText1").GetComponent<TMPro.TextMeshPro>().text);
        Assert.True(Obj("BuysubscriptionText2").activeSelf);
    }

    [Fact]
    public void FifthLevelCompletionShowsAnInterstitialToNonSubscribersOnly()
    {
        Launch();
        // ShowCount counts completed levels. Four completions leave it at 4. The fifth resets it
        // to 0 and shows one interstitial, logged as 显示插屏. After Subscribe, six more completions
        // take it to 6 with no reset and no new interstitial.
        for (int i = 0; i < 4; i++) Do("show NextImage", "hide NextImage");
        Assert.Equal(4, PlayerPrefs.GetInt("ShowCount"));
        Do("show NextImage", "hide NextImage");
        Assert.Equal(0, PlayerPrefs.GetInt("ShowCount"));
        Assert.Equal(1, Count("显示插屏"));
        Subscribe();
        for (int i = 0; i < 6; i++) Do("show NextImage", "hide NextImage");
        Assert.Equal(6, PlayerPrefs.GetInt("ShowCount"));
        Assert.Equal(1, Count("显示插屏"));
    }

    [Fact]
    public void VideoLessFlagFollowsTheMessage()
    {
        Launch();
        // The argument 0 sets IsVideoLessUser, and 1 clears it.
        Do("send start fangfa 0");
        Assert.True(ZYAdAggregate.instance.IsVideoLessUser);
        Do("send start fangfa 1");
        Assert.False(ZYAdAggregate.instance.IsVideoLessUser);
    }

    [Fact]
    public void RpcProxyForwardsTheEventToEachFsmItCollected()
    {
        Launch();
        var proxy = Obj("RPCProxy").GetComponent<PlayMakerRPCProxy>();
        // The proxy collects the object's PlayMakerFSM components in order. Forwarding one event
        // logs it once for each of the two FSMs.
        Assert.Equal(Obj("RPCProxy").GetComponents<PlayMakerFSM>(), proxy.fsms);
        proxy.ForwardEvent("Go");
        Assert.Equal(2, Count("fsm RPCProxy: event Go"));
    }

    [Fact]
    public void WheelSpinsWithTheArrowKeysAndItsMotionAmountIsClamped()
    {
        Launch();
        // The last logged _MotionAmount line holds the current value. Holding Up for 1 gives 0.1.
        // Holding it for 5 would go further but stops at 0.25, and holding Down for 10 stops at
        // −0.25.
        string motion() => Output.Split('\n').Last(l => l.Contains("_MotionAmount")).Trim();
        Do("key UpArrow 1");
        Assert.EndsWith("_MotionAmount = 0.1", motion());
        Do("key UpArrow 5");
        Assert.EndsWith("_MotionAmount = 0.25", motion());
        Do("key DownArrow 10");
        Assert.EndsWith("_MotionAmount = -0.25", motion());
    }

    [Fact]
    public void CloneCopiesEveryFieldAndSharesThePlacements()
    {
        var original = new ConsoleBuildSetting { m_AndroidChannel = AndroidChannel.HaoYou, IsBanner = true, IsInterstitial = true, IsVideo = false, IsSplash = true, IsNative = true,
            mainActivityClassName = "a.B", m_GameId = "g", m_AppId = "i", m_AppName = "n", m_UmengKey = "u", m_TTKey = "t", m_zyAdsKey = "z" };
        var copy = new ConsoleBuildSetting();
        ConsoleBuildSetting.Clone(original, copy);
        // Reflection compares every public field by value. The check after it shows that
        // videoPlacements is the same list object in both copies, not a copy of the list.
        Assert.All(typeof(ConsoleBuildSetting).GetFields(), f => Assert.Equal(f.GetValue(original), f.GetValue(copy)));
        Assert.Same(original.videoPlacements, copy.videoPlacements);
    }
}
