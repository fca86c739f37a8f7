/*
 * Checks the game's rule classes directly on freshly made objects: objective parsing,
 * saved-progress bounds, dive-angle conversion and star clamping. Before every test the
 * constructor resets the engine on an emptied prefs file. The assembly attribute runs all tests
 * one at a time, because they share the engine, the host and Console.Out.
 */
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's rules, through its own classes on the stand-in engine.
/// </summary>
public class RulesTests
{
	public RulesTests()
	{
		File.Delete("rules-prefs.txt");
		Engine.Reset("rules-prefs.txt");
	}

	static T Make<T>() where T : MonoBehaviour, new()
	{
		// Saved defaults are read right after Make returns, after this single Engine.Step.
		var component = new GameObject(typeof(T).Name).AddComponent<T>();
		Engine.Step();
		return component;
	}

	[Fact]
	public void ObjectivesParseHeaderAndFlips()
	{
		var objectives = Make<ObjectivesManager>();
		Assert.Equal((70, 1), (objectives.GetHeader(1, 1), objectives.GetFlips(1, 1)));
		Assert.Equal((80, 0), (objectives.GetHeader(1, 2), objectives.GetFlips(1, 2)));
		Assert.Equal((120, 2), (objectives.GetHeader(3, 3), objectives.GetFlips(3, 3)));
		Assert.Equal(125, objectives.GetHeader(7, 1));
		Assert.Equal(2, objectives.GetFlips(10, 3));
	}

	[Fact]
	public void SavedProgressIsDefaultedCheckedAndOnlyMovesForward()
	{
		var data = Make<InAppData>();
		// Stored progress is offset by 100: a fresh save holds 100 and reads as 0 levels, and
		// SetLevelCompleted(3) stores 103; the later call with 2 does not lower it.
		Assert.Equal((0, 100, 50), (data.GetLevelCompleted(), ObscuredPrefs.GetInt("LevelCompleted"), ObscuredPrefs.GetInt("RemoveAds")));
		data.SetLevelCompleted(3);
		data.SetLevelCompleted(2);
		Assert.Equal(103, ObscuredPrefs.GetInt("LevelCompleted"));

		// Out-of-range values written around InAppData are expected to read as 0 levels and no ad
		// removal, and RemoveAds is rewritten to 50.
		ObscuredPrefs.SetInt("RemoveAds", 51);
		ObscuredPrefs.SetInt("LevelCompleted", 131);
		data = Make<InAppData>();
		Assert.Equal((0, false, 50), (data.GetLevelCompleted(), data.GetRemoveAds(), ObscuredPrefs.GetInt("RemoveAds")));
	}

	[Fact]
	public void DiveAngleConvertsOnBothSidesOf270()
	{
		var stunt = Make<StuntManager>();
		stunt.Stickman = new GameObject("Stickman");
		stunt.Stickman.transform.eulerAngles = new Vector3(0, 0, 200);
		stunt.CalculateDiveAngle();
		Assert.Equal(70, stunt.getDiveAngle());
		// -80 is the same turn as 280, which lies past 270, and it is expected to give 350 where
		// 200 gives 70.
		stunt.Stickman.transform.eulerAngles = new Vector3(0, 0, -80);
		stunt.CalculateDiveAngle();
		Assert.Equal(350, stunt.getDiveAngle());
	}

	[Fact]
	public void StarsAreClampedFromOneToThree()
	{
		var stars = Make<ThreeStarManager>();
		Assert.Equal(1, stars.getStars());
		for (int i = 0; i < 4; i++)
			stars.AddStar();
		Assert.Equal(3, stars.getStars());
	}
}
