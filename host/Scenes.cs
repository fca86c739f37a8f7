using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as the scene files would hold them: public fields are set as the
/// Inspector would, and the art is blank placeholder sprites with names.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.scenes[0] = ("Boot", Boot);
		Engine.scenes[1] = ("Main", MainMenu);
		Engine.scenes[2] = ("Loading", Loading);
		Engine.scenes[3] = ("Gameplay", Gameplay);
	}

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
		rect.parent = parent.transform;
		rect.localPosition = new Vector3(active ? 0 : 950, 0, 0);
		return rect;
	}

	static void Loading()
	{
		Img("LoadingScreen").AddComponent<LoadingScreenManager>();
	}

	static void Gameplay()
	{
	}
}
