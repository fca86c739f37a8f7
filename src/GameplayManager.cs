/*
 * Runs the in-level interface: objective display, pause, game-over and level-complete overlays,
 * short feedback popups and the star reveal. A singleton is set in Awake, and StuntManager reaches
 * it through Instance to show popups. Each overlay opens only while
 * GameEvents.Instance.CurrentScreen is Gameplay, which keeps two overlays from stacking. Opening
 * one fades the gameplay elements out, fades its fader from alpha 0 to 0.9 while scaling its
 * screen from 0 to 1 over 0.3 s, and then freezes time. The exit buttons set Time.timeScale back
 * to 1 before loading a scene. TheColor, TheImage and TheText are shared scratch fields, so each
 * method reads them again before use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class GameplayManager : MonoBehaviour
{

	[HideInInspector]
	public int OrbsCollected, PeasantsSaved;

	public GameObject PauseFader, PauseScreen;
	public GameObject GameoverFader, GameoverScreen;
	public GameObject LevelCompleteFader, LevelCompleteScreen;

	/// <summary>
	/// Each entry needs an Image or a Text: the fade methods try the Image first and fall back to
	/// the Text when that throws.
	/// </summary>
	public GameObject[] GameplayScreenElements;

	private Color TheColor;
	private Image TheImage;
	private Text TheText;

	public AudioSource BackgroundMusic;

	public Image TextualFeedack;
	/// <summary>
	/// ShowTextualFeedback(int) draws from these arrays; WhiteFeedback's first two sprites are kept
	/// for codes 4 and 5, so its random pick starts at index 2.
	/// </summary>
	public Sprite[] GreenFeedback, BlueFeedback, WhiteFeedback;
	public Image[] Stars;
	/// <summary>
	/// Index 0 marks a missed dive angle, index 1 too few flips.
	/// </summary>
	public GameObject[] ObjectiveFailedSprites;

	private static GameplayManager instance;

	void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so music stays off until the setting has
		// been stored as 1.
		if (PlayerPrefs.GetInt("Music") == 1)
		{
			BackgroundMusic.Play();
		}

		instance = this;
		init();
	}

	public static GameplayManager Instance
	{
		get
		{
			return instance;
		}
	}

	public Sprite[] Degree;

	public Image DegreeObjectiveImage;
	public Text DegreeObjectiveText;

	public Image FlipObjectiveImage;
	public Text FlipObjectiveText;

	public void init()
	{
		DegreeObjectiveImage.transform.DOPunchScale(new Vector3(-1, -1, 1), 1, 0, 0);
		FlipObjectiveImage.transform.DOPunchScale(new Vector3(-1, -1, 1), 1, 0, 0);

		// Deferred by 0.5 s so the lookups run after every Start in the scene, and InAppData only
		// sets its Instance in Start.
		Invoke("loadObjectiveVisuals", 0.5f);
	}

	void loadObjectiveVisuals()
	{
		// The sprite index is the target angle in tens minus one, by integer division: 70 gives
		// Degree[6], 125 gives 12 - 1 = 11, and a target of 130 needs a 13th sprite.
		DegreeObjectiveImage.sprite = Degree[ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) / 10 - 1];
		DegreeObjectiveText.text = ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()).ToString();
		FlipObjectiveText.text = ObjectivesManager.Instance.GetFlips(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()).ToString() + "x";
	}

	public void ObjectiveFailedFeedback()
	{
		// The angle passes within 20 degrees either side, inclusive, so a target of 90 accepts 70
		// to 110. The two checks are independent, so both markers can show at once.
		if (StuntManager.Instance.getDiveAngle() < ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) - 20 || StuntManager.Instance.getDiveAngle() > ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) + 20)
			StartCoroutine("ShowHeaderFailedFeedback", ObjectiveFailedSprites[0]);

		if (StuntManager.Instance.getFlipCount() < ObjectivesManager.Instance.GetFlips(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()))
			StartCoroutine("ShowFlipFailedFeedback", ObjectiveFailedSprites[1]);
	}

	/// <summary>
	/// Shows the marker for one second of scaled time, then hides it.
	/// </summary>
	IEnumerator ShowHeaderFailedFeedback(GameObject go)
	{
		go.SetActive(true);
		yield return new WaitForSeconds(1);
		go.SetActive(false);
		StopCoroutine("ShowHeaderFailedFeedback");
	}

	IEnumerator ShowFlipFailedFeedback(GameObject go)
	{
		go.SetActive(true);
		yield return new WaitForSeconds(1);
		go.SetActive(false);
		StopCoroutine("ShowFlipFailedFeedback");
	}

	public void OnClickPause()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
		{
			AudioManager.Instance.PlayButton();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Pause;
			GameplayFadeOut();

			// The fader is made transparent before it is enabled, so it fades up from nothing
			// instead of flashing at its stored alpha.
			TheImage = PauseFader.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0;
			TheImage.color = TheColor;

			PauseScreen.transform.localScale = new Vector3(0, 0, 1);

			PauseFader.SetActive(true);
			PauseScreen.SetActive(true);

			TheColor.a = 0.9f;
			TheImage.DOColor(TheColor, 0.3f);
			PauseScreen.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
			// Time is frozen only after 0.3 s because DOTween tweens run on scaled time by
			// default; freezing at once would stop the fade and the scale partway.
			StartCoroutine("SetUnityTime", 0);
		}
	}

	public void OnClickResume ()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Pause)
		{
			AudioManager.Instance.PlayButton();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
			// A pause tapped less than 0.3 s ago must not stop time after this.
			StopCoroutine("SetUnityTime");
			// Time must run again before the closing tweens and the DisableComponent waits,
			// because they all count scaled time.
			Time.timeScale = 1;
			GameplayFadeIn();

			TheImage = PauseFader.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0;

			PauseScreen.transform.DOScale(new Vector3(0, 0, 1), 0.3f);
			TheImage.DOColor(TheColor, 0.3f);

			// Both objects are switched off only after the 0.3 s shrink and fade have finished.
			StartCoroutine("DisableComponent", PauseFader);
			StartCoroutine("DisableComponent", PauseScreen);
		}
	}

	void GameplayFadeOut ()
	{
		foreach (GameObject go in GameplayScreenElements)
		{
			// On a Text element GetComponent gives no usable Image, so reading its color throws
			// and the catch fades the Text instead.
			try
			{
				TheImage = go.transform.GetComponent<Image>();
				TheColor = TheImage.color;
				TheColor.a = 0;
				TheImage.DOColor(TheColor, 0.3f);
			}
			catch (System.Exception)
			{
				TheText = go.transform.GetComponent<Text>();
				TheColor = TheText.color;
				TheColor.a = 0;
				TheText.DOColor(TheColor, 0.3f);
			}
		}
	}

	void GameplayFadeIn()
	{
		foreach (GameObject go in GameplayScreenElements)
		{
			try
			{
				TheImage = go.transform.GetComponent<Image>();
				TheColor = TheImage.color;
				TheColor.a = 1;
				TheImage.DOColor(TheColor, 0.3f);
			}
			catch (System.Exception)
			{
				TheText = go.transform.GetComponent<Text>();
				TheColor = TheText.color;
				TheColor.a = 1;
				TheText.DOColor(TheColor, 0.3f);
			}
		}
	}

	public void Gameover()
	{
		// Opens the failure overlay the same way OnClickPause opens the pause screen, but without
		// a button sound.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
		{
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelFailure;
			GameplayFadeOut();

			TheImage = GameoverFader.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0;
			TheImage.color = TheColor;

			GameoverScreen.transform.localScale = new Vector3(0, 0, 1);

			GameoverFader.SetActive(true);
			GameoverScreen.SetActive(true);

			TheColor.a = 0.9f;
			TheImage.DOColor(TheColor, 0.3f);
			GameoverScreen.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
			StartCoroutine("SetUnityTime", 0);
		}
	}

	public void LevelCompleted()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
		{
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelCompletion;

			// Stored progress only rises, so replaying an earlier level leaves it unchanged.
			if (InAppData.Instance.GetLevelCompleted() < InAppData.Instance.getCurrentLevel())
			{
				InAppData.Instance.SetLevelCompleted(InAppData.Instance.getCurrentLevel());
			}

			GameplayFadeOut();

			TheImage = LevelCompleteFader.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0;
			TheImage.color = TheColor;

			LevelCompleteScreen.transform.localScale = new Vector3(0, 0, 1);

			LevelCompleteFader.SetActive(true);
			LevelCompleteScreen.SetActive(true);

			TheColor.a = 0.9f;
			TheImage.DOColor(TheColor, 0.3f);
			LevelCompleteScreen.transform.DOScale(new Vector3(1, 1, 1), 0.3f);

			// Time is not frozen here; ShowStars does that once the reveal is over.
			StartCoroutine("ShowStars");
		}
	}

	/// <summary>
	/// Waits 0.3 s of scaled time, then applies i as the time scale; callers pass 0 to freeze play
	/// after their opening tweens.
	/// </summary>
	IEnumerator SetUnityTime(float i)
	{
		yield return new WaitForSeconds(0.3f);
		Time.timeScale = i;
		StopCoroutine("SetUnityTime");
	}

	IEnumerator DisableComponent(GameObject go)
	{
		yield return new WaitForSeconds (0.3f);
		go.SetActive(false);
	}

	public void OnClickRetry ()
	{
		// Time.timeScale is global and survives a scene load, so it is reset before reloading from
		// a frozen overlay. A retry restarts the same level at objective 1.
		Time.timeScale = 1;
		InAppData.Instance.setCurrentObjective(1);
		AudioManager.Instance.PlayButton();
		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OnClickNextLevel()
	{
		Time.timeScale = 1;
		AudioManager.Instance.PlayButton();
		// Moves the current level forward before loading build index 3 through
		// LoadingScreenManager.
		InAppData.Instance.setCurrentLevel(InAppData.Instance.getCurrentLevel() + 1);
		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
		LoadingScreenManager.LoadScene(3);
	}

	public void OnClickMenu ()
	{
		Time.timeScale = 1;
		AudioManager.Instance.PlayButton();
		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
		SceneManager.LoadScene("Main");
	}

	public void ShowTextualFeedback(float showTime, Text theText, string feedbackText)
	{
		// Stops a pending DisableText so an earlier popup's timer cannot hide this one early;
		// stopping by name stops every coroutine of that name on this component.
		StopCoroutine("DisableText");
		TheColor = theText.color;
		TheColor.a = 0;
		theText.color = TheColor;

		TheColor.a = 1;
		theText.text = feedbackText;
		theText.transform.gameObject.SetActive(true);

		// Fades in over 0.5 s; DisableText then waits 1 s, fades the text out over 0.5 s and
		// disables it after another second.
		theText.DOColor(TheColor, 0.5f);

		theText.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 1), 1, 2, 1);

		StartCoroutine("DisableText", theText.transform.gameObject);
	}

	/// <summary>
	/// The fade keeps its own copy of the shown color, so a popup shown in between can't change it.
	/// </summary>
	IEnumerator DisableText(GameObject go)
	{
		Text theText = go.GetComponent<Text>();
		Color theColor = TheColor;
		yield return new WaitForSeconds(1);
		theText.color = theColor;
		theColor.a = 0;
		theText.DOColor(theColor, 0.5f);
		yield return new WaitForSeconds(1);
		go.SetActive(false);
		StopCoroutine("DisableText");
	}

	public void ShowTextualFeedback(int x)
	{
		StopCoroutine("DisableImage");

		// Codes 1 and 2 pick a random green or blue sprite, 3 a random white one from index 2 on,
		// and 4 and 5 fixed white sprites. Any other value keeps the previous sprite.
		switch (x)
		{
			case 1:
				TextualFeedack.sprite = GreenFeedback[Random.Range(0, GreenFeedback.Length)];
				break;
			case 2:
				TextualFeedack.sprite = BlueFeedback[Random.Range(0, BlueFeedback.Length)];
				break;
			case 3:
				TextualFeedack.sprite = WhiteFeedback[Random.Range(2, WhiteFeedback.Length)];
				break;
			case 4:
				TextualFeedack.sprite = WhiteFeedback[0];
				break;
			case 5:
				TextualFeedack.sprite = WhiteFeedback[1];
				break;
		}

		// TheColor is left at alpha 1 because DisableImage copies it as the color to fade out
		// from.
		TheColor = TextualFeedack.color;
		TheColor.a = 0;
		TextualFeedack.color = TheColor;

		TheColor.a = 1;
		TextualFeedack.transform.gameObject.SetActive(true);

		TextualFeedack.DOColor(TheColor, 0.5f);

		TextualFeedack.transform.DOPunchScale(new Vector3(0.4f, 0.4f, 1), 1, 2, 1);

		StartCoroutine("DisableImage", TextualFeedack.transform.gameObject);
	}

	IEnumerator DisableImage(GameObject go)
	{
		Image theImage = go.GetComponent<Image>();
		Color theColor = TheColor;
		yield return new WaitForSeconds(1);
		theImage.color = theColor;
		theColor.a = 0;
		theImage.DOColor(theColor, 0.5f);
		yield return new WaitForSeconds(1);
		go.SetActive(false);
		StopCoroutine("DisableImage");
	}

	IEnumerator ShowStars()
	{
		// Stars appear at 0.3, 0.6 and 0.9 s, each growing over 0.3 s. getStars never reports
		// fewer than one, so the first star always shows.
		yield return new WaitForSeconds(0.3f);

		if (ThreeStarManager.Instance.getStars() >= 1)
		{
			Stars[0].transform.DOScale(1, 0.3f);
			AudioManager.Instance.PlayStar();
		}

		yield return new WaitForSeconds(0.3f);

		if (ThreeStarManager.Instance.getStars() >= 2)
		{ 
			Stars[1].transform.DOScale(1, 0.3f);
			AudioManager.Instance.PlayStar();
		}

		yield return new WaitForSeconds(0.3f);

		if (ThreeStarManager.Instance.getStars() >= 3)
		{
			Stars[2].transform.DOScale(1, 0.3f);
			AudioManager.Instance.PlayStar();
		}

		// The star count is reset, then SetUnityTime freezes play at 1.2 s, just as the last star
		// finishes growing.
		ThreeStarManager.Instance.init();
		StartCoroutine("SetUnityTime", 0);
		StopCoroutine("ShowStars");
	}
}
