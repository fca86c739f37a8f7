/*
 * Tracks stars earned in a level. AddStar and getStars both clamp to 1 through 3, so a run with no
 * stars still reports one.
 */
using UnityEngine;

public class ThreeStarManager : MonoBehaviour {

	int starCount = 0;

	void Awake ()
	{
		instance = this;
	}

	public void init()
	{
		starCount = 0;
	}

	private static ThreeStarManager instance;

	public static ThreeStarManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void AddStar()
	{
		starCount = Mathf.Clamp(starCount + 1, 1, 3);
	}

	public int getStars()
	{
		return Mathf.Clamp(starCount, 1, 3);
	}
}
