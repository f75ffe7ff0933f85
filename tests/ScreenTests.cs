/*
 * Tests drive the game through Game's helpers, which run player commands such as click, key, wait
 * and net off, then check the printed output, Player.Scene, the frame's ctrlState page and
 * GameModel's state. Each test begins with Game.Boot, which gives a fresh data folder and runs
 * start-up to Welcome. Some tests start a ContentServer over a temporary folder and point
 * GameModel's web paths at it, so a request returns 404 until Serve copies in the file it asks
 * for. Reloading Init through SceneManager.LoadScene and then waiting replays start-up against
 * that server.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FairyGUI;
using UI.Localism;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 8 and 16: the screens, driven from the player.</summary>
public class ScreenTests
{
    /// <summary>
    /// Resolves a file in the data folder of the device made by the latest Game.Boot or NewDevice,
    /// so it is only meaningful after one of them.
    /// </summary>
    static string Data(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    /// <summary>Copies the content server's files under api/q into the folder that a test's own server serves.</summary>
    static void Serve(string served, params string[] files)
    {
        // Files come from Server/data/api/q beside the test binaries and keep their relative path:
        // "products/1/titles" lands in served/api/q/products/1/titles, with its folders made
        // first. File.Copy without overwrite throws if the file was already served into that
        // folder.
        var data = Path.Combine(System.AppContext.BaseDirectory, "Server", "data", "api", "q");
        foreach (var file in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(served, "api/q", file)));
            File.Copy(Path.Combine(data, file), Path.Combine(served, "api/q", file));
        }
    }

    [Fact]
    public void StartUpReportsTheStartLoadsConfigTitlesAndLevelsAndOpensWelcome()
    {
        // Seconds since the process started, read before booting; the reported start time must be
        // at least this, and Umeng's figure at least TalkingData's.
        var running = (System.DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds;
        var output = Game.Boot();

        Assert.Contains("TalkingData SetAccountType ANONYMOUS", output);
        var talkingData = Regex.Match(output, @"TalkingData OnEvent AppStartTime \[startTimeInSec, (\S+)\]");
        var umeng = Regex.Match(output, @"Umeng Event AppStartTime (\S+)");
        var reported = float.Parse(talkingData.Groups[1].Value);
        Assert.True(reported > 0 && reported >= running && float.Parse(umeng.Groups[1].Value) >= reported);
        // Expected for the 1080x1920, 420 dpi screen that NewDevice sets.
        Assert.Equal(2.4f, UIContentScaler.scaleFactor);
        Assert.Contains("HandleRewardBasedVideoLoaded", output);
        // Comparing where the three requests appear in the output checks their order: configs,
        // then titles, then levels.
        var config = output.IndexOf("GET /api/q/1/configs");
        var titles = output.IndexOf("GET /api/q/products/1/titles");
        Assert.True(config >= 0 && config < titles && titles < output.IndexOf("GET /api/q/1/levels"));
        Assert.EndsWith("/voices/", GameModel.inst.strVoicePath);
        Assert.True(File.Exists(Data("cfgCache/Stage.json")));
        Assert.Equal(new[] { "川渝话", "东北话" }, GameModel.inst.arrTitles);
        Assert.Equal("Welcome", Player.Scene);
    }

    [Fact]
    public void AFailedLevelsRequestUsesTheCacheWithTitlesTrimmedToTheLevels()
    {
        var served = Directory.CreateTempSubdirectory("server").FullName;
        Serve(served, "1/configs", "products/1/titles");
        Game.Boot();
        // The cache is rewritten with a single level after the first boot, so when the second
        // start-up's levels request fails it must use this file, and the titles are then cut to
        // that one level.
        File.WriteAllText(Data("cfgCache/Stage.json"), "{\"data\":[{\"level\":1,\"subjects\":3}]}");
        using (var server = new ContentServer(served))
        {
            GameModel.inst.strWebPath = server.Address + "api/q/1/";
            GameModel.inst.strWebProducts = server.Address + "api/q/products/1/titles";
            UnityEngine.SceneManagement.SceneManager.LoadScene("Init");
            // The server holds configs and titles but not levels, so the levels request gets 404.
            Assert.Contains("404 GET /api/q/1/levels", Game.Do("wait 0"));
        }

        Assert.Equal("Welcome", Player.Scene);
        Assert.Single(GameModel.inst.levelInfos.data);
        Assert.Equal(new[] { "川渝话" }, GameModel.inst.arrTitles);
    }

    [Fact]
    public void WithTheNetworkDownTheConfigIsNotRetriedAndStartUpWaits()
    {
        Game.Boot();
        // With the network down, the reloaded Init's config request fails once, is not retried,
        // and the scene stays Init.
        Application.internetReachability = NetworkReachability.NotReachable;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Init");

        Assert.Contains("Get Cfg Info Failed", Game.Do("wait 0"));
        Assert.Equal("Init", Player.Scene);
    }

    [Fact]
    public void EachCallerOfAUrlGetsTheAnswerAndAConfigRetriedAfterAFailureGoesOn()
    {
        Game.Boot();
        var called = new System.Collections.Generic.List<string>();
        // Two callers ask for the same URL before a frame runs; both callbacks are expected, in
        // the order they were registered.
        WebTool.Get(GameModel.inst.strWebPath + "levels", text => called.Add("first"));
        WebTool.Get(GameModel.inst.strWebPath + "levels", text => called.Add("second"));
        Game.Do("wait 0");
        Assert.Equal(new[] { "first", "second" }, called);

        var served = Directory.CreateTempSubdirectory("server").FullName;
        using (var server = new ContentServer(served))
        {
            GameModel.inst.strWebPath = server.Address + "api/q/1/";
            GameModel.inst.strWebProducts = server.Address + "api/q/products/1/titles";
            UnityEngine.SceneManagement.SceneManager.LoadScene("Init");
            // The served folder starts empty, so configs first gets 404; after Serve copies the
            // files, one more wait lets the retried config and the rest of start-up reach Welcome.
            Assert.Contains("404 GET /api/q/1/configs", Game.Do("wait 0"));
            Serve(served, "products/1/titles", "1/levels", "1/configs");
            Game.Do("wait 0");
        }
        Assert.Equal("Welcome", Player.Scene);
    }

    [Fact]
    public void WelcomeIsSizedForTheBannerAndPlayOpensArea()
    {
        Game.Boot();
        // Worked from the 131-pixel banner checked in ServiceTests: (1920 - 131) / 2.4 = 745.4,
        // rounded up to 746.
        Assert.Equal(746, Player.Frame.height);

        Game.Do("click btnPlay");
        Assert.Equal("Area", Player.Scene);
    }

    [Fact]
    public void AreaListsTheTitlesWithTheCoinsAndItsPanelsOpenAndClose()
    {
        Game.Boot();
        GameModel.inst.CurCoin = 42;
        var output = Game.Do("click btnPlay");
        // Lists print as index and text, with entries split by " | ".
        Assert.Contains("lstStage: 0 川渝话 | 1 东北话", output);
        Assert.Contains("comCoin.lblCoin: 42", output);

        output = Game.Do("click btnOption", "click frmOption.btnShare", "click frmOption.btnUs");
        Assert.Contains("share: text=这是说的啥？你懂你来啊！http://game.example/game/fydzz", output);
        Assert.Contains("open url: http://game.example/game/fydzz", output);
        Game.Do("click frmOption.btnClose");
        // Page is ctrlState's selected index: here 0 is Area's main view and 1 the reward panel
        // that btnAddCoin opens.
        Assert.Equal(0, Game.Page);
        Game.Do("click comCoin.btnAddCoin");
        Assert.Equal(1, Game.Page);
        Game.Do("click frmGetReward.btnClose");
        Assert.Equal(0, Game.Page);

        Game.Do("click lstStage.1");
        Assert.Equal("Stage", Player.Scene);
        // Row index 1 selects level 2, as list indexes start at 0.
        Assert.Equal(2, GameModel.inst.SltStageLv);
    }

    [Fact]
    public void StageEnablesSubjectsUpToTheNextOneAndOpensEachKindOfSubject()
    {
        Game.Boot();
        GameModel.inst.SetLastSubNum(1, 1);
        var output = Game.Do("click btnPlay", "click lstStage.0");
        Assert.Contains("lblTitle: 川渝话", output);
        // With subject 1 of level 1 passed, subjects 1 and 2 are enabled and 3 is printed as
        // (off), so touching it does nothing.
        Assert.Contains("lstStage: 0 1 | 1 2 | 2 (off) 3", output);
        Assert.Contains("does not take a touch", Game.Do("click lstStage.2"));

        Game.Do("click lstStage.1");
        Assert.Equal("Challenge", Player.Scene);
        Assert.True(File.Exists(Data("cfgCache/sub1_2.json")));
        Game.Do("click btnClose");
        Assert.Equal("Stage", Player.Scene);
        GameModel.inst.SetLastSubNum(1, 2);
        // Escape leads from Stage back to Area; level 1's row then opens Stage, where subject 3,
        // enabled by progress 2, is a Choise subject.
        Game.Do("key Escape", "click lstStage.0", "click lstStage.2");
        Assert.Equal("Choise", Player.Scene);
        // The first Escape leaves Choise for Stage, the second Stage for Area.
        Game.Do("key Escape", "key Escape");
        Assert.Equal("Area", Player.Scene);
    }

    [Fact]
    public void ChallengeRightAnswerWinsSavesAndRewardsANewRecord()
    {
        Game.Boot();
        var output = Game.Open(1, 1);
        Assert.Contains("lblStageNum: 1", output);
        Assert.Contains("lblSoundFrom: 来自·重庆", output);
        Assert.Equal(24, ((UIChallengeFrame)Player.Frame).lstWordMix.numItems);

        // A first pass of subject 1 raises progress to 1 and gives 5 coins from 0.
        output = Game.Answer("你吃饭了吗");
        Assert.Contains("sound: Win", output);
        Assert.Contains("GDT interstitial shows: YOUR_GDT_APP_ID, YOUR_GDT_INTERSTITIAL_ID_1", output);
        Assert.Contains("TalkingData OnCompleted lv1num1", output);
        Assert.Contains("Umeng FinishLevel lv1num1", output);
        Assert.Equal(1, Game.Page);
        Assert.Equal(1, GameModel.inst.GetLastSubNum(1));
        Assert.Equal(5, GameModel.inst.CurCoin);
    }

    [Fact]
    public void ChallengeWrongAnswerLosesAndAReplayedPassGivesNoCoins()
    {
        Game.Boot();
        GameModel.inst.SetLastSubNum(1, 2);
        Game.Open(1, 2);
        // Three wrong characters fill the answer and lose, with page 0 still showing the board.
        var output = Game.Answer("好很得");
        Assert.Contains("sound: Lose", output);
        Assert.Contains("transition twError plays 2 times", output);
        Assert.Equal(0, Game.Page);

        // Touching answer slots 1 and 2 is expected to empty them, so the two characters answered
        // next take those slots.
        Game.Do("click lstAnswer.1", "click lstAnswer.2");
        Game.Answer("得很");
        Assert.Equal(1, Game.Page);
        // Progress was already 2, so passing subject 2 again is no new record and coins stay 0.
        Assert.Equal(0, GameModel.inst.CurCoin);
        Game.Do("key Escape");
        Assert.Equal("Challenge", Player.Scene);
    }

    [Fact]
    public void ChallengeTipsClearWrongSlotsThenLockARightOneAndBackSkipsIt()
    {
        Game.Boot();
        Game.Open(1, 1);
        GameModel.inst.CurCoin = 35;
        var frame = (UIChallengeFrame)Player.Frame;
        Game.Answer("屮屮");
        Game.Do("click btnBack");
        // btnBack removes the last character placed, leaving only the first of the two.
        Assert.Equal(new[] { "屮", "" }, new[] { frame.lstAnswer.GetChildAt(0).text, frame.lstAnswer.GetChildAt(1).text });

        Game.Do("click btnTips");
        // The first tip costs 15 (35 to 20) and, with wrong characters placed, only empties every
        // slot.
        Assert.Equal(20, GameModel.inst.CurCoin);
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("", frame.lstAnswer.GetChildAt(i).text));

        Game.Do("click btnTips");
        // The second tip costs 15 more (20 to 5) and puts one right character in its slot,
        // disabled so btnBack passes it by.
        Assert.Equal(5, GameModel.inst.CurCoin);
        var tipped = Enumerable.Range(0, 5).Single(i => frame.lstAnswer.GetChildAt(i).text != "");
        Assert.Equal("你吃饭了吗"[tipped].ToString(), frame.lstAnswer.GetChildAt(tipped).text);
        Assert.False(frame.lstAnswer.GetChildAt(tipped).enabled);
        Game.Do("click btnBack");
        Assert.Equal("你吃饭了吗"[tipped].ToString(), frame.lstAnswer.GetChildAt(tipped).text);

        Game.Do("click btnTips");
        // With 5 coins a third tip cannot be paid: page 2 opens and the coins stay 5.
        Assert.Equal(2, Game.Page);
        Assert.Equal(5, GameModel.inst.CurCoin);
    }

    [Fact]
    public void ChallengeDeleteHidesOnlyCharactersThatAreNotNeeded()
    {
        Game.Boot();
        Game.Open(1, 1);
        GameModel.inst.CurCoin = 5;
        var mix = ((UIChallengeFrame)Player.Frame).lstWordMix;
        Game.Do("click btnDel");

        // A delete costs 5 and hides exactly one character that the answer 你吃饭了吗 does not use.
        Assert.Equal(0, GameModel.inst.CurCoin);
        var hidden = Enumerable.Range(0, 24).Select(mix.GetChildAt).Single(c => !c.visible);
        Assert.DoesNotContain(hidden.text, "你吃饭了吗");
        Game.Do("click btnDel");
        // With 0 coins the second delete opens page 2 and hides nothing more.
        Assert.Equal(2, Game.Page);
        Assert.Single(Enumerable.Range(0, 24).Select(mix.GetChildAt), c => !c.visible);
    }

    [Fact]
    public void ChoiseHidesAnEmptyOptionAndTheRightOneWinsWithTheFirstClickReward()
    {
        Game.Boot();
        var output = Game.Open(1, 3);
        Assert.Contains("lblQuestion: “莫得事”是啥意思？", output);
        Assert.Contains("choiseC.lblChoise: 好热啊", output);
        // Subject 3's fourth option is empty, so choiseD is never printed.
        Assert.DoesNotContain("choiseD", output);

        output = Game.Do("click choiseB");
        Assert.Contains("sound: Win", output);
        Assert.Equal(1, Game.Page);
        Assert.Equal(3, GameModel.inst.GetLastSubNum(1));
        // A right first click passes subject 3 (progress 3) and gives the 5-coin first-click
        // reward.
        Assert.Equal(5, GameModel.inst.CurCoin);

        Game.Do("click frmPass.btnPlay");
        Assert.Equal("Area", Player.Scene);
    }

    [Fact]
    public void ChoiseGivesNoRewardAfterAWrongFirstClickAndSellsDeleteAndTipsOnce()
    {
        Game.Boot();
        Game.Open(2, 1);
        GameModel.inst.CurCoin = 30;
        var frame = (UIChoiseFrame)Player.Frame;
        // The wrong first click on choiseA makes the later right answer give no coins.
        Assert.Contains("sound: Lose", Game.Do("click choiseA"));

        Game.Do("click btnDel");
        Assert.False(frame.choiseA.visible);
        Assert.True(frame.choiseB.visible);
        // The second btnTips click is expected not to sell the tip again; the two purchases use up
        // all 30 coins.
        Game.Do("click btnTips", "click btnTips");
        Assert.Equal("提示·说的是在做什么", frame.lblTips.text);
        Assert.Equal(0, GameModel.inst.CurCoin);

        Game.Do("click choiseC");
        Assert.Equal(1, Game.Page);
        Assert.Equal(0, GameModel.inst.CurCoin);
        Game.Do("click btnDel");
        // After the pass, btnDel with 0 coins opens page 2.
        Assert.Equal(2, Game.Page);
    }

    [Fact]
    public void NextFetchesTheLevelsNextSubject()
    {
        Game.Boot();
        Game.Open(1, 1);
        Game.Answer("你吃饭了吗");

        var output = Game.Do("click frmPass.btnPlay");
        // Next on the pass panel asks the server for subject 2 of level 1 and opens it.
        Assert.Contains("GET /api/q/1/subjects/1/2", output);
        Assert.Contains("lblStageNum: 2", output);
        Assert.Equal(2, GameModel.inst.SltSubNum);
    }

    [Fact]
    public void OfflineASubjectFetchedBeforeOpensFromItsCache()
    {
        Game.Boot();
        Game.Open(1, 1);
        // Subject 1 of level 1 was fetched and cached above before the network goes off.
        Game.Do("key Escape", "net off");

        var output = Game.Do("click lstStage.0");
        Assert.DoesNotContain("GET /api", output);
        Assert.Equal("Challenge", Player.Scene);
        Assert.Contains("lblSoundFrom: 来自·重庆", output);
    }

    [Fact]
    public void StageMapEnablesByTheFixedProgressAndTheLastLevelPlayed()
    {
        Game.Boot();
        // The map is built from the UI package outside any scene; each click is followed by a wait
        // so its effect runs within a frame.
        var map = (UIStageRender)UIPackage.CreateObject("Localism", "StageRender");
        map.UpdateInfo(GameModel.inst.levelInfos.data[0]);
        Assert.Equal("1", map.lblLevel.text);
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => map.lstStage.GetChildAt(i).enabled));
        map.lstStage.GetChildAt(0).Click();
        Assert.Contains("FirstTips has no frame", Game.Do("wait 0"));

        Game.Boot();
        // Level 1 cut to one subject and passed makes level 2 playable, with only its first
        // subject enabled.
        GameModel.inst.levelInfos.data[0].subjects = 1;
        GameModel.inst.SetLastSubNum(1, 1);
        map.UpdateInfo(GameModel.inst.levelInfos.data[1]);
        Assert.Equal(new[] { true, false }, Enumerable.Range(0, 2).Select(i => map.lstStage.GetChildAt(i).enabled));
        map.lstStage.GetChildAt(0).Click();
        Game.Do("wait 0");
        Assert.Equal("Choise", Player.Scene);
    }
}
