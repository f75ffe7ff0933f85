/*
 * Tests drive the voice, ad, share and analytics paths through the player and the brokers'
 * singletons, checking printed output, coins and banner heights. A test that sets
 * RewardBasedVideoAd.Instance.Reward or ShareMob's success callee sets it back at the end, since
 * that state outlives the test.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9 to 15: voice, ads, share and analytics, driven from the player.</summary>
public class ServiceTests
{
    [Fact]
    public void VoicePlaysTwoSecondsAfterOpeningAndAgainFromItsCache()
    {
        Game.Boot();
        // Opening does not play the voice; it is fetched and played only once two seconds have
        // passed.
        Assert.DoesNotContain("sound: l1n1.mp3", Game.Open(1, 1));

        var output = Game.Do("wait 2");
        Assert.Contains("GET /voices/l1n1.mp3", output);
        Assert.Contains("sound: l1n1.mp3", output);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "voices", "l1n1.mp3")));

        // Replaying takes the file from the voices folder, with no new request.
        output = Game.Do("click btnPlay");
        Assert.Contains("sound: l1n1.mp3", output);
        Assert.DoesNotContain("GET /voices", output);
    }

    [Fact]
    public void EachFrameRequestsItsBannerAndFollowsItsHeightUntilDisposed()
    {
        var output = Game.Boot();
        Assert.Contains("GDT banner requested: YOUR_GDT_APP_ID, YOUR_GDT_BANNER_ID_1", output);
        Assert.Equal(131, AdMobBorker.Inst.CurBannerHeight);
        // The frame shrinks by the banner: ceil((1920 - 131) / 2.4) = 746.
        Assert.Equal(746, Player.Frame.height);

        Player.Frame.Dispose();
        Assert.Null(AdMobBorker.Inst.OnBannorUpdate);
    }

    [Fact]
    public void BannerHeightIsTheSmallMediumOrLargeTierOfTheScreen()
    {
        Game.Boot();
        Screen.dpi = 160;
        // At 160 dpi each screen height picks a tier: 400 gives 32, 720 still gives 50, 721 gives
        // 90.
        foreach (var (height, banner) in new[] { (400, 32), (720, 50), (721, 90) })
        {
            Screen.height = height;
            GDTMobBorker.Inst.OnBannerLoad("0");
            Assert.Equal(banner, AdMobBorker.Inst.CurBannerHeight);
        }
        // The frame follows the last banner: ceil((721 - 90) / 2.4) = ceil(262.9) = 263.
        Assert.Equal(Mathf.CeilToInt((721 - 90) / 2.4f), Player.Frame.height);
    }

    [Fact]
    public void EachRewardPanelShowsTheRewardedVideoAndGivesItsCoins()
    {
        Game.Boot();
        RewardBasedVideoAd.Instance.Reward = new Reward { Type = "coin", Amount = 20 };
        var output = Game.Do("click btnPlay", "click comCoin.btnAddCoin", "click frmGetReward.btnPlay");
        Assert.Contains("comCoin.lblCoin: 20", output);
        Assert.DoesNotContain("GDT interstitial", output);
        Assert.Equal(0, Game.Page);

        GameModel.inst.SetLastSubNum(1, 2);
        Game.Do("click lstStage.0", "click lstStage.0", "click btnAddCoin", "click frmGetReward.btnPlay");
        // Each reward adds 20: Area's panel brings 20, Stage's 40, Choise's 60.
        Assert.Equal(40, GameModel.inst.CurCoin);
        output = Game.Do("key Escape", "click lstStage.2", "click btnAddCoin", "click frmGetReward.btnPlay");
        Assert.Equal("Choise", Player.Scene);
        Assert.Contains("lblCoin: 60", output);
        RewardBasedVideoAd.Instance.Reward = new Reward();
    }

    [Fact]
    public void RewardedVideoHandsTheAmountToItsCalleeUntilCleaned()
    {
        Game.Boot();
        Assert.True(AdMobBorker.Inst.IsVideoAvailable());
        RewardBasedVideoAd.Instance.Reward = new Reward { Type = "coin", Amount = 20 };
        object reward = null;
        AdMobBorker.Inst.ShowRewardBasedVideo(amount => reward = amount);
        // The callee receives the amount as a double; afterwards no video is ready until another
        // one loads.
        Assert.Equal(20.0, reward);
        Assert.False(AdMobBorker.Inst.IsVideoAvailable());

        reward = null;
        AdMobBorker.Inst.ShowRewardBasedVideo(amount => reward = amount);
        // CleanCallees drops the waiting callee, so a later Show, after the next video loads,
        // leaves reward null.
        AdMobBorker.Inst.CleanCallees();
        Game.Do("wait 0");
        Assert.True(AdMobBorker.Inst.IsVideoAvailable());
        RewardBasedVideoAd.Instance.Show();
        Assert.Null(reward);
        RewardBasedVideoAd.Instance.Reward = new Reward();
    }

    [Fact]
    public void FlauntSharesAScreenshotAndASuccessGivesTenCoins()
    {
        Game.Boot();
        Game.Open(1, 1);
        Game.Answer("你吃饭了吗");
        Game.Do("click frmPass.btnFlaunt");
        // Flaunt gives nothing at once; the 10 coins arrive with the share's success after one
        // second, taking 5 to 15.
        Assert.Equal(5, GameModel.inst.CurCoin);

        var output = Game.Do("wait 1");
        var shot = Path.Combine(Application.persistentDataPath, "sharescreenshot.png");
        Assert.Contains("share to WeChatMoments: text=虽然我的英语过不了四级，但是我的“川渝话”可以过八级！, imageUrl=" + shot, output);
        Assert.Equal(15, GameModel.inst.CurCoin);
        Assert.Contains("lblCoin: 15", output);
    }

    [Fact]
    public void AFailedShareDoesNotCallTheSuccessCallee()
    {
        Game.Boot();
        var called = false;
        ShareMob.Inst.calleeSuccess = () => called = true;
        // The share is given an image that was never written, so it is expected to fail without
        // calling calleeSuccess.
        ShareMob.Inst.ShareWithImg(Path.Combine(Application.persistentDataPath, "none.png"), "text", "url");

        Assert.Contains("fail!", Game.Do("wait 0"));
        Assert.False(called);
        ShareMob.Inst.calleeSuccess = null;
    }

    [Fact]
    public void LevelStartPassedAndFlauntReachBothAnalytics()
    {
        Game.Boot();
        // Clearing both call lists leaves only the calls from this level's begin, pass and flaunt.
        TalkingDataGA.Calls.Clear();
        Umeng.Analytics.Calls.Clear();
        Game.Open(2, 1);
        Game.Do("click choiseC", "click frmPass.btnFlaunt", "wait 1");

        Assert.Equal(new[] { "TalkingData OnBegin lv2num1", "TalkingData OnCompleted lv2num1", "TalkingData OnEvent Flaunt" },
            TalkingDataGA.Calls);
        Assert.Equal(new[] { "Umeng StartLevel lv2num1", "Umeng FinishLevel lv2num1", "Umeng Event Flaunt" },
            Umeng.Analytics.Calls);
    }

    [Fact]
    public void TheUmengSampleReportsItsLevel()
    {
        // Boots the Example scene instead of Init.
        Game.Boot("Example");
        Umeng.Analytics.Calls.Clear();
        Game.Do("click StartLevel", "click FinishLevel");

        Assert.Equal(new[] { "Umeng StartLevel your level name", "Umeng FinishLevel your level name" }, Umeng.Analytics.Calls);
    }
}
