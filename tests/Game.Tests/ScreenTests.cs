/*
 * Tests for the menu, settings, ads, win, dead and options screens, each on the fresh host that
 * HostTest starts. They click buttons by name, then check the active scene, DataManager.Instance,
 * a new DataManager that reads back what was saved, and the lines the host printed for ads, links,
 * leaderboards and scores. Values set on DataManager.Instance before load shape the screen that
 * loads.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void muteSwitchesTheSoundAndTheButton()
    {
        // The first wait lets the menu start before the click. A new DataManager then shows that
        // the choice was saved and not only held in memory.
        run("wait 0.1", "click onMuteButton", "wait 0.3");
        Assert.Equal(0, new DataManager().isSoundOn);
        // Mute sets the listener volume to 0 and gives the button the canvas's soundOff sprite,
        // and a second click undoes both.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(find<MainSceneUIControllerScript>("Canvas").soundOff, find<Image>("MuteButton").sprite);
        run("click onMuteButton", "wait 0.3");
        Assert.Equal(1, DataManager.Instance.isSoundOn);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(find<MainSceneUIControllerScript>("Canvas").soundOn, find<Image>("MuteButton").sprite);
    }

    [Fact]
    public void playOpensTheTutorialOnTheFirstStartAndTheGameAfter()
    {
        // A fresh host has isFirstStart 1, so Play opens the tutorial. Once it is 0, Play opens
        // GameScene.
        run("click onButtonPlayClick", "wait 0.3");
        Assert.Equal("TutorialScene", scene);
        DataManager.Instance.isFirstStart = 0;
        load("MainScene");
        run("click onButtonPlayClick", "wait 0.3");
        Assert.Equal("GameScene", scene);
    }

    [Fact]
    public void rateLeaderboardAndSettingsButtonsDoTheirJobs()
    {
        // Both buttons are checked through the lines the host prints: an open-url line for rating
        // and a line starting "leaderboard:".
        run("click onButtonRateUsClick", "click onButtonLeaderboardClick", "wait 0.3");
        Assert.Contains("open url: market://details?id=com.example.mailpigeon", printed.ToString());
        Assert.Contains("leaderboard:", printed.ToString());
        run("click onButtonSettingsClick", "wait 0.3");
        Assert.Equal("SettingsScene", scene);
    }

    [Fact]
    public void backQuitsAndAsksForARandomTheme()
    {
        // Back on the menu sets the quit flag and saves isRandomStyle as 1.
        run("wait 0.1", "back", "wait 0.3");
        Assert.True(Engine.quit);
        Assert.Equal(1, new DataManager().isRandomStyle);
    }

    [Fact]
    public void leaderboardButtonTurnsOnOnceThePlayerIsSignedIn()
    {
        run("wait 0.1");
        // The short wait is enough for sign-in to finish and turn the button on.
        Assert.True(Social.localUser.authenticated);
        Assert.True(find<Button>("LeaderboardButton").interactable);
    }

    [Fact]
    public void settingsMuteAndBothBacksReturnToTheMenu()
    {
        load("SettingsScene");
        // Settings has its own mute that saves the same isSoundOn, and both its back button and
        // the back command return to MainScene.
        run("click onMuteButton", "wait 0.3");
        Assert.Equal(0, new DataManager().isSoundOn);
        Assert.Same(find<SettingsSceneUIControlScript>("Canvas").soundOff, find<Image>("MuteButton").sprite);
        run("click onBackButton", "wait 0.3");
        Assert.Equal("MainScene", scene);
        load("SettingsScene");
        run("back", "wait 0.3");
        Assert.Equal("MainScene", scene);
    }
}

public class AdsTests : HostTest
{
    [Fact]
    public void bannerShowsOnTheMenuAndInterstitialsOnEvenLevelsOnly()
    {
        run("wait 0.1");
        Assert.Contains("ad shows: BANNER", printed.ToString());
        // printed only grows, so the odd level must be checked before the even one. The odd level
        // 3 adds no interstitial line, and the even level 4 adds one.
        DataManager.Instance.activeLevel = 3;
        load("WinScene");
        Assert.DoesNotContain("ad shows: INTERSTITIAL", printed.ToString());
        DataManager.Instance.activeLevel = 4;
        load("WinScene");
        Assert.Contains("ad shows: INTERSTITIAL", printed.ToString());
    }
}

public class WinScreenTests : HostTest
{
    [Fact]
    public void showsTheSpacedScoreAndGoesOnToTheNextLevel()
    {
        DataManager.Instance.activeLevel = 12;
        load("WinScene");
        run("look");
        // Letters stand fontSize / 2 apart, 40 / 2 + 20 * 40 / 100 with the spacing, centred.
        Assert.Contains("ScoreText: 12 (letters at x -4 24)", printed.ToString());
        // At level 12 there is no rate-us panel, and the win button moves on to GameScene.
        Assert.Null(GameObject.Find("RateUsPanel"));
        run("click onWinButton", "wait 0.3");
        Assert.Equal("GameScene", scene);
    }

    [Fact]
    public void rateUsPanelShowsAtLevelTenAndEachAnswerHidesItForGood()
    {
        // Level 10 brings up the panel. Close and rate both set wasRateUsClosed, while later sets
        // wasRateUsDelayed.
        DataManager.Instance.activeLevel = 10;
        var answers = new (string button, Func<DataManager, int> flag)[]
        {
            ("onClosePopUpButton", data => data.wasRateUsClosed),
            ("onLaterPopUpButton", data => data.wasRateUsDelayed),
            ("onRatePopUpButton", data => data.wasRateUsClosed)
        };
        foreach ((string button, Func<DataManager, int> flag) in answers)
        {
            // Both flags are cleared before each load, or the previous answer would keep the panel
            // hidden.
            DataManager.Instance.wasRateUsClosed = 0;
            DataManager.Instance.wasRateUsDelayed = 0;
            load("WinScene");
            Assert.NotNull(GameObject.Find("RateUsPanel"));
            run("click " + button, "wait 0.3");
            Assert.Null(GameObject.Find("RateUsPanel"));
            // A new DataManager reads the flag as 1, so the answer was saved.
            Assert.Equal(1, flag(new DataManager()));
        }
        Assert.Contains("open url: market://details?id=by.belrolio.mailpigeon", printed.ToString());
    }
}

public class DeadScreenTests : HostTest
{
    [Fact]
    public void showsTheScoresKeepsANewBestAndSpeaksTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The UI culture is ru-RU only while the scene loads and is restored right after, so the
        // texts checked below were chosen during load.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        DataManager.Instance.isFirstStart = 0;
        DataManager.Instance.activeLevel = 4;
        DataManager.Instance.bestScore = 2;
        load("DeadScene");
        CultureInfo.CurrentUICulture = culture;
        // The level 4 score beats the best of 2, so the label shows 4, the value is saved, and 4
        // is reported to the leaderboard.
        Assert.Equal("4", text("ScoreText"));
        Assert.Equal("best: 4", text("BestScoreText"));
        Assert.Equal(4, new DataManager().bestScore);
        Assert.Contains("score reported: LEADERBOARD_BEST_SCORE_ID 4", printed.ToString());
        Assert.Equal("Продолжить", text("ContinueText"));
    }

    [Fact]
    public void retryAndBackLeaveTheScreenAndTheFirstStartRetriesTheTutorial()
    {
        DataManager.Instance.isFirstStart = 0;
        load("DeadScene");
        run("click onRetryButton", "wait 0.3");
        Assert.Equal("GameScene", scene);
        load("DeadScene");
        run("click onBackButton", "wait 0.3");
        Assert.Equal("MainScene", scene);
        DataManager.Instance.isFirstStart = 1;
        load("DeadScene");
        // With isFirstStart 1 the continue, rate and share buttons are absent, and retry opens the
        // tutorial instead of GameScene.
        Assert.Null(GameObject.Find("ContinueButton"));
        Assert.Null(GameObject.Find("RateButton"));
        Assert.Null(GameObject.Find("ShareButton"));
        run("click onRetryButton", "wait 0.3");
        Assert.Equal("TutorialScene", scene);
    }

    [Fact]
    public void continueAfterTheVideoReplaysTheLevelWithItsItems()
    {
        DataManager.Instance.isFirstStart = 0;
        DataManager.Instance.activeLevel = 6;
        DataManager.Instance.itemCount = 2;
        load("DeadScene");
        // Loading the dead screen sets activeLevel to 0. After the rewarded video, level 6 and its
        // two items come back and GameScene opens.
        Assert.Equal(0, DataManager.Instance.activeLevel);
        Assert.True(find<Button>("ContinueButton").interactable);
        run("click ShowVideo", "wait 0.1");
        Assert.Contains("ad shows: REWARDED_VIDEO", printed.ToString());
        Assert.Equal("GameScene", scene);
        Assert.Equal(6, DataManager.Instance.activeLevel);
        Assert.Equal(2, DataManager.Instance.itemCount);
    }
}

public class OptionsTests : HostTest
{
    [Fact]
    public void typedOptionsAreSavedWithAnOddColumnCount()
    {
        load("ProtoScene");
        run("type mazeColCountSlider 12", "type dangerStartDelaySlider 5", "click UpdateSlider");
        // The even 12 typed for the column count is shown back as 11 after UpdateSlider, keeping
        // the count odd.
        Assert.Equal("11", GameObject.Find("mazeColCountSlider").GetComponentInChildren<InputField>().text);
        Assert.Equal(5f, find<Slider>("dangerStartDelaySlider").value);
        run("click BackButton", "wait 0.1");
        Assert.Equal("GameScene", scene);
        // BackButton goes to GameScene and has saved both options, as new DataManager objects
        // show.
        Assert.Equal(11, new DataManager().mazeColCountMin);
        Assert.Equal(5f, new DataManager().dangerStartDelay);
    }

    [Fact]
    public void resetRestoresTheDefaults()
    {
        DataManager.Instance.dangerStartDelay = 9;
        DataManager.Instance.mazeColCountMin = 15;
        DataManager.Instance.difficulty3rooms = 30;
        load("ProtoScene");
        run("click ResetButton", "wait 0.1");
        // Reset also goes to GameScene and restores 3, 11 and 15 over the values set above. These
        // are checked on the Instance, not on saved data.
        Assert.Equal("GameScene", scene);
        Assert.Equal(3f, DataManager.Instance.dangerStartDelay);
        Assert.Equal(11, DataManager.Instance.mazeColCountMin);
        Assert.Equal(15, DataManager.Instance.difficulty3rooms);
    }
}
