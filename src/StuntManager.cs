/*
 * Counts flips of the Stickman object and converts its z rotation into a dive angle, which
 * GameplayManager reads through the singleton. A flip counts when z drops below 10 while
 * Controller.Instance.CurrentPlayerState is 4. HasCounted then blocks further counts until z rises
 * above 350, so each pass through zero counts once.
 */
using UnityEngine;
using UnityEngine.UI;

public class StuntManager : MonoBehaviour
{
	int flipCount = 0;
	int DiveAngle;
	int StickmanAngle;

	public GameObject Stickman;
	public Text DiveAngleText;

	bool HasCounted = false;

	void Awake ()
	{
		instance = this;
		init();
	}

	public void init()
	{
		flipCount = 0;
		HasCounted = false;
	}
	
	private static StuntManager instance;

	public static StuntManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void CalculateDiveAngle()
	{
		StickmanAngle = (int)Stickman.transform.eulerAngles.z;

		// z from 0 to 270 maps to 270 - z, so 180 gives 90; z above 270 maps to 630 - z, so 300
		// gives 330.
		if (StickmanAngle >= 0 && StickmanAngle <= 270)
			DiveAngle = 270 - StickmanAngle;

		if (StickmanAngle > 270 && StickmanAngle <= 360)
			DiveAngle = 360 - StickmanAngle + 270;

		// Dive angles from 150 to 200 show feedback 4, and angles from 260 to 330 show feedback 5.
		if (DiveAngle >= 150 && DiveAngle <= 200)
			GameplayManager.Instance.ShowTextualFeedback(4);

		else if (DiveAngle >= 260 && DiveAngle <= 330)
			GameplayManager.Instance.ShowTextualFeedback(5);
        
        Debug.Log("StuntManager_Post DiveAngle: " + DiveAngle);
    }

	void Update()
	{
		if (Stickman.transform.eulerAngles.z < 10 && !HasCounted && Controller.Instance.CurrentPlayerState == 4)
		{
			flipCount++;
			HasCounted = true;
			GameplayManager.Instance.ShowTextualFeedback(2, DiveAngleText, flipCount + ((flipCount <= 1) ? " Flip" : " Flips"));
		}

		if (Stickman.transform.eulerAngles.z > 350 && HasCounted)
			HasCounted = false;
	}
	
	public int getDiveAngle()
	{
		return DiveAngle;
	}

	public int getFlipCount()
	{
		return flipCount;
	}
}
