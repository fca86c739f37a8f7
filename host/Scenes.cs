/*
 * Register fills Engine.scenes with build index 0 Boot, 1 Main, 2 Loading and 3 Gameplay, each
 * paired with a builder that Engine.Load runs after clearing the previous scene's objects. The
 * builders only create objects and set fields. A GameObject adds itself to Engine.objects when
 * constructed, so whatever a builder makes becomes the new scene. Behaviours wake only after the
 * builder returns, so every field set here is in place before any Awake.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the scene files would hold them: public fields are set as the
/// Inspector would, and the art is blank placeholder sprites with names.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Build indexes must match the numbers the code loads, such as the loading scene at 2;
	/// LoadScene by name takes the first entry with that name.
	/// </summary>
	public static void Register()
	{
		Engine.scenes[0] = ("Boot", Boot);
		Engine.scenes[1] = ("Main", MainMenu);
		Engine.scenes[2] = ("Loading", Loading);
		Engine.scenes[3] = ("Gameplay", Gameplay);
	}

	/// <summary>
	/// With active false the object fails activeInHierarchy, so its behaviours get no Awake, Start
	/// or Update until it and its parents are active.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject Img(string name, GameObject parent = null, bool active = true)
	{
		var go = Obj(name, parent, active);
		go.AddComponent<Image>().sprite = new Sprite { name = name };
		return go;
	}

	/// <summary>
	/// Array order follows the names, so SoundToggle, for example, holds SoundOff at 0 and SoundOn
	/// at 1.
	/// </summary>
	static GameObject[] Imgs(GameObject parent, params string[] names) => names.Select(n => Img(n, parent)).ToArray();

	static AudioSource Sound(string name, GameObject parent) => Obj(name, parent).AddComponent<AudioSource>();

	static void Boot()
	{
		var manager = Obj("GameManager");
		manager.AddComponent<GameEvents>();
		manager.AddComponent<InAppData>();
		var audio = manager.AddComponent<AudioManager>();
		audio.ButtonSound = Sound("ButtonSound", manager);
		audio.WaterSplashSound = Sound("WaterSplashSound", manager);
		audio.ObjectiveCompletionSound = Sound("ObjectiveCompletionSound", manager);
		audio.ObjectiveFailureSound = Sound("ObjectiveFailureSound", manager);
		audio.StarSound = Sound("StarSound", manager);
		audio.BackgroundMusic = Sound("MenuMusic", manager);
		Img("LoadingScreen");
	}

	static void MainMenu()
	{
		var events = Obj("EventManager").AddComponent<EventManager>();
		events.MainScreen = Img("MainScreen");
		events.MenuElements = Imgs(events.MainScreen, "Title", "PlayButton", "SettingsButton", "QuitButton");
		events.LevelSelectionScreen = Img("LevelSelectionScreen", null, false);
		events.LevelSelectionElements = Imgs(events.LevelSelectionScreen, "BackButton", "NextWorldButton", "PreviousWorldButton");
		events.WorldLevels = new[] { World(1, events.LevelSelectionScreen, true), World(2, events.LevelSelectionScreen, false) };
		// n runs 1 to 10 and (n - 1) / 5 picks the world: Level1Locked to Level5Locked go under
		// World1, and from Level6Locked, where 5 / 5 = 1, the rest go under World2.
		events.LockedSprites = Enumerable.Range(1, 10).Select(n => Img("Level" + n + "Locked", events.WorldLevels[(n - 1) / 5].gameObject)).ToArray();
		events.SettingsFader = Img("SettingsFader", null, false);
		events.SettingsScreen = Img("SettingsScreen", null, false);
		events.SoundToggle = Imgs(events.SettingsScreen, "SoundOff", "SoundOn");
		events.MusicToggle = Imgs(events.SettingsScreen, "MusicOff", "MusicOn");
		events.QuitFader = Img("QuitFader", null, false);
		events.QuitScreen = Img("QuitScreen", null, false);
	}

	static RectTransform World(int number, GameObject parent, bool active)
	{
		var world = Obj("World" + number, parent, active);
		var rect = world.AddComponent<RectTransform>();
		// Adding a RectTransform replaces the object's Transform with one that has no parent, so
		// the parent set by Obj is lost and is set again here. Without it, World1 would count as
		// active while the selection screen is hidden.
		rect.parent = parent.transform;
		rect.localPosition = new Vector3(active ? 0 : 950, 0, 0);
		return rect;
	}

	static void Loading()
	{
		// The loading scene holds only this. LoadingScreenManager's Start asks for the wanted
		// scene, and Engine builds it at the end of that same frame.
		Img("LoadingScreen").AddComponent<LoadingScreenManager>();
	}

	static GameObject Txt(string name, GameObject parent = null, bool active = true)
	{
		var go = Obj(name, parent, active);
		go.AddComponent<Text>();
		return go;
	}

	static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(1, count).Select(n => new Sprite { name = prefix + n }).ToArray();

	/// <summary>
	/// The position is the box's centre, so its top lies size.y / 2 above it.
	/// </summary>
	static GameObject Box(string name, Vector3 center, Vector3 size, bool isTrigger)
	{
		var go = Obj(name);
		go.transform.position = center;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return go;
	}

	/// <summary>
	/// Gravity, jump force and the head pose are chosen so a dive from the lowest platform reaches the
	/// water in about 2 s: the head's right axis leans back, giving the full forward push.
	/// </summary>
	static void Gameplay()
	{
		var player = Obj("Player");
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		var controller = player.AddComponent<Controller>();
		controller.gravity = 8;
		controller.jumpForce = 5;
		controller.geometry = Obj("Geometry", player);
		controller.animController = player.AddComponent<Animator>();
		controller.HeadBone = Obj("HeadBone", player);
		// With x and y at 0, Transform.right becomes (cos 150°, sin 150°, 0), about (-0.87, 0.5,
		// 0).
		controller.HeadBone.transform.eulerAngles = new Vector3(0, 0, 150);
		controller.HeaderSprite = Img("HeaderSprite", player);

		// Each platform's top is an objective's player position, with the front edge 0.2 ahead.
		var tops = new[] { new Vector3(0.74f, 6.03f, -5.29f), new Vector3(0.11f, 8.64f, -4.43f), new Vector3(-0.52f, 11.71f, -5.29f) };
		// Platform1's centre is (0.44, 5.53, -5.29), so its top lies at y 6.03 and it spans x
		// -0.06 to 0.94, which is 0.2 past the top point's x of 0.74.
		for (int i = 0; i < tops.Length; i++)
			Box("Platform" + (i + 1), tops[i] + new Vector3(-0.3f, -0.5f, 0), new Vector3(1, 1, 0.8f), false);
		// Taken out of Engine.objects, the splash is never woken, updated, shown or collided with,
		// and stays only as DiveDetection's SplashEffect. Copies made by Instantiate do join the
		// scene.
		var splash = new GameObject("Splash");
		Engine.objects.Remove(splash);
		// The water trigger spans y -20 to 0, so a controller moving below y 0 over it fires
		// OnTriggerEnter on DiveDetection. PoolFloor, whose top is at y -20, then stops the fall.
		Box("Water", new Vector3(0, -10, -5), new Vector3(100, 20, 100), true).AddComponent<DiveDetection>().SplashEffect = splash;
		Box("PoolFloor", new Vector3(0, -21, -5), new Vector3(100, 2, 100), false);
		// The position is set before Awake, which runs after this builder returns, so CameraShake
		// takes (4, 6, -15) as its rest position.
		Obj("Main Camera").AddComponent<CameraShake>().transform.position = new Vector3(4, 6, -15);

		var hud = Obj("Canvas");
		var managers = Obj("Managers");
		managers.AddComponent<ObjectivesManager>();
		managers.AddComponent<ThreeStarManager>();
		managers.AddComponent<TouchInput>();
		var stunt = managers.AddComponent<StuntManager>();
		stunt.Stickman = controller.geometry;
		stunt.DiveAngleText = Txt("DiveAngleText", hud, false).GetComponent<Text>();

		var game = managers.AddComponent<GameplayManager>();
		game.BackgroundMusic = Sound("GameplayMusic", managers);
		game.Degree = Enumerable.Range(1, 13).Select(n => new Sprite { name = "Degree" + n * 10 }).ToArray();
		game.GreenFeedback = Sprites("GreenFeedback", 2);
		game.BlueFeedback = Sprites("BlueFeedback", 2);
		game.WhiteFeedback = Sprites("WhiteFeedback", 4);
		game.TextualFeedack = Img("TextualFeedback", hud, false).GetComponent<Image>();
		game.ObjectiveFailedSprites = new[] { Img("HeaderFailed", hud, false), Img("FlipsFailed", hud, false) };
		game.DegreeObjectiveImage = Img("DegreeObjectiveImage", hud).GetComponent<Image>();
		game.DegreeObjectiveText = Txt("DegreeObjectiveText", hud).GetComponent<Text>();
		game.FlipObjectiveImage = Img("FlipObjectiveImage", hud).GetComponent<Image>();
		game.FlipObjectiveText = Txt("FlipObjectiveText", hud).GetComponent<Text>();
		game.GameplayScreenElements = new[] { Img("PauseButton", hud), game.DegreeObjectiveImage.gameObject, game.DegreeObjectiveText.gameObject, game.FlipObjectiveImage.gameObject, game.FlipObjectiveText.gameObject };
		game.LevelCompleteFader = Img("LevelCompleteFader", hud, false);
		game.LevelCompleteScreen = Img("LevelCompleteScreen", hud, false);
		game.Stars = Imgs(game.LevelCompleteScreen, "Star1", "Star2", "Star3").Select(s => s.GetComponent<Image>()).ToArray();
		foreach (var star in game.Stars)
			star.transform.localScale = new Vector3(0, 0, 0);
		game.PauseFader = Img("PauseFader", hud, false);
		game.PauseScreen = Img("PauseScreen", hud, false);
		game.GameoverFader = Img("GameoverFader", hud, false);
		game.GameoverScreen = Img("GameoverScreen", hud, false);

		var tutorial = Obj("TutorialManager").AddComponent<TutorialManager>();
		tutorial.Screen = Imgs(Img("TutorialPanel", hud, false), "TutorialScreen1", "TutorialScreen2", "TutorialScreen3");
		foreach (var screen in tutorial.Screen)
			screen.SetActive(false);
		Obj("FPS").AddComponent<FPSscript>().fpsText = Txt("FPSText", hud).GetComponent<Text>();
		// Engine.Load clears the skybox before every build, so each gameplay load gets a fresh
		// Material whose floats read 0 until set.
		RenderSettings.skybox = new Material();
		Obj("Skybox").AddComponent<FadeSkybox>();
		Obj("ScreenShot").AddComponent<ScreenShot>();
		for (int i = 1; i <= 2; i++)
			Obj("FloatingBall" + i).AddComponent<WaterUtils.ObjUpDown>().transform.position = new Vector3(i * 4 - 6, 0, 3);
	}
}
