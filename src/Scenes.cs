/*
 * Builds each scene in code. Register gives Engine one builder per scene name, and loading that
 * name runs the builder. The builder creates the camera, canvas, managers and panels, fills the
 * components' fields and hooks each button's onClick to a method on those components. Builders
 * share only the two colour fields and the small helpers at the end, and each call creates fresh
 * objects, so no SoundManager or canvas is shared between scenes. A scene name given to Register
 * must match the string later used to load it, such as the one the Multiplayer button passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The start. A Unity game is started by its scenes; here each scene is a builder that creates its
/// objects and components, sets the values the inspector holds and wires each button to its handler.
/// They are registered in build order.
/// </summary>
public static class Scenes {

	/// <summary>
	/// One colour per dot kind, in a fixed order. MainMenu turns each into a dot prefab and
	/// Multiplayer turns each into an MpDot prefab, so index 0 here is index 0 of game.dots and of
	/// mp.dotsPrefabs. Hand paints its dot with entry 0.
	/// </summary>
	static readonly Color[] dotColours = {
		new Color (0.95f, 0.33f, 0.38f), new Color (0.22f, 0.6f, 0.95f), new Color (0.35f, 0.8f, 0.45f), new Color (1f, 0.78f, 0.2f)
	};
	/// <summary>
	/// White at zero alpha. ResponseText starts in it, so the label exists but shows nothing until
	/// its colour is changed.
	/// </summary>
	static readonly Color transparent = new Color (1, 1, 1, 0);

	/// <summary>
	/// Engine.Register appends a name it has not seen and replaces the builder of one it knows,
	/// keeping its place. Calling this twice therefore leaves six scenes with the indexes they got
	/// the first time.
	/// </summary>
	public static void Register () {
		Engine.Register ("Splash", Splash);
		Engine.Register ("MainMenu", MainMenu);
		Engine.Register ("Game", Game);
		Engine.Register ("Tutorial", Tutorial);
		Engine.Register ("Levels", Levels);
		Engine.Register ("Multiplayer", Multiplayer);
	}

	static void Splash () {
		Cam ();
		GameObject canvas = Ui ("Canvas");
		SplashScreenManager splash = canvas.AddComponent<SplashScreenManager> ();
		splash.tallatecLogoImage = Img (canvas, "Logo", "studio logo");
		// Circles starts inactive, so its components are not woken or updated when the scene
		// finishes building. The manager holds the object as well as its animation and its Image.
		GameObject circles = Ui ("Circles", canvas, false);
		splash.animation = circles.AddComponent<DotsSpinningAnimation> ();
		splash.memdotCirclesImage = circles.GetComponent<Image> ();
		splash.memdotCirclesImage.sprite = new Sprite ("circles");
		splash.memdotCircleGameObject = circles;
		canvas.AddComponent<LanguageChooser> ();
	}

	static void MainMenu () {
		Cam ();
		// The game controller comes first, so that its Start runs before the menu's.
		GameObject controller = new GameObject ("GameManager");
		GameManager game = controller.AddComponent<GameManager> ();
		// An inactive holder for templates. The dots, hands and highscore characters under it are
		// not active in the hierarchy, so GameObject.Find, FindObjectsOfType and the frame loop
		// skip them. Copies made by Instantiate keep each template's own active flag and get no
		// parent, so they come out active.
		GameObject prefabs = Obj ("Prefabs", controller, false);
		// Array.ConvertAll keeps order, giving four prefabs named Dot under Prefabs, one per entry
		// of dotColours.
		game.dots = Array.ConvertAll (dotColours, colour => DotPrefab (prefabs, colour));
		// The last argument is the x offset of the hand's dot relative to the hand: 0 for Hand and
		// 1 for HandRight.
		game.hands = new[] { Hand (prefabs, "Hand", 0), Hand (prefabs, "HandRight", 1) };
		game.highscoreCharacters = new[] { SpriteObject (prefabs, "HighscoreCharacter1"), SpriteObject (prefabs, "HighscoreCharacter2") };
		game.highscoreBackground = new Color (1f, 0.85f, 0.3f);
		RandomText praise = controller.AddComponent<RandomText> ();
		praise.randomPositive01 = new[] { "Praise01", "Praise02", "Praise03" };
		praise.randomPositive02 = new[] { "Praise04", "Praise05", "Praise06" };
		GameCenter gameCenter = controller.AddComponent<GameCenter> ();
		// The leaderboard id is copied from the newly added GameCenter at build time. GPGscript
		// holds whatever GameCenter's field contains right after AddComponent, and a later
		// reassignment of that field is not seen here.
		controller.AddComponent<GPGscript> ().leaderboardID = gameCenter.leaderboardID;
		new GameObject ("ScoreKeeper").AddComponent<ScoreKeeper> ();
		GameObject ads = new GameObject ("Ads");
		ads.AddComponent<AdsSingleton> ();
		ads.AddComponent<ResetAdsSession> ();
		// The returned SoundManager is kept so that the Music and SFX toggles below can call its
		// SetMusic and SetSFX.
		SoundManager sound = Sound ();

		GameObject canvas = Ui ("Canvas");
		MainMenuManager menu = canvas.AddComponent<MainMenuManager> ();
		// Only MainPanel starts active; the settings, share and credits panels are created hidden.
		// Each chained assignment both stores the panel in the menu and keeps a local for wiring
		// its buttons.
		GameObject main = menu.mainMenu = Ui ("MainPanel", canvas);
		GameObject settings = menu.settingsScreen = Ui ("SettingsPanel", canvas, false);
		menu.shareScreen = Ui ("SharePanel", canvas, false);
		menu.creditScreen = Ui ("CreditsPanel", canvas, false);
		Img (main, "Title", "title").gameObject.AddComponent<MainMenuAnimation> ().direction = MainMenuAnimation.Direction.Down;
		Img (main, "Spinner", "dots ring").gameObject.AddComponent<ImageRotator> ();
		Ui ("Character", main).AddComponent<RandomImageSelector> ().sprites = new[] { new Sprite ("character 1"), new Sprite ("character 2"), new Sprite ("character 3") };
		menu.highscoreText = Label (main, "HighscoreText");
		menu.levelText = Label (main, "LevelText");
		// Toggle names the objects MusicSlider and MusicHandle and uses Music as the PlayerPrefs
		// key. Each change hands the slider to sound.SetMusic.
		menu.musicSlider = Toggle (main, "Music", sound.SetMusic);
		menu.sfxSlider = Toggle (main, "SFX", sound.SetSFX);
		GameObject modes = Ui ("ModeButtons", main);
		modes.AddComponent<MenuSlideIn> ();
		Btn (modes, "Classic", menu.StartArcadeMode);
		Btn (modes, "Levels", menu.StartLevels);
		MpOtherFunctions sceneLoader = canvas.AddComponent<MpOtherFunctions> ();
		// The lambda captures sceneLoader, and the scene is asked for by name. The string must
		// equal the name given to Engine.Register in Register.
		Btn (modes, "Multiplayer", () => sceneLoader.loadScene ("Multiplayer"));
		Btn (main, "Settings", menu.StartSettings).gameObject.AddComponent<PopButton> ().delay = 0.5f;
		Btn (main, "Share", menu.StartShareScreen);
		Btn (main, "Leaderboard", menu.StartGameCenter);
		Btn (main, "RemoveAds", menu.RemoveAds);
		LinkListener link = canvas.AddComponent<LinkListener> ();
		Btn (settings, "Credits", menu.StartCredits);
		Btn (settings, "Rate", menu.StartRate);
		Btn (settings, "Mail", menu.StartMail);
		Btn (settings, "SMS", menu.StartSMS);
		Btn (settings, "Twitter", menu.StartTwitter);
		Btn (settings, "Restore", menu.RestoreRemoveAds);
		Btn (settings, "Tutorial", menu.StartTutorial);
		Btn (settings, "Website", () => link.OpenWeb ("https://example.com/privacy"));
		// ReturnHome is given the panel to leave, so settings and credits share one handler and
		// each lambda names its own panel.
		Btn (settings, "SettingsBack", () => menu.ReturnHome (settings));
		Btn (menu.creditScreen, "CreditsBack", () => menu.ReturnHome (menu.creditScreen));

		MainMenuLoc loc = canvas.AddComponent<MainMenuLoc> ();
		loc.slogan = Label (main, "Slogan");
		loc.settings = Label (settings, "SettingsTitle");
		loc.likeLabel = Label (main, "LikeLabel");
		loc.inviteLabel = Label (main, "InviteLabel");

		// FakeIAPHolder is stored both in menu.fakeIAP and in a local. Its purchase and failure
		// panels start hidden, and CloseFail, inside the failure panel, calls hideFail.
		FakeIAPHolder fakeIAP = menu.fakeIAP = canvas.AddComponent<FakeIAPHolder> ();
		fakeIAP.fakeIAPUI = Ui ("PurchasePanel", canvas, false);
		fakeIAP.fakePurchaseFail = Ui ("PurchaseFailedPanel", canvas, false);
		Btn (fakeIAP.fakePurchaseFail, "CloseFail", fakeIAP.hideFail);
		new GameObject ("Rain").AddComponent<ParticleSystem> ().gameObject.AddComponent<RainController> ();
	}

	static void Game () {
		Cam ();
		Sound ();
		GameObject canvas = Ui ("Canvas");
		// A UI object with no parent, beside Canvas rather than inside it. It carries UIManager,
		// LevelScreenManager, ReviewManager, RewardAds and GameLoc, and UIManager receives the
		// review and reward components as fields.
		GameObject manager = Ui ("UIManager");
		UIManager ui = manager.AddComponent<UIManager> ();
		LevelScreenManager screens = manager.AddComponent<LevelScreenManager> ();
		ReviewManager review = ui.reviewScreenManager = manager.AddComponent<ReviewManager> ();
		RewardAds rewardAds = ui.rewardAds = manager.AddComponent<RewardAds> ();
		GameLoc loc = manager.AddComponent<GameLoc> ();

		ui.whiteTimer = new Sprite ("timer white");
		ui.grayTimer = new Sprite ("timer gray");
		ui.timer = Ui ("Timer", canvas, false);
		// Twelve images, TimerDot1 to TimerDot12, are placed under the hidden Timer, and all start
		// with the white timer sprite.
		for (int i = 1; i <= 12; i++) {
			Img (ui.timer, "TimerDot" + i, "timer white");
		}
		GameObject inGame = ui.inGame = Ui ("InGame", canvas);
		Label (inGame, "ScoreText", "0").color = new Color (0.55f, 0.55f, 0.6f);
		Img (Btn (inGame, "PauseButton", ui.PauseGame).gameObject, "PauseIcon", "pause").color = new Color (0.55f, 0.55f, 0.6f);
		Label (canvas, "ResponseText").color = transparent;
		// NewDotHint is created hidden inside InGame, and only its label is kept, in GameLoc.
		loc.newDotLabel = Label (Ui ("NewDotHint", inGame, false), "NewDotLabel");
		ui.highscorePanel = Ui ("HighscorePanel", canvas, false);
		Label (ui.highscorePanel, "HighscoreAnim");
		loc.highscoreAnimText = Label (ui.highscorePanel, "HighscoreAnimLabel");
		GameObject circle = Ui ("WrongDotCircle", canvas);
		// WrongDotCircle itself is active, but its UICircle2 and Animator start disabled.
		circle.AddComponent<UICircle2> ().enabled = false;
		circle.AddComponent<Animator> ().enabled = false;

		ui.pauseScreen = Ui ("PauseScreen", canvas, false);
		Btn (ui.pauseScreen, "Resume", ui.UnpauseGame);

		GameObject over = Ui ("GameOverWindow", canvas, false);
		GameOverWindow window = ui.gameOverScreen = over.AddComponent<GameOverWindow> ();
		loc.highscoreLabel = Label (over, "HighscoreLabel");
		window.highscoreText = Label (over, "HighscoreText");
		loc.scoreLabel = Label (over, "ScoreLabel");
		window.finalscoreText = Label (over, "FinalScoreText");
		// The Continue button starts hidden and is stored as its GameObject. LevelContinue on the
		// failed panel calls the same rewardAds.showReward.
		rewardAds.rewardAdsButtonArcade = Btn (over, "Continue", rewardAds.showReward, false).gameObject;
		Btn (over, "Restart", ui.RestartGame);
		Btn (over, "Home", ui.ReturnHome);
		Btn (over, "Share", ui.StartShareScreen);
		loc.likeLabel = Label (over, "LikeLabel");
		loc.inviteLabel = Label (over, "InviteLabel");
		Btn (over, "Mail", ui.StartMail);
		Btn (over, "SMS", ui.StartSMS);
		Btn (over, "Twitter", ui.StartTwitter);

		// Eleven sprites, with index i holding level character i + 1. For example, characters[0]
		// is level character 1 and characters[10] is level character 11.
		screens.characters = new Sprite [11];
		for (int i = 0; i < 11; i++) {
			screens.characters [i] = new Sprite ("level character " + (i + 1));
		}
		GameObject complete = ui.levelCompletePanel = Ui ("LevelCompletePanel", canvas, false);
		screens.completeText = Label (complete, "CompleteText");
		screens.headImage = Img (complete, "Head", "level character");
		screens.messageText = Label (complete, "CharacterMessage");
		screens.awaitText = Label (complete, "AwaitText");
		Btn (complete, "NextLevel", ui.StartNextLevel);
		Btn (complete, "CompleteHome", ui.ReturnHome);
		Btn (complete, "CompleteRestart", ui.RestartGame);
		GameObject failed = ui.levelFailedPanel = Ui ("LevelFailedPanel", canvas, false);
		screens.incompleteText = Label (failed, "IncompleteText");
		Progress progress = screens.levelProgress = Ui ("Progress", failed).AddComponent<Progress> ();
		progress.activeImage = new Sprite ("progress done");
		progress.disabledImage = new Sprite ("progress to do");
		// Ten step images, ProgressStep1 to ProgressStep10, all start with the same to-do sprite
		// that Progress holds as disabledImage.
		for (int i = 1; i <= 10; i++) {
			Img (progress.gameObject, "ProgressStep" + i, "progress to do");
		}
		Btn (failed, "FailedHome", ui.ReturnHome);
		Btn (failed, "FailedRestart", ui.RestartGame);
		loc.unluckyLabel = Label (ui.levelFailedPanel, "UnluckyLabel");
		loc.messageLabel = Label (ui.levelFailedPanel, "MessageLabel");
		loc.tryAgainLabel = Label (ui.levelFailedPanel, "TryAgainLabel");
		rewardAds.rewardAdsButtonLevel = Btn (ui.levelFailedPanel, "LevelContinue", rewardAds.showReward, false).gameObject;

		// Inside the hidden review screen, ReviewQuestion is active while ReviewRate and
		// ReviewEmail are hidden. ReviewClose sits on the screen itself, outside those three
		// parts.
		review.parentObject = Ui ("ReviewScreen", canvas, false);
		review.review01 = Ui ("ReviewQuestion", review.parentObject);
		Btn (review.review01, "ReviewYes", review.ShowAppStoreReviewProposal);
		Btn (review.review01, "ReviewNo", review.ShowEmailUsProposal);
		review.review02 = Ui ("ReviewRate", review.parentObject, false);
		Btn (review.review02, "RateAppStore", review.OnClickRateAppStore);
		review.review03 = Ui ("ReviewEmail", review.parentObject, false);
		Btn (review.review03, "EmailUs", review.OnClickEmailUs);
		Btn (review.parentObject, "ReviewClose", review.HideReviewScreen);
	}

	static void Tutorial () {
		Cam ();
		Sound ();
		GameObject canvas = Ui ("Canvas");
		GameObject manager = Ui ("TutorialManager");
		TutorialManager tutorial = manager.AddComponent<TutorialManager> ();
		TutorialLoc loc = manager.AddComponent<TutorialLoc> ();
		// One Label serves both TutorialManager and TutorialLoc. Its colour starts at alpha 0, so
		// the text is present but invisible.
		tutorial.instructionText = loc.instructionLabel = Label (canvas, "InstructionText");
		tutorial.instructionText.color = new Color (0.3f, 0.3f, 0.35f, 0);
		tutorial.skipTutorialText = Label (Btn (canvas, "Skip", tutorial.StartSkip).gameObject, "SkipText", ">>");
		// PlayScreen starts hidden, and each of its three buttons is stored as a GameObject on
		// TutorialManager.
		GameObject playScreen = tutorial.PlayScreen = Ui ("PlayScreen", canvas, false);
		loc.readyLabel = Label (playScreen, "ReadyLabel");
		tutorial.arcadeButton = Btn (playScreen, "Classic", tutorial.StartArcadeMode).gameObject;
		tutorial.levelsButton = Btn (playScreen, "Levels", tutorial.StartLevels).gameObject;
		tutorial.playButton = Btn (playScreen, "Play", tutorial.StartGame).gameObject;
	}

	static void Levels () {
		Cam ();
		Sound ();
		GameObject canvas = Ui ("Canvas");
		LevelUIManager levels = canvas.AddComponent<LevelUIManager> ();
		canvas.AddComponent<LevelLoc> ().levelHeader = Label (canvas, "LevelHeader");
		Sprite gray = new Sprite ("level locked"), passed = new Sprite ("level passed"), active = new Sprite ("level open");
		// Eleven level buttons, Level1 to Level11, each get an Image and a LevelItem, and all
		// items share the same three sprites.
		for (int level = 1; level <= 11; level++) {
			// A for loop has one variable for all passes, so a lambda capturing level would see
			// 12, its value after the loop, on every button. Copying it into chosen gives each
			// lambda its own value, so Level3 calls LoadLevel(3).
			int chosen = level;
			GameObject button = Btn (canvas, "Level" + level, () => levels.LoadLevel (chosen)).gameObject;
			button.AddComponent<Image> ();
			LevelItem item = button.AddComponent<LevelItem> ();
			item.itemLevel = level;
			item.graySprite = gray;
			item.passedSprite = passed;
			item.activeSprite = active;
		}
		Btn (canvas, "Home", levels.ReturnHome);
	}

	/// <summary>
	/// Unlike every other scene except Splash, no SoundManager is built here.
	/// </summary>
	static void Multiplayer () {
		Cam ();
		GameObject canvas = Ui ("Canvas");
		canvas.AddComponent<MpOtherFunctions> ();
		// A root created inactive, so the four MpDot templates under it stay out of the frame loop
		// and out of Find.
		GameObject prefabs = Obj ("Prefabs", null, false);
		MpGameManager mp = new GameObject ("MpGameManager").AddComponent<MpGameManager> ();
		mp.bottomDots = new List<MpDots> ();
		mp.upperDots = new List<MpDots> ();
		mp.myGrid = new List<Vector2> ();
		// One MpDot template per dotColours entry, in the same order, each with a Dot and a
		// CircleCollider2D.
		mp.dotsPrefabs = Array.ConvertAll (dotColours, colour => {
			GameObject dot = SpriteObject (prefabs, "MpDot", colour);
			dot.AddComponent<Dot> ();
			dot.AddComponent<CircleCollider2D> ();
			return dot;
		});
		// Both zones are roots: the bottom one at y = -3 and the upper one at y = 2.5 in world
		// units.
		mp.bottomZone = SpriteObject (null, "BottomZone");
		mp.bottomZone.transform.position = new Vector3 (0, -3);
		mp.upperZone = SpriteObject (null, "UpperZone");
		mp.upperZone.transform.position = new Vector3 (0, 2.5f);
		mp.gridBottomLimit = 15;
		mp.round = 4;
		mp.maxDotCounts = 6;
		mp.globalGuessingTime = 5;
		mp.lives = Ui ("Lives", canvas);
		// Three hearts per player, BottomHeart1 to 3 and UpperHeart1 to 3, interleaved under
		// Lives. The arrays are sized 3 to match the three lives set below.
		mp.bottomHearts = new GameObject [3];
		mp.upperHearts = new GameObject [3];
		for (int i = 0; i < 3; i++) {
			mp.bottomHearts [i] = Img (mp.lives, "BottomHeart" + (i + 1), "heart").gameObject;
			mp.upperHearts [i] = Img (mp.lives, "UpperHeart" + (i + 1), "heart").gameObject;
		}
		mp.bottomLives = mp.upperLives = 3;
		mp.bottomTimerImage = Img (canvas, "BottomTimer", "timer bar");
		mp.upperTimerImage = Img (canvas, "UpperTimer", "timer bar");
		mp.bottomGameOverObj = Ui ("BottomGameOver", canvas, false);
		mp.bottomMsg = Label (mp.bottomGameOverObj, "BottomMessage");
		mp.upperGameOverObj = Ui ("UpperGameOver", canvas, false);
		mp.upperMsg = Label (mp.upperGameOverObj, "UpperMessage");
		Btn (canvas, "Start", mp.startGame);
		mp.pauseButton = Btn (canvas, "Pause", mp.pauseGame).gameObject;
		// Quit and Reload start hidden while Pause starts shown, and all three are kept as
		// GameObjects on MpGameManager.
		mp.quitButton = Btn (canvas, "Quit", mp.quit, false).gameObject;
		mp.reloadButton = Btn (canvas, "Reload", mp.reload, false).gameObject;
	}

	static void Cam () {
		GameObject camera = new GameObject ("Main Camera");
		// Camera.main returns the first enabled camera tagged MainCamera. This tag is what lets
		// code such as Engine.Tap find the camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
	}

	/// <summary>
	/// Each call builds a new SoundManager with its own AudioMixer. The four snapshots all belong
	/// to that mixer, and the sfx AudioSource sits on the SoundManager's own object.
	/// </summary>
	static SoundManager Sound () {
		SoundManager sound = new GameObject ("SoundManager").AddComponent<SoundManager> ();
		AudioMixer mixer = sound.audioMixer = new AudioMixer ();
		sound.menuSnapshot = new AudioMixerSnapshot (mixer, "Menu");
		sound.inGameSnapshot = new AudioMixerSnapshot (mixer, "InGame");
		sound.inGameFinalSnapshot = new AudioMixerSnapshot (mixer, "InGameFinal");
		sound.musicMute = new AudioMixerSnapshot (mixer, "MusicMute");
		sound.bgColorOff = new AudioClip ("background colour off");
		sound.bgColorOn = new AudioClip ("background colour on");
		sound.dotCorrect = new AudioClip ("dot correct");
		sound.dotWrong = new AudioClip ("dot wrong");
		sound.highscoreEffect = new AudioClip ("highscore");
		sound.sfxSource = sound.gameObject.AddComponent<AudioSource> ();
		return sound;
	}

	// A dot: its fill, its Dot, a collider to tap, and the edge that stays when the fill fades.
	static GameObject DotPrefab (GameObject holder, Color colour) {
		GameObject dot = SpriteObject (holder, "Dot", colour);
		// The Dot tag lets GameObject.FindGameObjectsWithTag collect the dots. The template itself
		// is skipped while its holder is inactive.
		dot.tag = "Dot";
		dot.AddComponent<Dot> ().wrongSprite = new Sprite ("wrong dot");
		dot.AddComponent<CircleCollider2D> ();
		// Edge is a child sprite. Its name-based sprite from SpriteObject is replaced at once by
		// dot edge, and its grey tint is fixed rather than following the dot's colour.
		SpriteObject (dot, "Edge", new Color (0.85f, 0.85f, 0.85f)).GetComponent<SpriteRenderer> ().sprite = new Sprite ("dot edge");
		return dot;
	}

	static GameObject Hand (GameObject holder, string name, float x) {
		GameObject hand = SpriteObject (holder, name);
		// HandDot always takes dotColours[0], and x moves it along the hand's local x axis.
		SpriteObject (hand, "HandDot", dotColours [0]).transform.localPosition = new Vector3 (x, 0);
		return hand;
	}

	/// <summary>
	/// The colour is nullable because a Color value cannot be a default parameter in C#, and null
	/// gives white. The sprite is named after the object.
	/// </summary>
	static GameObject SpriteObject (GameObject parent, string name, Color? colour = null) {
		GameObject g = Obj (name, parent);
		SpriteRenderer renderer = g.AddComponent<SpriteRenderer> ();
		renderer.color = colour ?? Color.white;
		renderer.sprite = new Sprite (name);
		return g;
	}

	/// <summary>
	/// The types go to the GameObject constructor, which gives the object a RectTransform instead
	/// of a plain Transform when RectTransform is among them. A null parent makes the object a
	/// root.
	/// </summary>
	static GameObject Obj (string name, GameObject parent, bool active = true, params Type[] types) {
		GameObject g = new GameObject (name, types);
		g.transform.SetParent (parent == null ? null : parent.transform);
		g.SetActive (active);
		return g;
	}

	static GameObject Ui (string name, GameObject parent = null, bool active = true) {
		return Obj (name, parent, active, typeof(RectTransform));
	}

	static Text Label (GameObject parent, string name, string text = "") {
		Text label = Ui (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static Image Img (GameObject parent, string name, string sprite) {
		Image image = Ui (name, parent).AddComponent<Image> ();
		image.sprite = new Sprite (sprite);
		return image;
	}

	/// <summary>
	/// Passing active as false creates the button hidden, with its listener already attached.
	/// </summary>
	static Button Btn (GameObject parent, string name, UnityAction click, bool active = true) {
		Button button = Ui (name, parent, active).AddComponent<Button> ();
		button.onClick.AddListener (click);
		return button;
	}

	// An off/on switch: a slider with a tinted handle, set from PlayerPrefs when shown.
	static Slider Toggle (GameObject parent, string key, Action<Slider> changed) {
		GameObject g = Ui (key + "Slider", parent);
		Slider slider = g.AddComponent<Slider> ();
		// The handle is a child named key + Handle. Its RectTransform becomes the slider's
		// handleRect, and ImageButtonOverlay gets white and grey as its two colours.
		ImageButtonOverlay overlay = Ui (key + "Handle", g).AddComponent<ImageButtonOverlay> ();
		overlay.activeColor = Color.white;
		overlay.disabledColor = new Color (0.6f, 0.6f, 0.6f);
		slider.handleRect = (RectTransform)overlay.transform;
		// SetDefaultSliderValue receives the same key string, Music or SFX, that names the
		// objects.
		g.AddComponent<SetDefaultSliderValue> ().playerPrefsKey = key;
		// The listener drops the float and passes the slider itself, so the handler gets the
		// Slider rather than the new value.
		slider.onValueChanged.AddListener (value => changed (slider));
		return slider;
	}
}
