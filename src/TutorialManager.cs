/*
 * Shows a three-page tutorial on the first launch, tracked by the PlayerPrefs key firstTime, where
 * 0 means not yet seen. The Screen pages share a parent, which is shown together with page 0. Next
 * and back buttons swap the active page. Finishing the last page hides the parent and stores 1, so
 * the tutorial is not shown again.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
	int firstTime;

	public GameObject[] Screen;

	void Start ()
	{
		if (PlayerPrefs.HasKey ("firstTime"))
		{
			firstTime = PlayerPrefs.GetInt ("firstTime");
		}
		else
		{
			firstTime = 0;
			PlayerPrefs.SetInt ("firstTime", firstTime);
		}

		if (firstTime == 0)
		{
			Screen[0].transform.parent.transform.gameObject.SetActive(true);
			Screen[0].SetActive(true);
		}
	}

	public void OnClickNextScreen1()
	{
		Screen[0].SetActive(false);
		Screen[1].SetActive(true);
	}

	public void OnClickNextScreen2()
	{
		Screen[1].SetActive(false);
		Screen[2].SetActive(true);
	}

	public void OnClickBackScreen2()
	{
		Screen[0].SetActive(true);
		Screen[1].SetActive(false);
	}

	public void OnClickNextScreen3()
	{
		Screen[2].SetActive(false);
		firstTime = 1;
		Screen[0].transform.parent.transform.gameObject.SetActive(false);
		PlayerPrefs.SetInt("firstTime", firstTime);
	}

	public void OnClickBackScreen3()
	{
		Screen[1].SetActive(true);
		Screen[2].SetActive(false);
	}
}
