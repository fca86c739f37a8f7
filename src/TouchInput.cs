/*
 * Records whether the screen is held through TouchDown and TouchUp, and each call also sets the
 * time scale back to normal.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{

	[HideInInspector]
	public bool isTouched;

	void Awake ()
	{
		instance = this;
	}

	private static TouchInput instance;
	public static TouchInput Instance
	{
		get
		{
			return instance;
		}
	}

	public void TouchDown()
	{
		Time.timeScale = 1;
		isTouched = true;
	}

	public void TouchUp()
	{
		Time.timeScale = 1;
		isTouched = false;
	}
}
