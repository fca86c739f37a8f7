/*
 * Plays level 1 through host commands and checks the HUD, the player's states, flip counting, and
 * how water entries fail, retry or pass toward completing the level. xUnit builds a new instance
 * for each test, so before every test here and in the other part of this class the constructor
 * deletes the prefs file, boots, waits for the menu and loads level 1. Dive wraps the tap, jump,
 * tuck and release steps, so a test only picks the tuck length.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

/// <summary>
/// Level 1 played from the menu with the host's commands.
/// </summary>
public partial class GameplayTests
{
	/// <summary>
	/// Holds everything printed while booting and loading level 1, so a test can check sounds
	/// started by the load.
	/// </summary>
	readonly string output;

	public GameplayTests()
	{
		File.Delete("gameplay-prefs.txt");
		Host.Boot("gameplay-prefs.txt");
		output = Run("wait 2", "click OnClickLoadLevel 1", "wait 0.6");
	}

	/// <summary>
	/// Taps, holds the tuck for the given seconds once the jump has begun, and lets the dive end.
	/// </summary>
	public static string Dive(string tuck) => Run("click TouchDown", "wait 0.6", "click TouchDown", "wait " + tuck, "click TouchUp", "wait 3");

	/// <summary>
	/// Tests compare sprite names by prefix through range slices.
	/// </summary>
	static string Sprite(string name) => Find(name).GetComponent<Image>().sprite.name;

	[Fact]
	public void HudShowsTheObjectiveAndMusicPlays()
	{
		Assert.Equal(("70", "1x", "Degree70"), (Find("DegreeObjectiveText").GetComponent<Text>().text, Find("FlipObjectiveText").GetComponent<Text>().text, Sprite("DegreeObjectiveImage")));
		Assert.Contains("sound: GameplayMusic", output);
	}

	[Fact]
	public void TapWindsUpAndJumpsHoldTucksReleaseOpensAndALandingStartsOver()
	{
		var player = Find("Player").transform;
		Run("click TouchDown", "wait 0.5");
		// The test expects state 2 with x still at 0.74 half a second after the first tap, then 4
		// after the second tap, 3 right after release and 0 after the landing.
		Assert.Equal((2, 0.74f), (Controller.Instance.CurrentPlayerState, player.position.x));
		Run("wait 0.1", "click TouchDown", "wait 0.5");
		Assert.Equal(4, Controller.Instance.CurrentPlayerState);
		Assert.True(player.position.x > 1.7f && player.position.y > 6.03f);
		Assert.InRange(Find("Geometry").transform.eulerAngles.z, 170, 185);
		Run("click TouchUp", "wait 0.02");
		Assert.Equal(3, Controller.Instance.CurrentPlayerState);

		Run("wait 3");
		Find("HeadBone").transform.eulerAngles = Vector3.zero;
		Run("click TouchDown", "wait 2");
		Assert.Equal((0, 0.74f, 6.03f), (Controller.Instance.CurrentPlayerState, player.position.x, player.position.y));
	}

	[Fact]
	public void EachFullTuckedTurnCountsAFlip()
	{
		Run("click TouchDown", "wait 0.6", "click TouchDown", "wait 1");
		Assert.Equal("1 Flip", Find("DiveAngleText").GetComponent<Text>().text);
		Run("wait 1");
		Assert.Equal("2 Flips", Find("DiveAngleText").GetComponent<Text>().text);
	}

	[Fact]
	public void WaterEntryFailsRetriesOrPasses()
	{
		var printed = Run("click TouchDown", "wait 2.6");
		Assert.Contains("DiveAngle: 10\nsound: WaterSplashSound\nsound: ObjectiveFailureSound", printed);
		Assert.Equal(0.011f, Find("Splash(Clone)").transform.position.y);
		Assert.NotEqual(new Vector3(4, 6, -15), Find("Main Camera").transform.position);
		// The slice keeps the first 13 characters, so the check holds whatever follows the
		// feedback name; a name shorter than 13 would throw instead.
		Assert.Equal((true, true, "WhiteFeedback"), (Find("HeaderFailed").activeSelf, Find("FlipsFailed").activeSelf, Sprite("TextualFeedback")[..13]));
		Run("wait 0.5");
		Assert.Equal((1, 0.74f), (InAppData.Instance.getCurrentObjective(), Find("Player").transform.position.x));

		// A 1.33 s tuck passes objective 1: the objective moves to 2 and the start point moves to
		// x 0.11.
		printed = Dive("1.33");
		Assert.Contains("sound: ObjectiveCompletionSound", printed);
		Assert.Equal(("BlueFeedback", 2, 0.11f), (Sprite("TextualFeedback")[..12], InAppData.Instance.getCurrentObjective(), Find("Player").transform.position.x));
	}

	[Fact]
	public void PassingTheThirdObjectiveCompletesTheLevel()
	{
		Dive("1.36");
		Assert.Equal(("GreenFeedback", "80", -4.43f), (Sprite("TextualFeedback")[..13], Find("DegreeObjectiveText").GetComponent<Text>().text, Find("Player").transform.position.z));
		// In ObjectivesParseHeaderAndFlips, level 1 objective 2 has header 80 and 0 flips, and a
		// 0.2 s tuck is expected to pass it.
		Dive("0.2");
		Assert.Equal((3, -0.52f), (InAppData.Instance.getCurrentObjective(), Find("Player").transform.position.x));
		Dive("1.35");
		Run("wait 1");
		// Completing level 1 stores 101, following the pattern where SetLevelCompleted(3) stores
		// 103, and the completion screen has stopped time.
		Assert.Equal(((int)GameEvents.CurScreen.LevelCompletion, 0f, 101), (GameEvents.Instance.CurrentScreen, Time.timeScale, ObscuredPrefs.GetInt("LevelCompleted")));
		Assert.All(new[] { "Star1", "Star2", "Star3" }, s => Assert.Equal(1f, Find(s).transform.localScale.x));

		// Booting again on the same file keeps the saved progress, so level 2 unlocks while level
		// 3 stays locked.
		Host.Boot("gameplay-prefs.txt");
		Run("wait 2");
		Assert.Equal((false, true), (Find("Level2Locked").activeSelf, Find("Level3Locked").activeSelf));
	}
}
