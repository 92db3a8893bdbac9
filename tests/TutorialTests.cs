/*
 * Tests the first-run tutorial: with no TotalGames saved, both mode buttons lead to the Tutorial
 * scene, which records the mode asked for in TutorialManager.launchMode, guides one round, then
 * shows a play screen whose buttons depend on that mode. Finish plays the round through by tapping
 * every dot of the active colour once picking is allowed, then waits for the play screen. Tests
 * read GameManager.instance and saved prefs to check what the tutorial changed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialTests
{
    /// <summary>The tutorial played through: both dots of the active colour tapped.</summary>
    static void Finish(Play play)
    {
        play.Pick(true);
        // Until's default limit of 30 s applies to the play screen appearing.
        play.Until(() => Play.Shown("PlayScreen"));
    }

    [Theory]
    [InlineData("Classic", TutorialManager.LaunchMode.Arcade)]
    [InlineData("Levels", TutorialManager.LaunchMode.Levels)]
    public void OnTheFirstRunBothModesGoToTheTutorialKeepingTheModeAskedFor(string button, TutorialManager.LaunchMode mode)
    {
        // No prefs are given, so TotalGames is unset and this counts as a first run.
        using var play = new Play("MainMenu");
        play.Click(button);
        Assert.Equal("Tutorial", Engine.SceneName);
        Assert.Equal(mode, TutorialManager.launchMode);
    }

    [Fact]
    public void TheGuidedRoundTeachesTheRulesAndTappingBothMatchingDotsEndsIt()
    {
        using var play = new Play("MainMenu");
        play.Click("Classic");
        Assert.Equal("Remember where each colour is.", Play.Text("InstructionText"));
        play.Until(() => Play.Text("InstructionText") == "The background takes the colour of some of the dots.");
        // The guided round always has 4 dots, 2 of them in the active colour.
        Assert.Equal(4, Object.FindObjectsOfType<Dot>().Length);
        Assert.Equal(2, Play.Dots(true).Length);
        play.Until(() => GameManager.instance.isPicking);
        Assert.Equal("Tap every dot of the background's colour.", Play.Text("InstructionText"));
        // After 3.6 s of picking, the background takes the active colour and only the active dots'
        // first child carries an iTween animation.
        play.Wait(3.6f);
        Assert.Equal(GameManager.instance.activeColor, Camera.main.backgroundColor);
        Assert.All(Play.Dots(true), d => Assert.NotNull(d.transform.GetChild(0).GetComponent<iTween>()));
        Assert.All(Play.Dots(false), d => Assert.Null(d.transform.GetChild(0).GetComponent<iTween>()));

        // A wrong tap in the tutorial ends nothing: picking goes on and no dot switches to its
        // wrong sprite.
        play.Tap(Play.Dots(false)[0].position);
        play.Wait(1);
        Assert.True(GameManager.instance.isPicking);
        Assert.All(Object.FindObjectsOfType<Dot>(), d => Assert.NotSame(d.wrongSprite, d.sp.sprite));
        Finish(play);
        // Finishing stores TotalGames as 1, leaves tutorial mode, and offers Play in place of the
        // Classic button.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
        Assert.False(GameManager.instance.isTutorial);
        Assert.True(Play.Shown("Play"));
        Assert.False(Play.Shown("Classic"));
    }

    [Theory]
    [InlineData("Classic", "Game", false)]
    [InlineData("Levels", "Levels", true)]
    public void PlayAfterTheTutorialStartsTheModeThatWasAskedFor(string button, string scene, bool level)
    {
        using var play = new Play("MainMenu");
        play.Click(button);
        Finish(play);
        // The Levels button leads to the Levels scene with isLevel true; Classic leads to Game
        // with it false.
        play.Click("Play", 1.1f);
        Assert.Equal(scene, Engine.SceneName);
        Assert.Equal(level, GameManager.instance.isLevel);
    }

    [Fact]
    public void FromTheSettingsThePlayScreenOffersBothModes()
    {
        // TotalGames 3 means the tutorial was played, so it is reached only through Settings,
        // recorded as the Settings mode.
        using var play = new Play("MainMenu", ("TotalGames", 3));
        play.Click("Settings");
        play.Click("Tutorial");
        Assert.Equal("Tutorial", Engine.SceneName);
        Assert.Equal(TutorialManager.LaunchMode.Settings, TutorialManager.launchMode);
        Finish(play);
        // Started from Settings, the play screen offers both modes rather than a single Play
        // button.
        Assert.False(Play.Shown("Play"));
        Assert.True(Play.Shown("Levels"));
        play.Click("Classic", 1.1f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.False(GameManager.instance.isLevel);
    }

    [Fact]
    public void SkipCountsTheTutorialAsPlayedAndStartsTheGame()
    {
        using var play = new Play("MainMenu");
        play.Click("Levels");
        // Skipping from the Levels button still opens the Game scene, and counts the tutorial as
        // played.
        play.Click("Skip", 1.1f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
        Assert.False(GameManager.instance.isTutorial);
    }
}
