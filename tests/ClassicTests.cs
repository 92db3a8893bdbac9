/*
 * Play-through tests of the classic endless mode. Each test starts a Play session on a scene,
 * often through Play.Classic and sometimes with seeded preference values. It moves the simulated
 * clock with Wait or Until, picks or taps dots and clicks buttons by name. It then checks the
 * dots, the shown panels, PlayerPrefs and the text log. Each session is disposed by its using
 * declaration when the test ends. Where a test needs exact difficulty values, it reaches private
 * parts of GameManager by reflection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ClassicTests
{
    /// <summary>
    /// Counts the video ads shown: splitting the log on the phrase yields one piece more than there
    /// are matches, so a log with two matches splits into three pieces and gives 2.
    /// </summary>
    static int Ads(Play play) => play.Log.Split("Unity Ads: showing video ad").Length - 1;

    [Fact]
    public void ARoundFliesItsDotsInThenShowsTheActiveColourAndRunsTheTimer()
    {
        // A first round lays out two dots, one of them active. The 1.1 s wait has to outlast their
        // fly-in, after which every dot sits on its stored position and picking has not yet begun.
        using var play = Play.Classic();
        Assert.Equal(2, Object.FindObjectsOfType<Dot>().Length);
        Assert.Single(Play.Dots(true));
        play.Wait(1.1f);
        Assert.All(Object.FindObjectsOfType<Dot>(), d => Assert.Equal((Vector3)d.position, d.transform.position));
        Assert.False(GameManager.instance.isPicking);
        // Once picking starts and 1.1 s more pass, the screen takes the active colour, every dot
        // has faded to alpha 0 and the timer's first dot is gray.
        play.Until(() => GameManager.instance.isPicking);
        play.Wait(1.1f);
        Assert.Equal(GameManager.instance.activeColor, Camera.main.backgroundColor);
        Assert.All(Object.FindObjectsOfType<Dot>(), d => Assert.Equal(0, d.GetComponent<SpriteRenderer>().color.a));
        Assert.Equal("timer gray", Play.Get<Image>("TimerDot1").sprite.name);
    }

    [Fact]
    public void AHandShowsWhenARoundFirstHasMoreDotsThanBefore()
    {
        using var play = new Play("MainMenu", ("TotalGames", 1));
        play.Wait(0.1f);
        // Round 4 is set before Classic is clicked, so the board built from it has 3 dots, as in
        // the difficulty rows below. Because that is more dots than before, the hand is listed in
        // the scene and no dot exists until the hand has gone.
        GameManager.instance.currentRound = 4;
        play.Click("Classic");
        Assert.Contains(Engine.Show().Split('\n'), line => line.StartsWith("Hand"));
        Assert.Empty(Object.FindObjectsOfType<Dot>());
        play.Until(() => !Engine.Show().Contains("Hand"));
        Assert.Equal(3, Object.FindObjectsOfType<Dot>().Length);
    }

    [Fact]
    public void TappingEveryActiveDotScoresPraisesAndBuildsTheNextBoard()
    {
        using var play = Play.Classic();
        // Keeping the first board lets the wait below tell a fresh two-dot board from the old one.
        var first = Object.FindObjectsOfType<Dot>();
        play.Pick(true);
        Assert.Equal("1", Play.Text("ScoreText"));
        play.Wait(1);
        Assert.Contains(Play.Text("ResponseText"), new[] { "Nice!", "Good job!", "Well done!" });
        play.Until(() => Object.FindObjectsOfType<Dot>().Length == 2 && !first.Contains(Object.FindObjectsOfType<Dot>()[0]));
        // Each board built raises currentRound by one, so the first board leaves it at 2 and the
        // next at 3.
        Assert.Equal(3, GameManager.instance.currentRound);
    }

    [Fact]
    public void AWrongDotShowsItsCircleCountsThePlayAndEndsTheGame()
    {
        // Highscore is seeded at 5, so the final score of 0 leaves it standing. The wrong dot is
        // found by its sprite having turned to wrongSprite, and the circle must sit on that dot
        // with its animator on.
        using var play = Play.Classic(("Highscore", 5));
        play.Pick(false);
        var wrong = Object.FindObjectsOfType<Dot>().Single(d => d.sp.sprite == d.wrongSprite);
        play.Until(() => Play.Shown("GameOverWindow"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGames"));
        var circle = Object.FindObjectOfType<UICircle2>();
        Assert.True(circle.enabled);
        Assert.Equal((Vector3)wrong.position, circle.transform.position);
        Assert.True(circle.GetComponent<Animator>().enabled);
        Assert.Equal("0", Play.Text("FinalScoreText"));
        Assert.Equal("5", Play.Text("HighscoreText"));
        Assert.False(Play.Shown("InGame"));
    }

    [Fact]
    public void WhenTheTimeRunsOutTheTimesUpTextShowsThenTheGameOverWindow()
    {
        using var play = Play.Classic();
        // A round left alone runs out of time: the response text comes first, and the game over
        // window appears only after a further wait.
        play.Until(() => Play.Text("ResponseText") == "Time's up!");
        Assert.False(Play.Shown("GameOverWindow"));
        play.Until(() => Play.Shown("GameOverWindow"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalGames"));
    }

    [Theory]
    [InlineData(4, "ReviewYes", "ReviewRate", "RateAppStore", "Open URL: http://google.com")]
    [InlineData(4, "ReviewNo", "ReviewEmail", "EmailUs", "Phone: e-mail to studio@studio.example, \"Tell us what you think\": I <b>really</b> like this game!")]
    [InlineData(0, null, null, null, null)]
    public void ANewHighscoreIsSavedReportedAndCelebratedThenTheReviewPromptWhenDue(int launches, string answer, string panel, string button, string opens)
    {
        // The prompt is due only in rows with an answer. A seeded LaunchCount of 4 makes this run
        // the fifth launch, while 0 keeps the prompt away.
        bool due = answer != null;
        using var play = Play.Classic(("LaunchCount", launches));
        // One right board and then a wrong pick gives a score of 1, a new highscore over the unset
        // one. So the highscore panel, the saved value, the score report and a highscore character
        // all appear.
        play.Pick(true);
        play.Pick(false);
        play.Until(() => Play.Shown("HighscorePanel"));
        Assert.Equal("1", Play.Text("HighscoreAnim"));
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        Assert.Contains("Reported score successfully", play.Log);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("HighscoreCharacter"));
        play.Until(() => !Play.Shown("HighscorePanel"));
        // Once the panel closes, the review screen stands in for the game over window when due,
        // and closing the review screen brings the window back.
        play.Wait(0.1f);
        Assert.Equal(due, Play.Shown("ReviewScreen"));
        Assert.Equal(!due, Play.Shown("GameOverWindow"));
        if (!due) return;
        // Yes leads to the rate panel, whose button opens a URL; No leads to the e-mail panel,
        // whose button writes an e-mail.
        play.Click(answer, 0);
        Assert.True(Play.Shown(panel));
        Assert.False(Play.Shown("ReviewQuestion"));
        play.Click(button, 0);
        Assert.Contains(opens, play.Log);
        play.Click("ReviewClose", 0);
        Assert.False(Play.Shown("ReviewScreen"));
        Assert.True(Play.Shown("GameOverWindow"));
    }

    [Fact]
    public void PauseHidesAndFreezesTheDotsAndResumeUndoesIt()
    {
        using var play = Play.Classic();
        play.Until(() => GameManager.instance.isPicking);
        // Pausing hides each dot's sprite and makes the dot not interactable. Five seconds of taps
        // on the active dots must neither score nor move the timer, which the unchanged sprite of
        // the second timer dot shows.
        play.Click("PauseButton", 0);
        Assert.True(Play.Shown("PauseScreen"));
        Assert.All(Object.FindObjectsOfType<Dot>(), d => Assert.False(d.sp.enabled || d.IsInteractable));
        var gray = Play.Get<Image>("TimerDot2").sprite;
        play.Wait(5);
        foreach (var dot in Play.Dots(true)) play.Tap(dot.position);
        Assert.Equal("0", Play.Text("ScoreText"));
        Assert.Same(gray, Play.Get<Image>("TimerDot2").sprite);
        // Resume has to put timeScale back to 1, after which a right pick scores again.
        play.Click("Resume", 0);
        Assert.False(Play.Shown("PauseScreen"));
        Assert.Equal(1, Time.timeScale);
        play.Pick(true);
        Assert.Equal("1", Play.Text("ScoreText"));
    }

    [Fact]
    public void RestartHomeAndShareSaveAScreenshotFirstAndSharingReachesThePhone()
    {
        using var play = Play.Classic();
        play.Pick(true);
        play.Pick(false);
        play.Until(() => Play.Shown("GameOverWindow"));
        // Game over saves a screenshot under the session folder, and Share then attaches it.
        string shot = Path.Combine(play.Folder, "MyScreenshots", "Screenshot.png");
        Assert.True(File.Exists(shot));
        play.Click("Share");
        Assert.Contains($"Phone: share sheet with image {shot}: I'm training my memory with this game of coloured dots. Can you beat my score?", play.Log);
        foreach (var button in new[] { "Mail", "SMS", "Twitter" }) play.Click(button);
        Assert.Contains("Phone: e-mail to studio@studio.example, \"Tell us what you think\": I <b>really</b> like this game!", play.Log);
        Assert.Contains("Phone: SMS: Write sms content here", play.Log);
        Assert.Contains("Phone: web view https://twitter.com/intent/tweet?text=Twitter message goes here", play.Log);
        // Restart reloads the Game scene with the score back at 0.
        play.Click("Restart");
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(0, GameManager.instance.score);
        Assert.Equal("0", Play.Text("ScoreText"));
        play.Pick(false);
        play.Until(() => Play.Shown("GameOverWindow"));
        // Deleting the screenshot before Home shows that Home saves a fresh one before it leaves
        // the scene.
        File.Delete(shot);
        play.Click("Home");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.True(File.Exists(shot));
    }

    [Fact]
    public void AfterThreeFreeGamesTheFourthGameOverShowsAnAd()
    {
        using var play = Play.Classic();
        // Four games are played in a row. The first three game overs show no ad and the fourth
        // shows one, counted over the whole log.
        for (int game = 1; game <= 4; game++)
        {
            play.Pick(false);
            play.Until(() => Play.Shown("GameOverWindow"));
            Assert.Equal(game == 4 ? 1 : 0, Ads(play));
            play.Click("Restart");
        }
    }

    [Fact]
    public void AdsCountDownTheFreeSessionsThenShowAtMostOneEvery120SecondsUnlessBought()
    {
        using var play = Play.Classic();
        // With two free sessions stored, the first two Show calls only spend them and the third
        // shows an ad. A call 118 s later is held back, and one at 120 s shows a second ad. Once
        // ShouldShowAds(false) is set, no ad shows even after another 120 s.
        PlayerPrefs.SetInt(AdsSingleton.initialFreeSessionsKey, 2);
        AdsSingleton.Show();
        AdsSingleton.Show();
        Assert.Equal(0, Ads(play));
        AdsSingleton.Show();
        Assert.Equal(1, Ads(play));
        play.Wait(118);
        AdsSingleton.Show();
        Assert.Equal(1, Ads(play));
        play.Wait(2);
        AdsSingleton.Show();
        Assert.Equal(2, Ads(play));
        play.Wait(120);
        AdsSingleton.ShouldShowAds(false);
        AdsSingleton.Show();
        Assert.Equal(2, Ads(play));
    }

    [Fact]
    public void ARewardedAdContinuesTheGameWithTheSavedScoreAndRound()
    {
        // A right board and then a wrong pick leave score 1 and round 3 to continue from. Continue
        // sets doReward to 1 and the Game scene reloads showing 0. Within 0.6 s the saved score
        // and round are restored and doReward is cleared.
        using var play = Play.Classic();
        play.Pick(true);
        play.Pick(false);
        play.Until(() => Play.Shown("GameOverWindow"));
        Assert.True(Play.Shown("Continue"));
        play.Click("Continue", 0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("doReward"));
        play.Until(() => Engine.SceneName == "Game" && !Play.Shown("GameOverWindow"));
        Assert.Equal("0", Play.Text("ScoreText"));
        play.Wait(0.6f);
        Assert.Equal("1", Play.Text("ScoreText"));
        Assert.Equal(1, GameManager.instance.score);
        Assert.Equal(3, GameManager.instance.currentRound);
        Assert.Equal(0, PlayerPrefs.GetInt("doReward"));
    }

    [Fact]
    public void ASkippedAdHidesBothContinueButtons()
    {
        using var play = Play.Classic();
        play.Pick(false);
        play.Until(() => Play.Shown("GameOverWindow"));
        // Making the stub ad answer Skipped must hide both the arcade Continue button and the
        // level one, with no reward flagged.
        Advertisement.result = ShowResult.Skipped;
        play.Click("Continue");
        Assert.False(Play.Shown("Continue"));
        Assert.False(GameObject.Find("UIManager").GetComponent<RewardAds>().rewardAdsButtonLevel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("doReward"));
    }

    [Fact]
    public void TheSKeyChecksForARewardedAd()
    {
        using var play = Play.Classic();
        Assert.False(Play.Shown("Continue"));
        // The S key asks whether a rewarded ad is available, and the answer shows the arcade
        // Continue button.
        Engine.Key(KeyCode.S);
        Assert.Contains("checking Ads availability", play.Log);
        Assert.True(GameObject.Find("UIManager").GetComponent<RewardAds>().rewardAdsButtonArcade.activeSelf);
    }

    [Theory]
    [InlineData(1, 2, 1, 1, 3.5f, 3.5f)]
    [InlineData(4, 3, 1, 2, 3.75f, 3.75f)]
    [InlineData(32, 7, 2, 2, 4.75f, 4.75f)]
    [InlineData(67, 13, 8, 10, 6.25f, 6.25f)]
    [InlineData(200, 31, 20, 30, 10.75f, 10.75f)]
    public void DifficultyComesInBandsWithTimersThatGrowWithTheDots(int round, int dots, int fewest, int most, float memorize, float pick)
    {
        using var play = new Play("MainMenu");
        var game = GameManager.instance;
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // activeCount is drawn within a band, so each row is tried 20 times. currentRound is reset
        // before each roll because CalculateDifficulty raises it by one.
        for (int roll = 0; roll < 20; roll++)
        {
            game.currentRound = round;
            typeof(GameManager).GetMethod("CalculateDifficulty", flags).Invoke(game, null);
            Assert.Equal(dots, game.dotCount);
            Assert.InRange(game.activeCount, fewest, most);
            // In every row both timers equal 3 + dots / 4 seconds: 2 dots give 3.5 and 31 dots
            // give 10.75.
            Assert.Equal(memorize, (float)typeof(GameManager).GetField("memorizeTimer", flags).GetValue(game));
            Assert.Equal(pick, (float)typeof(GameManager).GetField("pickTimer", flags).GetValue(game));
            Assert.Equal(round + 1, game.currentRound);
        }
    }

    [Theory]
    [InlineData(4, 0, false)]
    [InlineData(5, 0, true)]
    [InlineData(9, 3, false)]
    public void TheReviewPromptWaitsForTheFifthLaunchAndShowsAtMostThreeTimes(int launches, int shown, bool prompt)
    {
        // LaunchCount is seeded one below the row's launch number, since the seeded 4 already
        // gives the fifth-launch prompt. The rows check that launch four gives no prompt, launch
        // five gives one, and three earlier showings block it on launch nine. The callback runs
        // only when the screen stays hidden.
        using var play = Play.Classic(("LaunchCount", launches - 1), ("reviewScreenCounter", shown));
        bool goneOn = false;
        Object.FindObjectOfType<ReviewManager>().ShowReviewScreen(() => goneOn = true);
        Assert.Equal(prompt, Play.Shown("ReviewScreen"));
        Assert.Equal(!prompt, goneOn);
        Assert.Equal(shown + (prompt ? 1 : 0), PlayerPrefs.GetInt("reviewScreenCounter"));
    }

    [Fact]
    public void ANewGameKeepsItsOwnScoreWhenNoRewardIsDue()
    {
        using var play = Play.Classic();
        play.Pick(true);
        play.Pick(false);
        play.Until(() => Play.Shown("GameOverWindow"));
        // A Restart with no reward due logs that there is nothing to set, and the new game keeps
        // its own score of 0 and round 2.
        play.Click("Restart", 1);
        Assert.Contains("nothing to set", play.Log);
        Assert.Equal(0, GameManager.instance.score);
        Assert.Equal(2, GameManager.instance.currentRound);
    }
}
