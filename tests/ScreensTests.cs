/*
 * Tests the pause, game-over and end screens, the tutorial, and the level scripts for FPS text,
 * scene restart, skybox fading, screenshots, floating objects and the remove-ads flag. These tests
 * belong to GameplayTests and share its constructor: a fresh prefs file booted into level 1. That
 * also makes each run a first play, so the tutorial shows.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

/// <summary>
/// The gameplay screens and scene scripts, from level 1 on a first play.
/// </summary>
public partial class GameplayTests
{
	static string Text(string name) => Find(name).GetComponent<Text>().text;

	[Fact]
	public void PauseStopsTimeAfterItsTweensAndResumeRestartsIt()
	{
		// The pause tween lasts 0.3 s: time still runs at 0.28 s and stops only at 0.3 s, when the
		// pause screen is fully scaled.
		Run("click OnClickPause", "wait 0.28");
		Assert.Equal(1f, Time.timeScale);
		Run("wait 0.02");
		Assert.Equal((0f, 1f, (int)GameEvents.CurScreen.Pause), (Time.timeScale, Find("PauseScreen").transform.localScale.x, GameEvents.Instance.CurrentScreen));
		Run("click OnClickResume", "wait 0.3");
		Assert.Equal((1f, false, (int)GameEvents.CurScreen.Gameplay), (Time.timeScale, Find("PauseFader").activeSelf, GameEvents.Instance.CurrentScreen));
	}

	[Fact]
	public void GameoverShowsItsOverlayAndStopsTime()
	{
		Run("click Gameover", "wait 0.3");
		Assert.Equal((0.9f, 1f, 0f, (int)GameEvents.CurScreen.LevelFailure), (Find("GameoverFader").GetComponent<Image>().color.a, Find("GameoverScreen").transform.localScale.x, Time.timeScale, GameEvents.Instance.CurrentScreen));
	}

	[Fact]
	public void EndScreenButtonsRetryGoToTheNextLevelOrTheMenu()
	{
		Dive("1.36");
		// After objective 1 is passed, Retry is expected to bring back objective 1 with time
		// running and the 70-degree header.
		Run("click Gameover", "wait 0.3", "click OnClickRetry", "wait 0.6");
		Assert.Equal((1, 1f, false, "70"), (InAppData.Instance.getCurrentObjective(), Time.timeScale, Find("GameoverScreen").activeSelf, Text("DegreeObjectiveText")));
		Run("click OnClickNextLevel", "wait 0.02");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		// Next level passes through the loading scene at index 2; 0.62 s later level 2 is up with
		// its 90-degree header.
		Run("wait 0.62");
		Assert.Equal((2, "90"), (InAppData.Instance.getCurrentLevel(), Text("DegreeObjectiveText")));
		Run("click OnClickMenu", "wait 0.02", "click OnClickMenuPlay");
		Assert.Equal(("Main", (int)GameEvents.CurScreen.LevelSelection), (SceneManager.GetActiveScene().name, GameEvents.Instance.CurrentScreen));
	}

	[Fact]
	public void TutorialShowsOnFirstPlayAndIsRememberedOnceFinished()
	{
		// Lists in a fixed order which tutorial parts are active in the hierarchy, so one string
		// shows the whole tutorial state.
		string Shown() => string.Join(" ", new[] { "TutorialPanel", "TutorialScreen1", "TutorialScreen2", "TutorialScreen3" }.Where(n => Find(n).activeInHierarchy));
		Assert.Equal("TutorialPanel TutorialScreen1", Shown());
		Run("click OnClickNextScreen1", "click OnClickBackScreen2");
		Assert.Equal("TutorialPanel TutorialScreen1", Shown());
		Run("click OnClickNextScreen1", "click OnClickNextScreen2", "click OnClickBackScreen3");
		Assert.Equal("TutorialPanel TutorialScreen2", Shown());
		Run("click OnClickNextScreen2", "click OnClickNextScreen3", "click OnClickRetry", "wait 0.1");
		// Finishing the last screen and retrying hides the tutorial and stores firstTime in plain
		// PlayerPrefs rather than ObscuredPrefs.
		Assert.Equal(("", 1), (Shown(), PlayerPrefs.GetInt("firstTime")));
	}

	[Fact]
	public void FpsTextCountsFramesAndRestartReloadsTheScene()
	{
		var player = Find("Player");
		Run("wait 1");
		Assert.Equal("FPS: 50", Text("FPSText"));
		Run("click Restart", "wait 0.02");
		// Restart reloads scene 3, and the Player found before the restart is no longer among the
		// engine's objects.
		Assert.Equal((3, false), (SceneManager.GetActiveScene().buildIndex, Engine.objects.Contains(player)));
	}

	[Fact]
	public void SkyboxFadesToOneAndBackOverTenSeconds()
	{
		Run("wait 4.4");
		Assert.InRange(RenderSettings.skybox.GetFloat("_FadeRate"), 0.95f, 1f);
		Run("wait 5");
		Assert.InRange(RenderSettings.skybox.GetFloat("_FadeRate"), 0f, 0.05f);
	}

	[Fact]
	public void KeyPSavesAPlaceholderScreenshot()
	{
		// The regex picks the saved file's path out of the printed text; bytes 1 to 3 of a PNG
		// file's signature spell PNG.
		var file = Regex.Match(Run("key P"), @"F:\\New Folder\\1\d{4}\.png").Value;
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(file), 1, 3));
		File.Delete(file);
	}

	[Fact]
	public void FloatingObjectsBobWithinOneUnitOfTheirStart()
	{
		// Seventy samples taken 0.1 s apart cover 7 s of bobbing; the lowest and highest must fall
		// within 0.1 of -1 and 1.
		var heights = Enumerable.Range(0, 70).Select(i => { Run("wait 0.1"); return Find("FloatingBall1").transform.position.y; }).ToList();
		Assert.InRange(heights.Min(), -1f, -0.9f);
		Assert.InRange(heights.Max(), 0.9f, 1f);
	}

	[Fact]
	public void RemoveAdsFlagIsReadBackOnTheNextLaunch()
	{
		InAppData.Instance.SetRemoveAds(true);
		Host.Boot("gameplay-prefs.txt");
		Run("wait 0.02");
		Assert.True(InAppData.Instance.GetRemoveAds());
	}
}
