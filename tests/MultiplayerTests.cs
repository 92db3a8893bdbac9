/*
 * Tests the two-player split-screen mode by going from the main menu through Multiplayer and
 * Start, then tapping dot positions, waiting game time and reading public fields of the scene's
 * MpGameManager. Each test owns a Play in a using block, so its disposal restores the console and
 * fails the test if the game logged errors. The random seed is fixed after the Multiplayer scene
 * loads but before Start is clicked, so the dot sets drawn at start follow from each test's seed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MultiplayerTests
{
    /// <summary>
    /// Evaluated on every access, so after a reload it finds the manager that exists then, not one
    /// from the scene before.
    /// </summary>
    static MpGameManager Mp => Object.FindObjectOfType<MpGameManager>();

    /// <summary>The Multiplayer scene from the menu, started; each half's colour is shown 1.5 s later.</summary>
    static Play Start(int seed = 3)
    {
        var play = new Play("MainMenu");
        play.Click("Multiplayer");
        Assert.Equal("Multiplayer", Engine.SceneName);
        UnityEngine.Random.seed = seed;
        // 1.6 s is just past the 1.5 s after which each half's colour is shown, so callers see the
        // colours straight away.
        play.Click("Start", 1.6f);
        return play;
    }

    /// <summary>
    /// ToList snapshots the matching dots now, so the result keeps the old targets even after the
    /// half is given a new set.
    /// </summary>
    static IEnumerable<MpDots> Targets(List<MpDots> dots, Color colour) => dots.Where(d => d.myColor == colour).ToList();

    [Fact]
    public void EachHalfGetsItsOwnDotsThenItsColourAndTheDotsHide()
    {
        using var play = Start(45);
        // 25 cells: the first 15 lie in the bottom band (y from -4 to -2) and the last 10 in the
        // upper band (y from 2 to 3).
        Assert.Equal(25, Mp.myGrid.Count);
        Assert.All(Mp.myGrid.Take(15), cell => Assert.InRange(cell.y, -4, -2));
        Assert.All(Mp.myGrid.Skip(15), cell => Assert.InRange(cell.y, 2, 3));
        // The tuple's variable named zone hides the zone type, so global:: is needed to reach the
        // enum values.
        foreach (var (dots, zone, side) in new[] { (Mp.bottomDots, Mp.bottomZone, global::zone.bottom), (Mp.upperDots, Mp.upperZone, global::zone.upper) })
        {
            Assert.InRange(dots.Count, 2, 4);
            // The count of distinct positions equals the count of dots only if no two dots share a
            // cell.
            Assert.Equal(dots.Count, dots.Select(d => d.myPos).Distinct().Count());
            Assert.All(dots, d => Assert.Equal(side, d.myZone));
            Assert.All(dots, d => Assert.Equal(side == global::zone.bottom, d.myPos.y < 0));
            Assert.All(dots, d => Assert.Null(d.GetComponent<Dot>()));
            Assert.All(dots, d => Assert.False(d.GetComponent<SpriteRenderer>().enabled));
            // The zone shows one of its own dots' colours, so each half has at least one target to
            // find.
            Assert.Contains(zone.GetComponent<SpriteRenderer>().color, dots.Select(d => d.myColor));
        }
        Assert.True(Mp.isBottomActive && Mp.isUpperActive);
        // A fill below 0.99 shows the bottom timer has already left its full state.
        Assert.InRange(Play.Get<Image>("BottomTimer").fillAmount, 0, 0.99f);
    }

    [Fact]
    public void ARightTapScoresAWrongTapCostsAHeartAndAFoundColourBringsANewSet()
    {
        using var play = Start(6);
        var targets = Targets(Mp.bottomDots, Mp.bottomColor).ToList();
        var upper = Targets(Mp.upperDots, Mp.upperColor).ToList();
        // Each target is tapped twice; the score then equals the target count only if the second
        // tap on a found dot adds nothing.
        foreach (var dot in targets.Concat(upper).SelectMany(d => new[] { d, d })) play.Tap(dot.myPos);
        Assert.All(targets, d => Assert.Equal(Color.white, d.GetComponent<SpriteRenderer>().color));
        Assert.Equal(targets.Count, Mp.bottomScore);
        Assert.Equal(upper.Count, Mp.upperScore);
        Assert.False(Mp.isBottomActive);
        play.Wait(1.1f);
        // These taps fall in the gap before the new set, and lives stay at 3 afterwards, so taps
        // made then cost no heart.
        foreach (var dot in Mp.bottomDots) play.Tap(dot.transform.position);
        play.Wait(1.5f);
        Assert.DoesNotContain(targets[0], Mp.bottomDots);
        Assert.True(Mp.isBottomActive);
        Assert.Equal(3, Mp.bottomLives);

        // One upper dot not in the upper colour: the tap costs a heart (3 to 2) and leaves the
        // score unchanged.
        var wrong = Mp.upperDots.First(d => d.myColor != Mp.upperColor);
        play.Tap(wrong.myPos);
        Assert.Equal(2, Mp.upperLives);
        Assert.Equal(upper.Count, Mp.upperScore);
        play.Wait(0.6f);
        // A lost heart is hidden by scaling its icon to zero, which has finished within 0.6 s.
        Assert.Equal(Vector3.zero, GameObject.Find("UpperHeart3").transform.localScale);
    }

    [Fact]
    public void APlayerWhoseTimeRunsOutLosesAHeartAndGetsANewSet()
    {
        using var play = Start();
        var first = Mp.bottomDots.ToList();
        // With no taps for 5.1 s, both halves lose one heart each to their timers.
        play.Wait(5.1f);
        Assert.Equal(2, Mp.bottomLives);
        Assert.Equal(2, Mp.upperLives);
        play.Wait(2.6f);
        Assert.DoesNotContain(first[0], Mp.bottomDots);
        Assert.True(Mp.isBottomActive);
    }

    [Fact]
    public void APlayerOutOfLivesSeesTheirScoreAndWhenBothAreOutReloadShows()
    {
        using var play = Start();
        foreach (var dot in Targets(Mp.bottomDots, Mp.bottomColor)) play.Tap(dot.myPos);
        int score = Mp.bottomScore;
        // The upper half never taps, so only timeouts empty its lives; 40 s is the limit for that.
        play.Until(() => Mp.upperLives == 0, 40);
        // Taps after a half is out leave its lives at 0.
        foreach (var dot in Mp.upperDots) play.Tap(dot.myPos);
        Assert.Equal(0, Mp.upperLives);
        play.Until(() => Mp.bottomLives == 0 && Mp.upperLives == 0, 40);
        play.Wait(0.1f);
        // The message pairs each half's final score with " dots!"; the upper half scored nothing.
        Assert.Equal(score + " dots!", Play.Text("BottomMessage"));
        Assert.Equal("0 dots!", Play.Text("UpperMessage"));
        Assert.True(Play.Shown("Reload"));
        Assert.False(Play.Shown("Pause"));
    }

    [Fact]
    public void PauseFreezesTheGameShowsQuitAndHidesTheLives()
    {
        using var play = Start();
        play.Click("Pause", 0);
        // Clicked with no following wait, because game time stands still while paused; the 10 s
        // wait below then costs no heart.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("Quit"));
        Assert.False(Play.Shown("Lives"));
        play.Wait(10);
        Assert.Equal(3, Mp.bottomLives);
        play.Click("Pause", 0);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("Quit"));
        Assert.True(Play.Shown("Lives"));
    }

    [Fact]
    public void ReloadStartsAfreshAndQuitReturnsToTheMainMenu()
    {
        using var play = Start();
        play.Until(() => Play.Shown("Reload"), 40);
        play.Click("Reload", 0.1f);
        Assert.Equal("Multiplayer", Engine.SceneName);
        // An empty dot list and full lives show the reload built a fresh round rather than
        // carrying state over.
        Assert.Empty(Mp.bottomDots);
        Assert.Equal(3, Mp.bottomLives);
        Assert.False(Play.Shown("Reload"));
        play.Click("Pause", 0);
        play.Click("Quit", 0.1f);
        Assert.Equal("MainMenu", Engine.SceneName);
        // Quit from the pause screen also puts the time scale back to 1, which pausing had set to
        // 0.
        Assert.Equal(1, Time.timeScale);
    }
}
