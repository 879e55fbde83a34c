/*
 * Plays the game end to end from a fresh start at the splash screen, one job per test. Each test
 * sets saved values through Saved or PlayerPrefs, acts through Act, Open, Swipe and PlaySolution,
 * then checks the scene name, the screen text from Look, saved values or the printed lines.
 * Printed returns only text printed since its previous call, so a bare Printed() empties what came
 * before and the next check sees only the lines of the following actions.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Each job of the game, played from the splash screen.</summary>
public class GameTests : Player
{
    [Fact]
    public void SplashOpensTheMenuWithItsPlusOneButton()
    {
        // The constructor started at Splash, so being in Main already means the splash moved on
        // without any input.
        Assert.Equal("Main", PlayerLoop.scene);
        Assert.Contains("Play: image play", Look());
        Assert.Contains("PlusOneButton.show(", Printed());
        Act("pause");
        Act("resume");
        Assert.Contains("PlusOneButton.update(", Printed());
    }

    [Fact]
    public void PlayOpensTheMapWithStarsAndLockedLevels()
    {
        Saved.SetStarsLevel(1, 2);
        Act("click Play");
        var map = Look();
        Assert.Equal("Map", PlayerLoop.scene);
        Assert.Contains("StarsTotal: \"2/36\"", map);
        // A Lock line right under a level's number marks that level locked: level 1 has none and
        // level 2 has one, so saving stars for level 1 does not open level 2.
        Assert.DoesNotMatch("Number: \"1\"\\n *Lock", map);
        Assert.Matches("Number: \"2\"\\n *Lock", map);
        Assert.Contains("PlusOneButton.hide(", Printed());
        Act("click Level_02");
        Assert.Equal("Map", PlayerLoop.scene);
    }

    [Fact]
    public void LevelButtonOpensItsLevel()
    {
        Saved.maxOpenLevel = 3;
        Act("click Play");
        Act("click Level_03");
        Assert.Equal("Game", PlayerLoop.scene);
        Assert.Contains("Level: \"3\"", Look());
    }

    [Fact]
    public void ScrollingTheMapReachesAnEarlierLevel()
    {
        Saved.maxOpenLevel = 5;
        Saved.lastOpenLevel = 5;
        Act("click Play");
        // PlayerLoop.Act is called directly because Act would fail the test on false: with
        // lastOpenLevel 5 the map starts away from level 1, and its button can't be clicked until
        // the scroll.
        Assert.False(PlayerLoop.Act("click Level_01"));
        Act("scroll Scroll down");
        Act("click Level_01");
        Assert.Equal("Game", PlayerLoop.scene);
        Assert.Contains("Level: \"1\"", Look());
    }

    [Fact]
    public void TutorialTakesOnlyItsMoveAndShowsTheFinger()
    {
        Open(1);
        Assert.True(Sees("FingerHint(Clone): sprite finger"));
        var step = Fillwords.Utils.Parcer.Instance().modelJson.solutions[0];
        var board = Board();
        // Swipes the first solution cell the other way (left becomes right, any other direction
        // becomes left); the tutorial refuses it, so the board stays the same.
        Swipe(step.x, step.y, step.direction == "left" ? "right" : "left");
        Assert.Equal(board, Board());
        PlaySolution();
        Assert.Contains("WinPanel", Look());
    }

    [Fact]
    public void SolutionWinsWithThreeStarsAndOpensTheNextLevel()
    {
        Open(2);
        PlaySolution();
        Assert.Contains("WinPanel", Look());
        Assert.Equal(3, Saved.GetStarsLevel(2));
        Assert.Equal(3, Saved.maxOpenLevel);
    }

    [Fact]
    public void NextGoesOnWithinThePackAndToTheMapAtItsEnd()
    {
        Saved.maxOpenLevel = 4;
        Saved.lastOpenLevel = 3;
        Act("click Play");
        Act("click Level_03");
        PlaySolution();
        // Next after level 3 opens level 4 in the same pack; after level 4 it returns to the map
        // instead.
        Act("click Next");
        Assert.Contains("Level: \"4\"", Look());
        PlaySolution();
        Act("click Next");
        Assert.Equal("Map", PlayerLoop.scene);
    }

    [Fact]
    public void PauseContinueAndTheSoundSettingKept()
    {
        Open(2);
        Act("click Pause");
        var board = Board();
        var step = Fillwords.Utils.Parcer.Instance().modelJson.solutions[0];
        // While paused, even the first solution move is refused.
        Swipe(step.x, step.y, step.direction);
        Assert.Equal(board, Board());
        Act("click Sound");
        Assert.Equal(0, Saved.isSounds);
        Assert.Contains("Sound: image sound_off", Look());
        // Empties the output so the next check covers only what Continue printed: no click sound,
        // since sound is now off.
        Printed();
        Act("click Continue");
        Assert.DoesNotContain("SettingsPanel", Look());
        Assert.DoesNotContain("sound: click", Printed());
        Act("back");
        Assert.Contains("SettingsPanel", Look());

        // Restarts the game without clearing PlayerPrefs, so the sound setting must come back from
        // the save, and no music starts.
        PlayerLoop.Reset();
        Program.Setup();
        PlayerLoop.Start("Splash");
        Assert.Contains("Sound: image sound_off", Look());
        Assert.DoesNotContain("music:", Printed());
    }

    [Fact]
    public void HintBoughtWithAVideoShowsTheNextMoveFiveVideosADay()
    {
        Open(2);
        Assert.DoesNotContain("FingerHint", Look());
        Act("click BuyHint");
        Assert.Contains("rewarded video shown", Printed());
        Assert.True(Sees("FingerHint(Clone): sprite finger"));
        Assert.Equal(1, Saved.currentVideos);

        // Five videos reach the day's cap and the button disappears; a lastTimeVideo one day old
        // makes the next open reset the count to 0 and show BuyHint again.
        Saved.currentVideos = 5;
        Open(2);
        Assert.DoesNotContain("BuyHint", Look());
        Saved.lastTimeVideo = DateTime.Now.AddDays(-1).Ticks.ToString();
        Open(2);
        Assert.Contains("BuyHint", Look());
        Assert.Equal(0, Saved.currentVideos);
    }

    [Fact]
    public void TutorialHintAfterThreeRestartsHiddenByATap()
    {
        Open(2);
        Act("click Restart");
        Act("click Restart");
        Assert.DoesNotContain("TutorialHint", Look());
        Act("click Restart");
        Assert.Contains("TutorialHint: image hint_arrow", Look());
        // Cell(-1, 0) is Grid[0, 0], in the empty column left of the level, so this swipe moves no
        // block, yet the hint still goes.
        Act($"swipe {Cell(-1, 0).name} up");
        Assert.DoesNotContain("TutorialHint", Look());
    }

    [Fact]
    public void RateUsAtLevelTwelve()
    {
        Open(12);
        Assert.Contains("RateUsPanel", Look());
        // Later hides the panel until lastRateUs is a day old; after No it stays hidden until
        // isRateUs is set back to 0.
        Act("click Later");
        Open(12);
        Assert.DoesNotContain("RateUsPanel", Look());
        Saved.lastRateUs = DateTime.Now.AddDays(-1).Ticks.ToString();
        Open(12);
        Act("click No");
        Open(12);
        Assert.DoesNotContain("RateUsPanel", Look());
        Saved.isRateUs = 0;
        Open(12);
        Printed();
        Act("click Rate");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Printed());
        Assert.Equal(1, Saved.isRateUs);
    }

    [Fact]
    public void InterstitialsAfterTheirCounters()
    {
        Open(2);
        PlaySolution();
        Assert.Equal(1, PlayerPrefs.GetInt("winloseInterstitial"));
        // The preset counters make the next restart, and later the next win, show an interstitial;
        // the one after Restart also resets winloseInterstitial from 1 to 0.
        PlayerPrefs.SetInt("restartInterstitial", 5);
        Printed();
        Act("click Restart");
        Assert.Contains("interstitial shown", Printed());
        Assert.Equal(0, PlayerPrefs.GetInt("winloseInterstitial"));
        PlayerPrefs.SetInt("winloseInterstitial", 3);
        PlaySolution();
        Assert.Contains("interstitial shown", Printed());
    }

    [Fact]
    public void BannerShownInTheMenuAndGameHiddenOnTheMap()
    {
        Assert.Contains("banner shown: top", Printed());
        Act("click Play");
        Assert.Contains("banner hidden: top", Printed());
        Act("click Level_01");
        Assert.Contains("banner shown: top", Printed());
    }

    [Fact]
    public void LeaderboardAndAchievementsAfterAWin()
    {
        // Levels 1 to 11 at 3 stars plus level 12 won at 3 give the leaderboard's 36; isRateUs 1
        // keeps the rate panel from covering level 12.
        for (int level = 1; level < 12; level++) Saved.SetStarsLevel(level, 3);
        Saved.isRateUs = 1;
        Open(12);
        PlaySolution();
        Act("click WinMain");
        Act("back");
        Printed();
        Act("click Leaderboard");
        Assert.Contains("leaderboard " + GPSConst.leaderboard_swipe_elements + ": 36", Printed());
        Act("click Achievements");
        var unlocked = Printed();
        Assert.Contains(GPSConst.achievement_collect_20_stars, unlocked);
        Assert.Contains(GPSConst.achievement_complete_level_10, unlocked);
    }

    [Fact]
    public void NoAdsAnswersUnpaidAndCompletesOnlyWhenTheStorePays()
    {
        // The constructor made the store decline, so this first purchase changes nothing.
        Act("click NoAds");
        Assert.Contains("payment declined", Printed());
        Assert.Equal(0, Saved.isHideAds);
        Assert.Contains("NoAds", Look());

        UnityPurchasing.SetStoreAnswersPaid(true);
        Act("click NoAds");
        var printed = Printed();
        Assert.Contains("banner hidden: top", printed);
        Assert.Contains("remove_ads", printed);
        Assert.Equal(1, Saved.isHideAds);
        Assert.DoesNotContain("NoAds", Look());
        Act("click Play");
        Act("click Level_01");
        Assert.DoesNotContain("banner shown", Printed());
    }

    [Fact]
    public void BackKeyInEachScene()
    {
        Act("click Play");
        Act("back");
        Assert.Equal("Main", PlayerLoop.scene);
        Open(2);
        Act("back");
        Assert.Contains("SettingsPanel", Look());
        Act("back");
        Assert.DoesNotContain("SettingsPanel", Look());
        PlaySolution();
        // After a win, back leaves the level for the map; the next two backs go to the menu and
        // then quit.
        Act("back");
        Assert.Equal("Map", PlayerLoop.scene);
        Act("back");
        Act("back");
        Assert.True(PlayerLoop.quit);
        Assert.Contains("analytics session stopped", Printed());
    }

    [Fact]
    public void EveryLevelIsClearedByItsSolution()
    {
        // Keeps the rate panel at level 12 from interrupting the solution.
        Saved.isRateUs = 1;
        for (int level = 1; level <= 12; level++)
        {
            Open(level);
            PlaySolution();
            Assert.Equal(3, Saved.GetStarsLevel(level));
        }
    }

    [Fact]
    public void ReplayDoesNotLowerTheOpenedLevels()
    {
        Saved.maxOpenLevel = 3;
        Open(1);
        PlaySolution();
        // Winning level 1 would open level 2, which is below the saved 3, so the value stays.
        Assert.Equal(3, Saved.maxOpenLevel);
    }
}
