/*
 * Tests the splash screen, the main menu and its language by starting Play at a scene, letting
 * game time pass, and reading UI components found by name. One test runs the game twice in the
 * same folder so values saved in the first run are read by the second. The language test swaps the
 * UI culture and puts it back in a finally block.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashFadesTheLogoSpinsTheCirclesAndEndsInTheMainMenu()
    {
        using var play = new Play("Splash");
        play.Wait(1);
        // One second in, the logo's alpha is mid-fade; by ten seconds it is 0 while the splash
        // scene is still shown.
        Assert.InRange(Play.Get<Image>("Logo").canvasRenderer.GetAlpha(), 0.3f, 0.6f);
        play.Wait(9);
        Assert.Equal(0, Play.Get<Image>("Logo").canvasRenderer.GetAlpha());
        Assert.NotEqual(0, GameObject.Find("Circles").transform.eulerAngles.z);
        Assert.Equal("Splash", Engine.SceneName);
        play.Wait(6);
        Assert.Equal("MainMenu", Engine.SceneName);
    }

    [Fact]
    public void MenuShowsTheSavedScoreLevelAndSoundSettingsAndASecondRunRemembersThem()
    {
        using var first = new Play("MainMenu", ("Highscore", 12), ("Level", 4), ("Music", 1));
        first.Wait(1);
        Engine.Quit();
        // This run reuses the first run's folder and so does not delete it; the first Play,
        // disposed last, removes it.
        using var play = new Play("MainMenu", first.Folder);
        play.Wait(1);
        Assert.Equal("Highscore: 12", Play.Text("HighscoreText"));
        Assert.Equal("Level: 4", Play.Text("LevelText"));
        // With Music saved as 1 the slider reads 1, the music handle takes its disabled colour and
        // the mixer is in its MusicMute state.
        Assert.Equal(1, Play.Get<Slider>("MusicSlider").value);
        Assert.Equal(Play.Get<ImageButtonOverlay>("MusicHandle").disabledColor, Play.Get<Image>("MusicHandle").color);
        Assert.Equal(Play.Get<ImageButtonOverlay>("SFXHandle").activeColor, Play.Get<Image>("SFXHandle").color);
        Assert.Equal("MusicMute", SoundManager.soundInstance.audioMixer.current.name);
        Assert.Equal(2000, Object.FindObjectOfType<RainController>().GetComponent<ParticleSystem>().emissionRate);
        Assert.Equal("Popping Animation", Play.Get<Animator>("Settings").state);
        // Both runs count as launches, so the saved count reaches 2.
        Assert.Equal(2, PlayerPrefs.GetInt("LaunchCount"));
        // Lazy: each seed from 0 to 9 is set and the menu reloaded only when Distinct enumerates,
        // and the ten picks give exactly 3 characters.
        var characters = Enumerable.Range(0, 10).Select(seed => { Random.seed = seed; Engine.Load("MainMenu"); return Play.Get<Image>("Character").overrideSprite.name; });
        Assert.Equal(3, characters.Distinct().Count());
    }

    [Theory]
    [InlineData("es-ES", "¿Qué tan buena es tu memoria?", "Récord: 0")]
    [InlineData("sv-SE", "How good is your memory?", "Highscore: 0")]
    public void MenuSpeaksTheSystemLanguageOrAustralianEnglish(string culture, string slogan, string highscore)
    {
        var saved = CultureInfo.CurrentUICulture;
        // Spanish gets translated text; Swedish has none, so English strings are shown.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            using var play = new Play("Splash");
            // 17 s covers the whole splash, which hands over to the main menu by 16 s.
            play.Wait(17);
            Assert.Equal(slogan, Play.Text("Slogan"));
            Assert.Equal(highscore, Play.Text("HighscoreText"));
        }
        finally { CultureInfo.CurrentUICulture = saved; }
    }
}
