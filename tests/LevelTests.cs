/*
 * Play-through tests of the level mode. The helpers open the level select screen from the main
 * menu with a seeded highest level, and can also start one level. Each test then checks the level
 * buttons, the round countdown, the complete and failed panels and the Level preference. Rounds
 * are won or lost with Pick. Some tests set totalRoundsInLevel, or call UIManager and
 * LevelScreenManager directly, to reach an end state without playing every round.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    /// <summary>From the main menu, after the tutorial, the level select screen.</summary>
    static Play LevelSelect(int level)
    {
        // The seeded Level value is the highest level the player has reached.
        var play = new Play("MainMenu", ("TotalGames", 1), ("Level", level));
        play.Click("Levels");
        Assert.Equal("Levels", Engine.SceneName);
        return play;
    }

    static Play PlayLevel(int reached, int level)
    {
        var play = LevelSelect(reached);
        // The 1.1 s wait after the click lets the Game scene load before its name is checked.
        play.Click("Level" + level, 1.1f);
        Assert.Equal("Game", Engine.SceneName);
        return play;
    }

    /// <summary>
    /// Looked up on each use, so it finds the UIManager of whichever scene is loaded at that
    /// moment.
    /// </summary>
    static UIManager UI => Object.FindObjectOfType<UIManager>();

    [Fact]
    public void LevelSelectShowsEachLevelPassedOpenOrLocked()
    {
        // With level 3 reached, level 2 shows as passed, level 3 as open and interactable, and
        // level 4 as locked. Clicking the locked button leaves the Levels scene in place.
        using var play = LevelSelect(3);
        Assert.Equal("Level", Play.Text("LevelHeader"));
        Assert.True(GameManager.instance.isLevel);
        Assert.Equal("level passed", Play.Get<Image>("Level2").sprite.name);
        Assert.Equal("level open", Play.Get<Image>("Level3").sprite.name);
        Assert.Equal("level locked", Play.Get<Image>("Level4").sprite.name);
        Assert.True(Play.Get<Button>("Level3").interactable);
        Assert.False(Play.Get<Button>("Level4").interactable);
        Engine.Click("Level4");
        play.Wait(1.1f);
        Assert.Equal("Levels", Engine.SceneName);
    }

    [Fact]
    public void ALevelStartsAtItsFirstRoundAndCountsWonRoundsDown()
    {
        // Level 2 starts at round 18 with 8 rounds left and a board of 6 dots, and each won round
        // counts totalRoundsInLevel down by one.
        using var play = PlayLevel(3, 2);
        Assert.True(GameManager.instance.isLevel);
        Assert.Equal(2, GameManager.instance.currentLevel);
        Assert.Equal(18, GameManager.instance.currentRound);
        Assert.Equal(8, GameManager.instance.totalRoundsInLevel);
        play.Until(() => Object.FindObjectsOfType<Dot>().Length == 6);
        play.Pick(true);
        play.Until(() => GameManager.instance.totalRoundsInLevel == 7);
    }

    [Fact]
    public void WinningTheLastRoundCompletesTheLevel()
    {
        using var play = PlayLevel(1, 1);
        // Cutting the rounds left to 2 lets two right boards finish level 1. That raises the
        // stored Level to 2 and fills the complete panel with level 1's character and the 6-dot
        // teaser. A screenshot and an ad call follow within 0.1 s.
        GameManager.instance.totalRoundsInLevel = 2;
        play.Pick(true);
        play.Until(() => GameManager.instance.totalRoundsInLevel == 1);
        play.Pick(true);
        play.Until(() => Play.Shown("LevelCompletePanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Level 1", Play.Text("CompleteText"));
        Assert.Equal("level character 1", Play.Get<Image>("Head").sprite.name);
        Assert.Equal("Say G`day to Dirk. He likes facial hair and good vibrations.", Play.Text("CharacterMessage"));
        Assert.Equal("6 dots await you...", Play.Text("AwaitText"));
        play.Wait(0.1f);
        Assert.True(File.Exists(ScreenshotHandler.savedImagePath));
        Assert.Contains("Show being called", play.Log);
    }

    [Theory]
    [InlineData(5, 2, 5)]
    [InlineData(5, 5, 6)]
    public void OnlyTheFurthestLevelUnlocksTheNext(int reached, int played, int after)
    {
        // LevelCompleted raises the stored Level only when the level played is the furthest one
        // reached: playing 2 with 5 reached leaves 5, and playing 5 gives 6.
        using var play = PlayLevel(reached, played);
        UI.LevelCompleted();
        Assert.Equal(after, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void AWrongDotInALevelShowsTheFailedPanel()
    {
        using var play = PlayLevel(1, 1);
        // With no round won, the first progress step is still to do. The level shows its own
        // failed panel and continue button instead of the game over window.
        play.Pick(false);
        play.Until(() => Play.Shown("LevelFailedPanel"));
        Assert.Equal("Level 1", Play.Text("IncompleteText"));
        Assert.Equal("progress to do", Play.Get<Image>("ProgressStep1").sprite.name);
        Assert.False(Play.Shown("GameOverWindow"));
        Assert.True(Play.Shown("LevelContinue"));
    }

    [Fact]
    public void TheProgressBarFillsByTheShareOfRoundsWon()
    {
        using var play = PlayLevel(6, 6);
        // Level 6 is drawn as ten steps. With 4 rounds left the first 6 steps are done and the
        // rest to do. With 8 left only 2 are done, so step 3 turns back to to do.
        GameManager.instance.totalRoundsInLevel = 4;
        UI.levelFailedPanel.SetActive(true);
        Object.FindObjectOfType<LevelScreenManager>().SetLevelFailedScreen();
        var steps = Enumerable.Range(1, 10).Select(i => Play.Get<Image>("ProgressStep" + i).sprite.name).ToArray();
        Assert.Equal(Enumerable.Repeat("progress done", 6).Concat(Enumerable.Repeat("progress to do", 4)), steps);
        GameManager.instance.totalRoundsInLevel = 8;
        Object.FindObjectOfType<LevelScreenManager>().SetLevelFailedScreen();
        Assert.Equal("progress to do", Play.Get<Image>("ProgressStep3").sprite.name);
    }

    [Fact]
    public void NextLevelPlaysTheFollowingLevel()
    {
        using var play = PlayLevel(1, 1);
        // With one round left, a single right board completes level 1, and NextLevel then starts
        // level 2 at round 18 with 8 rounds.
        GameManager.instance.totalRoundsInLevel = 1;
        play.Pick(true);
        play.Until(() => Play.Shown("LevelCompletePanel"));
        play.Click("NextLevel");
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(2, GameManager.instance.currentLevel);
        Assert.Equal(18, GameManager.instance.currentRound);
        Assert.Equal(8, GameManager.instance.totalRoundsInLevel);
    }

    [Fact]
    public void AContinueInALevelKeepsTheRoundsLeft()
    {
        using var play = PlayLevel(1, 1);
        // One win in level 1 leaves 6 rounds. After a wrong pick, continuing reloads the game with
        // those 6 rounds. Within another 0.5 s the saved score of 1 is restored and doReward is
        // cleared.
        play.Pick(true);
        play.Until(() => GameManager.instance.totalRoundsInLevel == 6);
        play.Pick(false);
        play.Until(() => Play.Shown("LevelFailedPanel"));
        play.Click("LevelContinue", 0.5f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(6, GameManager.instance.totalRoundsInLevel);
        Assert.Contains("have save", play.Log);
        play.Wait(0.5f);
        Assert.Equal(1, GameManager.instance.score);
        Assert.Equal(0, PlayerPrefs.GetInt("doReward"));
    }

    [Fact]
    public void HomeFromLevelSelectGoesBackToTheMenu()
    {
        using var play = LevelSelect(1);
        // Home needs the 1.1 s wait for the MainMenu scene to load.
        play.Click("Home", 1.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
    }
}
