// Replacement for Anti-Cheat Toolkit's ObscuredPrefs: the values are kept through PlayerPrefs as
// they are, not obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

		public static int GetInt(string key) => PlayerPrefs.GetInt(key);

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}
	}
}
