/*
 * Builds each build index's objects in code, with their scripts attached and inspector fields
 * filled. Register pairs indices from GameController with builder methods through Host.Register.
 * Each builder first adds a GameController via Controller, then creates objects with Make, adds
 * components and sets their public fields. Trophies and Stadium read the active scene's build
 * index to choose what to build, so that index must already be the one being built when they run.
 * SceneFader, for one, finds the ball by the name TheBall and its fader image as child 0, so such
 * names and child orders matter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.selbetix.socca.controller;

/// <summary>
/// The engine's part that the Unity editor's scenes play: for each build index, the objects the
/// scripts look up by name and tag, with the scripts of src/ on them and their inspector fields
/// set. Clips, materials and sprites are plain stand-in objects with a name.
/// </summary>
public static class Scenes {

	public static void Register() {
		Host.Register(GameController.LEVEL_ID__INTRO, Intro);
		Host.Register(GameController.LEVEL_ID__MAIN_MENU, MainMenu);
		// Score, achievements and final pages share one builder, which tells them apart by the
		// active build index.
		Host.Register(GameController.LEVEL_ID__SCORE_LEVEL_COMPLETE, Trophies);
		Host.Register(GameController.LEVEL_ID__ACHIEVEMENTS, Trophies);
		Host.Register(GameController.LEVEL_ID__FINAL, Trophies);
		Host.Register(GameController.LEVEL_ID__ABOUT, About);
		Host.Register(GameController.LEVEL_ID__AD, Ad);
		// Every index in STADIUM_LEVELS gets the same Stadium builder, which picks the regional
		// variant itself.
		foreach (int stadium in GameController.STADIUM_LEVELS) {
			Host.Register(stadium, Stadium);
		}
	}

	/// <summary>
	/// Sets the tag, the parent and then the active flag. An object made with active false, or
	/// under an inactive parent, is missed by GameObject.Find and the tag lookups.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = (parent == null) ? null : parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Places the object at a world position; it has no parent.
	/// </summary>
	static GameObject Make(string name, Vector3 position, string tag = "Untagged") {
		GameObject go = Make(name, tag);
		go.transform.position = position;
		return go;
	}

	static Collider Box(GameObject go, Vector3 size, bool isTrigger = false) {
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>
	/// A clip is only a name, which printed sounds show.
	/// </summary>
	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// With playOnAwake true the source plays as soon as it wakes; with false it waits for a script
	/// to call Play.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip, bool playOnAwake) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		source.playOnAwake = playOnAwake;
		return source;
	}

	/// <summary>
	/// The RectTransform is centred on position in screen pixels, so (640, 360) with size (1280,
	/// 720) covers the whole 1280 by 720 screen. The Image is returned so callers can set its
	/// colour or keep it.
	/// </summary>
	static Image Picture(GameObject go, Vector2 position, Vector2 size) {
		RectTransform rect = go.AddComponent<RectTransform>();
		rect.anchoredPosition = position;
		rect.sizeDelta = size;
		return go.AddComponent<Image>();
	}

	/// <summary>
	/// Every builder calls this first, so each scene has one GameController with its long whistle
	/// clip.
	/// </summary>
	static void Controller() {
		Make("GameController").AddComponent<GameController>().whistleLong = Clip("WhistleLong");
	}

	/// <summary>
	/// Menu buttons differ only by name and tag; each gets a MenuController with a renderer, an
	/// animation and a collider beside it.
	/// </summary>
	static GameObject MenuButton(string name, string tag) {
		GameObject button = Make(name, tag);
		button.AddComponent<MenuController>();
		button.AddComponent<MeshRenderer>();
		button.AddComponent<Animation>();
		button.AddComponent<Collider>();
		return button;
	}

	/// <summary>
	/// Created inactive, so the template itself stays out of name and tag lookups and reaches
	/// scripts only as a field value.
	/// </summary>
	static GameObject ParticlePrefab(string name) {
		GameObject prefab = Make(name, active: false);
		prefab.AddComponent<ParticleSystem>();
		return prefab;
	}

	static void Intro() {
		Controller();
		GameObject intro = Make("Intro");
		// The jukebox does not play on awake. IntroController is given it, along with the RawImage
		// and the Button on the same object.
		AudioSource jukeBox = Sound(intro, "Jukebox", false);
		IntroController controller = intro.AddComponent<IntroController>();
		controller.rawImage = intro.AddComponent<RawImage>();
		controller.playControlButton = intro.AddComponent<Button>();
		controller.jukeBox = jukeBox;
		MenuButton("Menu", GameController.TAG_SUB_MENU_TO_MAIN);
	}

	static void MainMenu() {
		Controller();
		MenuButton("Play", GameController.TAG_MENU_PLAY);
		MenuButton("Score", GameController.TAG_MAIN_MENU_SCORE);
		MenuButton("Intro", GameController.TAG_MAIN_MENU_INTRO);
		MenuButton("WatchAds", GameController.TAG_MAIN_MENU_WATCH_ADS);
		MenuButton("Quit", GameController.TAG_MAIN_MENU_QUIT);
		// A MenuController with no tag and none of the button parts.
		Make("Buttons").AddComponent<MenuController>();
		GameObject music = Make("Music");
		Sound(music, "MenuMusic", true);
		GameObject fader = Make("SceneFader", GameController.TAG_SCENE_FADER);
		// A black full-screen image; SceneFadeInOut gets the music object as its player.
		Picture(fader, new Vector2(640, 360), new Vector2(1280, 720)).color = Color.black;
		fader.AddComponent<SceneFadeInOut>().musicPlayer = music;
	}

	static void Trophies() {
		Controller();
		Make("Trophies").AddComponent<TrophyManager>();
		// Preset texts on objects carrying the TrophyManager tags.
		Make("Level", TrophyManager.TAG_ACHIEVEMENT_LEVEL).AddComponent<Text>().text = "Level: ";
		Make("Kicks", TrophyManager.TAG_ACHIEVEMENT_KICKS).AddComponent<Text>().text = "Kicked";
		// Only the achievements page gets the progress, ghost and mood balls and a Reset button.
		// The score and final pages have just the two texts and the Play and Back buttons.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == GameController.LEVEL_ID__ACHIEVEMENTS) {
			Picture(Make("ProgressBall", TrophyManager.TAG_ACHIEVEMENT_PROGRESSBALL), new Vector2(0, 200), new Vector2(64, 64));
			Picture(Make("GhostBall", TrophyManager.TAG_ACHIEVEMENT_PROGRESSBALL_GHOST), new Vector2(0, 200), new Vector2(64, 64));
			Picture(Make("MoodBall", TrophyManager.TAG_ACHIEVEMENT_MOODBALL), new Vector2(640, 400), new Vector2(128, 128));
			MenuButton("Reset", GameController.TAG_ACHIEVEMENTS_RESET);
		}
		MenuButton("Play", GameController.TAG_MENU_PLAY);
		MenuButton("Back", GameController.TAG_SUB_MENU_TO_MAIN);
	}

	static void About() {
		Controller();
		MenuButton("Back", GameController.TAG_SUB_MENU_TO_MAIN);
	}

	static void Ad() {
		Controller();
		GameObject ad = Make("Ad");
		AdHandler handler = ad.AddComponent<AdHandler>();
		// Every object the handler is given is a child of Ad.
		handler.soccaSad = Make("SoccaSad", parent: ad);
		handler.soccaHappy = Make("SoccaHappy", parent: ad);
		handler.soccaEvil = Make("SoccaEvil", parent: ad);
		handler.greyBackground = Make("GreyBackground", parent: ad);
		handler.blackBackground = Make("BlackBackground", parent: ad);
		handler.waitBar = Make("WaitBar", parent: ad);
		handler.cablePanic = Make("CablePanic", parent: ad);
		// WaitBarGreen is a child of WaitBar, so it is active in hierarchy only while WaitBar is.
		handler.waitBarGreen = Picture(Make("WaitBarGreen", parent: handler.waitBar), new Vector2(640, 100), new Vector2(400, 20));
		handler.zoneId = "rewardedVideo";
	}

	static void Stadium() {
		// Read before anything is built, to choose the regional or other layout below.
		int stadium = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
		Controller();
		// A box 1 unit high centred at y -0.5, so the field's top is at y 0 and it spans x and z
		// from -30 to 30.
		Box(Make("Ground", new Vector3(0, -0.5f, 0), "Ground"), new Vector3(60, 1, 60));
		Make("Middle", Vector3.zero, "Middle");
		Sound(Make("Goal", new Vector3(0, 1, 27)), "Ambience", true);
		// Spans x -4 to 4, y 0 to 2 and z 24 to 26, in front of the Goal sound at z 27.
		Box(Make("GoalNorth", new Vector3(0, 1, 25), "GoalNorth"), new Vector3(8, 2, 2), true);
		Box(Make("Respawn", new Vector3(20, 0.5f, -8), "Respawn"), new Vector3(3, 1, 3), true);
		// The walls at x -28 and 28 lie inside the ground's edges at -30 and 30 and run its full
		// depth.
		Box(Make("WallWest", new Vector3(-28, 1, 0), "AWall"), new Vector3(1, 2, 60), true);
		Box(Make("WallEast", new Vector3(28, 1, 0), "AWall"), new Vector3(1, 2, 60), true);

		GameObject ballParent = Make("BallParent");
		// The ball is a child of BallParent, which both faders switch off while the ball is lost
		// in space. SceneFader finds it under that parent by the name TheBall.
		GameObject theBall = Make("TheBall", "Player", ballParent);
		// Small enough to lie below 0.3, where AttackPlayer kicks a grounded ball upwards.
		theBall.transform.position = new Vector3(0, 0.25f, 0);
		theBall.AddComponent<Rigidbody>();
		Box(theBall, new Vector3(0.5f, 0.5f, 0.5f));
		BallFspsController ball = theBall.AddComponent<BallFspsController>();
		ball.scoreCountText = Make("Score").AddComponent<GUIText>();
		ball.timeRemainingInSecText = Make("Time").AddComponent<GUIText>();
		ball.cheerClip = Clip("Cheer");
		ball.bounceClip = Clip("Bounce");
		ball.whistle1 = Clip("Whistle");
		ball.flyoutVoice = Sound(Make("FlyoutVoice", active: false), "FlyoutVoice", true);
		ball.flyOutMusic = Sound(Make("FlyOutMusic", active: false), "FlyOutMusic", true);
		ball.face = Make("Face", active: false);
		ball.ouchClips = new AudioClip[] { Clip("Ouch1"), Clip("Ouch2") };
		ball.happyClips = new AudioClip[] { Clip("Happy1"), Clip("Happy2") };
		// An inactive "+5" text at (0.5, 0.5, 0), handed to the ball as a GameObject rather than
		// as its GUIText.
		GameObject bonusTime = Make("BonusTime", active: false);
		bonusTime.transform.position = new Vector3(0.5f, 0.5f, 0);
		GUIText bonusText = bonusTime.AddComponent<GUIText>();
		bonusText.text = "+5";
		bonusText.fontSize = 40;
		bonusTime.AddComponent<TimeBonus>();
		ball.bonusTimeText = bonusTime;

		// Off the ball's straight line to the goal, so that only a ball steered their way is kicked.
		foreach (Vector3 place in new Vector3[] { new Vector3(-20, 0.5f, 10), new Vector3(20, 0.5f, 15) }) {
			// Tagged HumanPlayer, with 1 by 2 by 1 trigger boxes and gravity off; each is given
			// theBall as its player.
			GameObject opponent = Make("Opponent", place, "HumanPlayer");
			opponent.AddComponent<Rigidbody>().useGravity = false;
			Box(opponent, new Vector3(1, 2, 1), true);
			opponent.AddComponent<AttackPlayer>().thePlayer = theBall;
		}

		// Tagged MainCamera so Camera.main finds it; its name has a space, which the inspect
		// command keeps whole.
		GameObject mainCamera = Make("Main Camera", new Vector3(0, 3, -6), "MainCamera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraConnectSmooth>();
		GameObject sideCamera = Make("SideCamera", new Vector3(5, 2, -3));
		sideCamera.AddComponent<Camera>();
		sideCamera.AddComponent<CameraConnect>().theBall = theBall;

		GameObject lostInSpace = Make("LostInSpace", active: false);
		GameObject lostInSpaceFader = Make("LostInSpaceFader");
		// FaderImage must be LostInSpaceFader's first child, because SceneFader takes child 0. It
		// starts inactive and clear, the state SceneFader leaves it in after each run.
		Picture(Make("FaderImage", parent: lostInSpaceFader, active: false), new Vector2(640, 360), new Vector2(1280, 720)).color = Color.clear;
		SceneFader sceneFader = lostInSpaceFader.AddComponent<SceneFader>();
		sceneFader.ballControllerParent = ballParent;
		sceneFader.lostInSpace = lostInSpace;
		GameObject fade = Make("Fade");
		fade.AddComponent<GUITexture>().color = Color.black;
		// A second fader on a black GUITexture, sharing the ball parent and the LostInSpace object
		// with SceneFader.
		SceneFade sceneFade = fade.AddComponent<SceneFade>();
		sceneFade.ballControllerParent = ballParent;
		sceneFade.lostInSpace = lostInSpace;

		// These three objects carry only their tags, apart from the slow-down sound, which does
		// not play on awake.
		Make("EffectTurbo", "EffectTurbo");
		Sound(Make("SlowEmDownSound", PowerUpSlowEmDownController.NAV_TAG_SLOW_EM_DOWN), "SlowEmDown", false);
		Make("GoalToEscape", GameController.TAG_GOAL_TO_ESCAPE__EFFECTS);

		// An inactive pause menu holding four Buttons; PauseMenu is given it and the ball.
		GameObject pauseMenuUI = Make("PauseMenuUI", active: false);
		foreach (string button in new string[] { "ResumeButton", "ChargeButton", "MenuButton", "QuitButton" }) {
			Make(button, parent: pauseMenuUI).AddComponent<Button>();
		}
		PauseMenu pauseMenu = Make("PauseMenu").AddComponent<PauseMenu>();
		pauseMenu.theBall = theBall;
		pauseMenu.pauseMenuUI = pauseMenuUI;
		// The home icon sits well off the field at (-40, 30, -40), with a collider.
		GameObject home = Make("Home", new Vector3(-40, 30, -40), GameController.TAG_MENU_HOME);
		home.AddComponent<MenuIconController>();
		home.AddComponent<Collider>();
		GameObject joystick = Make("Joystick");
		Picture(joystick, new Vector2(150, 150), new Vector2(200, 200));
		joystick.AddComponent<VirtualJoystick>();

		// One kick and one slow-down control a stadium, so that Jump and T act once.
		if (stadium == GameController.LEVEL_ID__STADIUM_REGIONAL) {
			GameObject powerBar = Make("PowerBar", parent: mainCamera);
			PowerBarController powerBarController = powerBar.AddComponent<PowerBarController>();
			powerBarController.kickParticles = ParticlePrefab("KickParticles");
			powerBarController.kick = Clip("Kick");
			Make("PowerCube", parent: powerBar).AddComponent<MeshRenderer>();
			GameObject slowEmDownBar = Make("SlowEmDownBar");
			// Width 0, so the slow-down bar starts with no width; its controller is given the
			// RectTransform.
			Picture(slowEmDownBar, new Vector2(1100, 680), new Vector2(0, 20));
			slowEmDownBar.AddComponent<PowerUpSlowEmDownController>().slowEmDownBar = slowEmDownBar.GetComponent<RectTransform>();
		} else {
			GameObject jumpButton = Make("JumpButton");
			Picture(jumpButton, new Vector2(1130, 150), new Vector2(150, 150));
			JumpController jump = jumpButton.AddComponent<JumpController>();
			// The jump bar is the Image of a child of JumpButton; kick particles and clip match
			// those of the regional power bar.
			jump.jumpBar = Picture(Make("JumpBar", parent: jumpButton), new Vector2(1130, 240), new Vector2(150, 20));
			jump.kickParticles = ParticlePrefab("KickParticles");
			jump.kick = Clip("Kick");
			GameObject turboBar = Make("TurboBar");
			Picture(turboBar, new Vector2(1100, 680), new Vector2(150, 20));
			// This bar keeps its 150 width; its controller is given the Image rather than the
			// RectTransform.
			turboBar.AddComponent<PowerUpTurboController>().turboBar = turboBar.GetComponent<Image>();
		}

		GameObject banner = Make("Banner", new Vector3(0, 3, 30));
		banner.AddComponent<MeshRenderer>();
		banner.AddComponent<RotateBanner>();
		GameObject crowd = Make("Crowd", new Vector3(30, 3, 0));
		crowd.AddComponent<MeshRenderer>();
		crowd.AddComponent<AnimateTiledTexture>();
		// A 1-unit trigger cube at z -5, between the centre spot and the fence at z -12, with its
		// own pick-up sound.
		GameObject pickUp = Make("PickUp", new Vector3(0, 0.5f, -5));
		Box(pickUp, new Vector3(1, 1, 1), true);
		Sound(pickUp, "PickUp", false);
		// ps is the ParticleSystem of an inactive template object.
		pickUp.AddComponent<PickUp>().ps = ParticlePrefab("PickUpParticles").GetComponent<ParticleSystem>();
		// Box returns the Collider, so StopMotion is added to the Fence through its gameObject.
		Box(Make("Fence", new Vector3(0, 1, -12)), new Vector3(20, 2, 1)).gameObject.AddComponent<StopMotion>();
		Make("Marker", new Vector3(0, 0, 25)).AddComponent<Gizmo>();
		Make("Confetti", new Vector3(0, 2, 25)).AddComponent<SelfDestruct>();
	}
}
