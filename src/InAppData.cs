/*
 * Keeps saved progress and the ad-removal flag in ObscuredPrefs, along with the level and
 * objective being played, behind a singleton set in Start. Saved values are offset: LevelCompleted
 * is stored as 100 plus the level number, and RemoveAds as 50 or 51. At start, a missing key or an
 * out-of-range value resets both to the defaults. GetLevelCompleted removes the offset, so a fresh
 * install reports 0.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InAppData : MonoBehaviour
{
	private int LevelCompleted, CurrentLevel = 1, CurrentObjective = 1;
	private bool RemoveAds;
	private static InAppData instance;

	public static InAppData Instance
	{
		get
		{
			return instance;
		}
	}

	void Start()
	{
		instance = this;
		if (ObscuredPrefs.HasKey("RemoveAds") && ObscuredPrefs.HasKey("LevelCompleted"))
		{
			LevelCompleted = ObscuredPrefs.GetInt("LevelCompleted");
			RemoveAds = (ObscuredPrefs.GetInt("RemoveAds") == 51) ? true : false;
			// && binds tighter than ||, so the reset happens when the flag is neither 50 nor 51,
			// or when the level value lies outside 100 to 130.
			if (ObscuredPrefs.GetInt("RemoveAds") != 50 && ObscuredPrefs.GetInt("RemoveAds") != 51 || LevelCompleted < 100 || LevelCompleted > 130)
			{
				WriteDefaults();
			}
		}
		else
			WriteDefaults();

		setCurrentLevel(1);
		setCurrentObjective(1);
	}

	void WriteDefaults()
	{
		RemoveAds = false;
		LevelCompleted = 100;
		ObscuredPrefs.SetInt("RemoveAds", 50);
		ObscuredPrefs.SetInt("LevelCompleted", LevelCompleted);
	}

	public void SetLevelCompleted(int x)
	{ 
		// Only increases are stored: completing level 3 writes 103 unless 103 or more is already
		// saved.
		if (x + 100 > LevelCompleted)
		{
			LevelCompleted = x + 100;
			ObscuredPrefs.SetInt("LevelCompleted", LevelCompleted);
		}
	}

	public void SetRemoveAds(bool x)
	{
		RemoveAds = x;
		ObscuredPrefs.SetInt("RemoveAds", (RemoveAds) ? 51 : 50);
	}
	
	public int GetLevelCompleted()
	{
		return LevelCompleted - 100;
	}

	public bool GetRemoveAds()
	{
		return RemoveAds;
	}

	public void setCurrentLevel(int x)
	{
		CurrentLevel = x;
	}

	public int getCurrentLevel()
	{
		return CurrentLevel;
	}

	public void setCurrentObjective(int x)
	{
		CurrentObjective = x;
	}

	public int getCurrentObjective()
	{
		return CurrentObjective;
	}
}
