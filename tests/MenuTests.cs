/*
 * Boots the game on a prefs file and drives the main menu through host commands, checking the boot
 * delay, default prefs, level locks, the settings and quit popups, world sliding and level
 * loading. Run and Find are shared helpers that GameplayTests imports statically. Each test starts
 * with no prefs file; BootToMenu first writes the chosen key=value lines, then waits the two
 * seconds that boot needs to reach Main.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Boot and the main menu, driven with the host's commands.
/// </summary>
public class MenuTests
{
	public MenuTests()
	{
		File.Delete("menu-prefs.txt");
	}

	/// <summary>
	/// Runs the commands and gives what they printed.
	/// </summary>
	public static string Run(params string[] commands)
	{
		// Console.Out is swapped for a StringWriter while the commands run, so everything they
		// print can be returned; the previous writer is then put back.
		var output = new StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(output);
		foreach (var command in commands)
			Host.Run(command);
		System.Console.SetOut(console);
		return output.ToString();
	}

	/// <summary>
	/// Takes the last object with that name in Engine.objects' order; Last throws when nothing
	/// matches.
	/// </summary>
	public static GameObject Find(string name) => Engine.objects.Last(o => o.name == name);

	static void BootToMenu(params string[] prefs)
	{
		// With no arguments the file is empty and the game reads it as a first launch, which is
		// why level 2 is still locked in the loading test.
		File.WriteAllLines("menu-prefs.txt", prefs);
		Host.Boot("menu-prefs.txt");
		Run("wait 2");
	}

	[Fact]
	public void BootWritesDefaultsAndLoadsMainAfterTwoSeconds()
	{
		Host.Boot("menu-prefs.txt");
		// At 1.98 s the boot scene, index 0, is still active; another 0.02 s reaches the
		// two-second switch to Main.
		Run("wait 1.98");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Run("wait 0.02");
		Assert.Equal(("Main", 60), (SceneManager.GetActiveScene().name, Application.targetFrameRate));
		Assert.Equal((100, 50), (ObscuredPrefs.GetInt("LevelCompleted"), ObscuredPrefs.GetInt("RemoveAds")));
	}

	[Fact]
	public void MainMenuShowsLocksPastProgressAndSavedSettings()
	{
		BootToMenu("LevelCompleted=102", "RemoveAds=50", "Music=0", "Sound=1");
		// LevelCompleted 102 means two levels done, so levels 1 to 3 are open and level 4 is
		// locked.
		Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(1, 4).Select(n => Find("Level" + n + "Locked").activeSelf));
		Assert.Equal((0, 1), (AudioManager.Instance.IsMusic, AudioManager.Instance.IsSound));
		Assert.Equal((true, false, true), (Find("MusicOff").activeSelf, Find("MusicOn").activeSelf, Find("SoundOn").activeSelf));
	}

	[Fact]
	public void SettingsPopupTogglesAndSavesSoundAndMusic()
	{
		BootToMenu();
		Run("click OnClickSettings", "wait 0.3");
		Assert.Equal((0.5f, 1f), (Find("SettingsFader").GetComponent<Image>().color.a, Find("SettingsScreen").transform.localScale.x));
		// Music starts on, so three toggles leave it off, and the captured output must show the
		// menu music being stopped.
		Assert.Contains("sound stopped: MenuMusic", Run("click ToggleMusic", "click ToggleMusic", "click ToggleMusic"));
		Run("click ToggleSound", "click OnClickSettingsCross", "wait 0.3");
		Assert.Equal((false, 0f), (Find("SettingsFader").activeSelf, Find("SettingsScreen").transform.localScale.x));
		Host.Boot("menu-prefs.txt");
		Run("wait 2");
		Assert.Equal((0, 0, true), (AudioManager.Instance.IsMusic, AudioManager.Instance.IsSound, Find("SoundOff").activeSelf));
	}

	[Fact]
	public void QuitPopupClosesOnNoAndQuitsOnYes()
	{
		BootToMenu();
		Run("click OnClickQuit", "wait 0.3");
		Assert.Equal(1f, Find("QuitScreen").transform.localScale.x);
		Run("click OnClickQuitNo", "wait 0.3");
		Assert.Equal((0f, false), (Find("QuitScreen").transform.localScale.x, Find("QuitFader").activeSelf));
		Run("click OnClickQuit", "click OnClickQuitYes");
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void LevelSelectionOpensSlidesWorldsAndGoesBack()
	{
		BootToMenu();
		Run("click OnClickMenuPlay", "wait 0.3");
		Assert.Equal(1f, Find("LevelSelectionScreen").GetComponent<Image>().color.a);
		Run("click NextWorld", "wait 0.3");
		Assert.Equal((-950f, false, 0f, true), (Find("World1").transform.localPosition.x, Find("World1").activeSelf, Find("World2").transform.localPosition.x, Find("World2").activeSelf));
		Run("click PreviousWorld", "wait 0.3");
		Assert.Equal((0f, true, 950f), (Find("World1").transform.localPosition.x, Find("World1").activeSelf, Find("World2").transform.localPosition.x));
		Run("click OnClickLevelSelectionMenu", "wait 0.3");
		Assert.Equal((false, (int)GameEvents.CurScreen.Menu), (Find("LevelSelectionScreen").activeSelf, GameEvents.Instance.CurrentScreen));
	}

	[Fact]
	public void UnlockedLevelLoadsThroughLoadingSceneAndLockedDoesNothing()
	{
		BootToMenu();
		// With default prefs, level 2 is locked, so its button leaves Main (index 1) active; level
		// 1 passes through the loading scene, index 2, for one 0.02 s step before index 3.
		Run("click OnClickLoadLevel 2", "wait 0.1");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Run("click OnClickLoadLevel 1", "wait 0.02");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Run("wait 0.02");
		Assert.Equal((3, 1, 1), (SceneManager.GetActiveScene().buildIndex, InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()));
	}
}
