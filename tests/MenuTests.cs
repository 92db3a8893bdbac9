/*
 * Play-through tests of the main menu. Each test starts a Play session on MainMenu and clicks
 * buttons by name. It then checks the shown panels, PlayerPrefs, the audio mixer's snapshot, the
 * stub purchasing and social services, and the lines the session logs. Some tests call into
 * MainMenuManager directly, through ProcessPurchase or by clearing its private store controller by
 * reflection, to reach cases the buttons alone cannot. Two tests start a second session to check
 * what a seeded preference changes on a later launch.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SettingsCreditsAndEachBackButtonSwitchPanels()
    {
        using var play = new Play("MainMenu");
        play.Click("Settings");
        Assert.False(Play.Shown("MainPanel"));
        Assert.True(Play.Shown("SettingsPanel"));
        play.Click("SettingsBack");
        Assert.True(Play.Shown("MainPanel"));
        Assert.False(Play.Shown("SettingsPanel"));
        play.Click("Settings");
        play.Click("Credits");
        Assert.False(Play.Shown("SettingsPanel"));
        Assert.True(Play.Shown("CreditsPanel"));
        play.Click("CreditsBack");
        Assert.False(Play.Shown("CreditsPanel"));
        Assert.True(Play.Shown("MainPanel"));
    }

    [Fact]
    public void MusicAndEffectsSwitchOffAndOn()
    {
        using var play = new Play("MainMenu");
        play.Wait(1);
        var mixer = SoundManager.soundInstance.audioMixer;
        // After a second's wait, each click on a slider flips it. A Music value of 1 means music
        // off, with the MusicMute snapshot and the disabled handle colour. A second click restores
        // value 0, the Menu snapshot and the active colour. The snapshot can be read at once
        // because the stub mixer switches immediately.
        play.Click("MusicSlider");
        Assert.Contains("MusicSlider: slider 1\n", Engine.Show());
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal("MusicMute", mixer.current.name);
        Assert.Equal(Play.Get<ImageButtonOverlay>("MusicHandle").disabledColor, Play.Get<Image>("MusicHandle").color);
        play.Click("MusicSlider");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal("Menu", mixer.current.name);
        Assert.Equal(Play.Get<ImageButtonOverlay>("MusicHandle").activeColor, Play.Get<Image>("MusicHandle").color);

        // SFX works the same way: at 1 the effect calls leave the effects source silent, and at 0
        // a correct-dot sound plays.
        play.Click("SFXSlider");
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        SoundManager.soundInstance.PlayDotCorrect();
        SoundManager.soundInstance.PlayHighscoreEffect();
        Assert.False(SoundManager.soundInstance.sfxSource.isPlaying);
        play.Click("SFXSlider");
        SoundManager.soundInstance.PlayDotCorrect();
        Assert.True(SoundManager.soundInstance.sfxSource.isPlaying);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ShareSendsTheTextWithTheSavedScreenshotWhenThereIsOne(bool screenshot)
    {
        using var play = new Play("MainMenu");
        string path = Path.Combine(play.Folder, "shot.png");
        // Only the file's existence matters here: an empty file at the saved path switches Share
        // from the plain titled sheet to one that attaches the image.
        if (screenshot) File.WriteAllText(path, "");
        ScreenshotHandler.savedImagePath = path;
        play.Click("Share");
        string text = "I'm training my memory with this game of coloured dots. Can you beat my score?";
        Assert.Contains(screenshot ? $"Phone: share sheet with image {path}: {text}" : $"Phone: share sheet \"Share!\": {text}", play.Log);
    }

    [Fact]
    public void RateMailSmsAndTwitterOpenThePhonesScreens()
    {
        using var play = new Play("MainMenu");
        play.Click("Settings");
        // Rate first resets the phone's review prompt and then shows it; the other three buttons
        // open an e-mail, an SMS and a tweet page.
        foreach (var button in new[] { "Rate", "Mail", "SMS", "Twitter" }) play.Click(button);
        Assert.Contains("Phone: review prompt reset", play.Log);
        Assert.Contains("Phone: review prompt \"Rate Us\": Would you like to rate the game?", play.Log);
        Assert.Contains("Phone: e-mail to studio@studio.example, \"Tell us what you think\": I <b>really</b> like this game!", play.Log);
        Assert.Contains("Phone: SMS: Write sms content here", play.Log);
        Assert.Contains("Phone: web view https://twitter.com/intent/tweet?text=Twitter message goes here", play.Log);
    }

    [Fact]
    public void LeaderboardSignsInOncePerLaunchAndShowsTheReportedScores()
    {
        using (var play = new Play("MainMenu"))
        {
            // On a first launch the menu makes Play Games the active platform, signs in and stores
            // gpsVal as 1, and a reported score of 7 then shows on the leaderboard. A second
            // launch seeded with gpsVal 1 leaves that platform inactive.
            play.Wait(0.1f);
            Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
            Assert.True(Social.localUser.authenticated);
            Assert.Equal(1, PlayerPrefs.GetInt("gpsVal"));
            Object.FindObjectOfType<GameCenter>().UpdateLeaderboardScore(7);
            play.Click("Leaderboard");
            Assert.Contains("Leaderboard MemdotScoreBoard: 7", play.Log);
        }
        using var again = new Play("MainMenu", ("gpsVal", 1));
        again.Wait(0.1f);
        Assert.IsNotType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
    }

    [Fact]
    public void RemoveAdsIsAnsweredUnpaidAndShowsTheFailurePanel()
    {
        using var play = new Play("MainMenu");
        play.Wait(0.1f);
        // By default the stub store answers a purchase unpaid. That swaps the purchase panel for
        // the failure panel and logs both analytics events. adsSetting is read with a default of
        // 1, so the check passes whether the key is unset or holds 1.
        play.Click("RemoveAds", 0);
        Assert.False(Play.Shown("PurchasePanel"));
        Assert.True(Play.Shown("PurchaseFailedPanel"));
        Assert.Contains("Store: purchase of com.calmero.memdot.noads answered unpaid", play.Log);
        Assert.Contains("GameAnalytics: design event IAP Failed", play.Log);
        Assert.Contains("GameAnalytics: design event IAP Button Pressed", play.Log);
        play.Click("CloseFail");
        Assert.False(Play.Shown("PurchaseFailedPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("adsSetting", 1));
    }

    [Fact]
    public void APaidPurchaseTurnsAdsOff()
    {
        using var play = new Play("MainMenu");
        play.Wait(0.1f);
        // With answerPaid set, the purchase turns ads off (adsSetting 0), and a later Show logs
        // that ads were bought away instead of showing one.
        UnityPurchasing.answerPaid = true;
        play.Click("RemoveAds", 0);
        Assert.False(Play.Shown("PurchasePanel"));
        Assert.False(Play.Shown("PurchaseFailedPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("adsSetting", 1));
        Assert.Contains("GameAnalytics: design event IAP Success!", play.Log);
        AdsSingleton.Show();
        Assert.Contains("Bought No Ads", play.Log);
    }

    [Fact]
    public void APurchaseOfAnotherProductShowsTheFailurePanel()
    {
        using var play = new Play("MainMenu");
        play.Wait(0.1f);
        var menu = Object.FindObjectOfType<MainMenuManager>();
        // A purchase whose product id is not the no-ads one is treated as failed and leaves ads
        // on.
        menu.ProcessPurchase(new PurchaseEventArgs(new Product("com.other.product")));
        Assert.True(Play.Shown("PurchaseFailedPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("adsSetting", 1));
    }

    [Fact]
    public void RestoreBeforeTheStoreIsReadyInitialisesAgainAndAfterIsNotSupportedOnAndroid()
    {
        using var play = new Play("MainMenu");
        play.Click("Settings");
        // Clearing the static store controller makes Restore fail as not initialised and start
        // initialisation again, so within 0.1 s the log holds a second OnInitialized pass. A later
        // Restore then fails because the platform is Android.
        typeof(MainMenuManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        play.Click("Restore", 0);
        Assert.Contains("RestorePurchases FAIL. Not initialized.", play.Log);
        play.Wait(0.1f);
        Assert.Equal(2, play.Log.Split("OnInitialized: PASS").Length - 1);
        play.Click("Restore", 0);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", play.Log);
    }

    [Fact]
    public void ALinkOpensItsAddress()
    {
        using var play = new Play("MainMenu");
        play.Click("Settings");
        // The Website button opens its link, which shows in the log.
        play.Click("Website");
        Assert.Contains("Open URL: https://example.com/privacy", play.Log);
    }

    [Fact]
    public void TheMenuGivesThreeFreeSessionsAndShowsTheInterstitialOncePerLaunch()
    {
        using (var play = new Play("MainMenu"))
        {
            // On a first launch three free sessions are stored at once, but the interstitial
            // appears only between 0.4 and 0.6 s. One Show then spends a session, so after
            // quitting 2 remain.
            play.Wait(0.4f);
            Assert.Equal(3, PlayerPrefs.GetInt(AdsSingleton.initialFreeSessionsKey));
            Assert.DoesNotContain("Tapdaq", play.Log);
            play.Wait(0.2f);
            Assert.Contains("Tapdaq: showing interstitial ad", play.Log);
            AdsSingleton.Show();
            Engine.Quit();
            Assert.Equal(2, PlayerPrefs.GetInt(AdsSingleton.initialFreeSessionsKey));
        }

        // A launch seeded with showTapDaq as 1 shows no interstitial at all.
        using var again = new Play("MainMenu", ("showTapDaq", 1));
        again.Wait(1);
        Assert.DoesNotContain("Tapdaq", again.Log);
    }
}
