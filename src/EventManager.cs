/*
 * Drives the main menu and the level-selection screen. Buttons are guarded by
 * GameEvents.CurrentScreen, so each click acts only from the screen it belongs to and then moves
 * that value to the new screen. Panels open and close with DOTween fades and scales of 0.3 s, and
 * DisableComponent waits the same 0.3 s before it deactivates a closing panel. Awake loads the
 * sound and music settings from PlayerPrefs, shows the matching toggles, and unlocks the level
 * icons up to the last completed level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    public GameObject MainScreen;
    public GameObject LevelSelectionScreen;
    public GameObject[] MenuElements;
    public GameObject[] LevelSelectionElements;

    public GameObject SettingsFader;
    public GameObject SettingsScreen;

    public GameObject QuitFader;
    public GameObject QuitScreen;

    public GameObject[] LockedSprites;

    /// <summary>
    /// Scratch fields that every fade method overwrites. Each method reads the color, sets its
    /// alpha, and hands a copy to the tween, so their values do not carry from one call to the
    /// next.
    /// </summary>
    Color TheColor;
    Image TheImage;

    bool IsInsideUpgradeSystem;
    bool IsInsideGoldBarShop;

    /// <summary>
    /// Two entries for each setting, indexed by the 0 or 1 flag. The entry for the current flag is
    /// shown and the other is hidden.
    /// </summary>
    public GameObject[] SoundToggle;
    public GameObject[] MusicToggle;

    #region Singleton
    private static EventManager instance;
    public static EventManager Instance
    {
        get { return instance; }
    }
    #endregion


    enum CurWorld { One, Two, Three, Four, Five, Six};
    /// <summary>
    /// An index into WorldLevels; the CurWorld names only label the values 0 to 5.
    /// </summary>
    int CurrentWorld;
    public RectTransform[] WorldLevels;
    int LevelCompleted;

    /// <summary>
    /// Hides the lock icons from index 0 through LevelCompleted. For example, a LevelCompleted of 2
    /// unlocks icons 0, 1 and 2 and stops at the first index past that.
    /// </summary>
    void VisualFeedbackLevelLocked()
    {
        for(int i=0; i < LockedSprites.Length; i++)
        {
            if(i <= LevelCompleted)
            {
                LockedSprites[i].SetActive(false);
            }

            else
            {
                break;
            }
        }
    }

    void Awake()
    {
        instance = this;

        // This must be read before VisualFeedbackLevelLocked and OnClickLoadLevel, because both
        // compare against it.
        LevelCompleted = InAppData.Instance.GetLevelCompleted();
        VisualFeedbackLevelLocked();


        CurrentWorld = (int)CurWorld.One;
        //Music
        if (PlayerPrefs.HasKey("Music"))
        {
            // Both keys are read whenever the Music key exists, since the else branch always
            // writes the pair together.
            AudioManager.Instance.IsMusic = PlayerPrefs.GetInt("Music");
            AudioManager.Instance.IsSound = PlayerPrefs.GetInt("Sound");
        }
        else
        {
            // On first launch both settings default to on and are saved at once, so this branch
            // runs only once.
            AudioManager.Instance.IsMusic = 1;
            AudioManager.Instance.IsSound = 1;
            PlayerPrefs.SetInt("Music", AudioManager.Instance.IsMusic);
            PlayerPrefs.SetInt("Sound", AudioManager.Instance.IsSound);
        }


        // The flags are used as array indexes here, so they must be exactly 0 or 1.
        SoundToggle[AudioManager.Instance.IsSound].SetActive(true);
        SoundToggle[AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive(false);
        MusicToggle[AudioManager.Instance.IsMusic].SetActive(true);
        MusicToggle[AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive(false);


        IsInsideUpgradeSystem = true;
        IsInsideGoldBarShop = false;



    }

    public void ToggleSound()
    {
        
        // The flag flips between 0 and 1, the toggle icons swap, and the new value is saved.
        AudioManager.Instance.IsSound = AudioManager.Instance.IsSound == 0 ? 1 : 0;
        SoundToggle[AudioManager.Instance.IsSound].SetActive(true);
        SoundToggle[AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive(false);
        PlayerPrefs.SetInt("Sound", AudioManager.Instance.IsSound);
        
    }

    public void ToggleMusic()
    {
        AudioManager.Instance.IsMusic = AudioManager.Instance.IsMusic == 0 ? 1 : 0;
        MusicToggle[AudioManager.Instance.IsMusic].SetActive(true);
        MusicToggle[AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive(false);
        PlayerPrefs.SetInt("Music", AudioManager.Instance.IsMusic);
        // Music is restarted after the flag changes, so AudioManager can act on the new setting.
        AudioManager.Instance.PlayBackgroundMusic();
        
    }

    public void NextWorld()
    {
        // Moves only while CurrentWorld is 0, and WorldLevels needs an entry at CurrentWorld + 1.
        if(CurrentWorld < 1)
        {
            AudioManager.Instance.PlayButton();
            // The current panel slides out to -950 while the next is placed at +950 and slides to
            // 0. Both tweens last 0.3 s, which matches the delay in DisableComponent.
            WorldLevels[CurrentWorld].DOLocalMoveX(-950, 0.3f);
            WorldLevels[CurrentWorld + 1].localPosition = new Vector3(950, 0f, 0f);
            WorldLevels[CurrentWorld + 1].transform.gameObject.SetActive(true);
            WorldLevels[CurrentWorld + 1].DOLocalMoveX(0, 0.3f);
            StartCoroutine("DisableComponent", WorldLevels[CurrentWorld].transform.gameObject);
            // Each case simply adds one to the index.
            switch (CurrentWorld)
            {
                case (int)CurWorld.One:
                    CurrentWorld = (int)CurWorld.Two;
                    break;
                case (int)CurWorld.Two:
                    CurrentWorld = (int)CurWorld.Three;
                    break;

                case (int)CurWorld.Three:
                    CurrentWorld = (int)CurWorld.Four;
                    break;

                case (int)CurWorld.Four:
                    CurrentWorld = (int)CurWorld.Five;
                    break;

                case (int)CurWorld.Five:
                    CurrentWorld = (int)CurWorld.Six;
                    break;

            }
        }
       
    }

    public void PreviousWorld()
    {
        // The mirror of NextWorld: the old panel leaves to the right and the previous one enters
        // from -950.
        if(CurrentWorld > 0)
        {
            AudioManager.Instance.PlayButton();
            WorldLevels[CurrentWorld].DOLocalMoveX(950, 0.3f);
            WorldLevels[CurrentWorld - 1].localPosition = new Vector3(-950, 0f, 0f);
            WorldLevels[CurrentWorld - 1].transform.gameObject.SetActive(true);
            WorldLevels[CurrentWorld - 1].DOLocalMoveX(0, 0.3f);
            StartCoroutine("DisableComponent", WorldLevels[CurrentWorld].transform.gameObject);
            switch (CurrentWorld)
            {
                case (int)CurWorld.Two:
                    CurrentWorld = (int)CurWorld.One;
                    break;
                case (int)CurWorld.Three:
                    CurrentWorld = (int)CurWorld.Two;
                    break;

                case (int)CurWorld.Four:
                    CurrentWorld = (int)CurWorld.Three;
                    break;

                case (int)CurWorld.Five:
                    CurrentWorld = (int)CurWorld.Four;
                    break;

                case (int)CurWorld.Six:
                    CurrentWorld = (int)CurWorld.Five;
                    break;

            }
        }
    }

    #region Quit
    public void OnClickQuit()
    {
        // The guard makes repeat taps, or taps while another screen is open, do nothing.
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Quit;

            MenuFadeOut();

            // The fader starts fully transparent and tweens to half alpha, while the dialog grows
            // from zero scale to full size.
            TheImage = QuitFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            TheImage.color = TheColor;
            
            QuitScreen.transform.localScale = new Vector3(0f, 0f, 1f);
            QuitFader.SetActive(true);
            QuitScreen.SetActive(true);
            TheColor.a = 0.5f;
            TheImage.DOColor(TheColor, 0.3f);
            QuitScreen.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        } 
    }

    public void OnClickSettings()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Settings;
            MenuFadeOut();

            

            TheImage = SettingsFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            TheImage.color = TheColor;
            SettingsScreen.transform.localScale = new Vector3(0f, 0f, 1f);
            SettingsFader.SetActive(true);
            SettingsScreen.SetActive(true);
            TheColor.a = 0.5f;
            TheImage.DOColor(TheColor, 0.3f);
            SettingsScreen.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);

        }
    }

    /// <summary>
    /// This has no screen guard, so it quits whenever the button receives a click.
    /// </summary>
    public void OnClickQuitYes()
    {
        AudioManager.Instance.PlayButton();
        Application.Quit();

    }

    public void OnClickQuitNo()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Quit)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
            // The menu fades back in while the dialog shrinks and its fader clears. Both objects
            // are turned off once the 0.3 s tweens finish.
            MenuFadeIn();

            TheImage = QuitFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            QuitScreen.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f);
            TheImage.DOColor(TheColor, 0.3f);
            StartCoroutine("DisableComponent", QuitFader);
            StartCoroutine("DisableComponent", QuitScreen);
        }
    }

    public void OnClickSettingsCross()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Settings)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
            MenuFadeIn();

            TheImage = SettingsFader.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            SettingsScreen.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f);
            TheImage.DOColor(TheColor, 0.3f);
            StartCoroutine("DisableComponent", SettingsFader);
            StartCoroutine("DisableComponent", SettingsScreen);
        }
    }

    #endregion
    #region Level Selection Methods
    public void OnClickMenuPlay()
    {
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelSelection;
            // Each element is forced to alpha 0 and then tweened to 1. This makes the fade visible
            // even if an element was left opaque.
            foreach (GameObject go in LevelSelectionElements)
            {
                TheImage = go.transform.GetComponent<Image>();
                TheColor = TheImage.color;
                TheColor.a = 0f;
                TheImage.color = TheColor;
                TheColor.a = 1f;
                TheImage.DOColor(TheColor, 0.3f);
            }

            TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            TheImage.color = TheColor;
            // The screen is activated only after its alpha is set to 0, so it never shows for one
            // frame at full opacity.
            LevelSelectionScreen.SetActive(true);
            TheColor.a = 1f;
            TheImage.DOColor(TheColor, 0.3f);
          
        }
       
    }

    public void OnClickLevelSelectionMenu()
    {
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.LevelSelection)
        {
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
            foreach (GameObject go in LevelSelectionElements)
            {
                TheImage = go.transform.GetComponent<Image>();
                TheColor = TheImage.color;
                TheColor.a = 0f;
                TheImage.DOColor(TheColor, 0.3f);
            }

            TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            TheImage.DOColor(TheColor, 0.3f);
            // Only the screen is deactivated. The elements are only faded to alpha 0, so they are
            // assumed to be children that go inactive with it.
            StartCoroutine("DisableComponent", LevelSelectionScreen);

        }
    }

    #endregion
    /// <summary>
    /// The 0.3 s wait matches the tween length, so objects are turned off only after they finish
    /// animating.
    /// </summary>
    IEnumerator DisableComponent(GameObject go)
    {
        yield return new WaitForSeconds(0.3f);
        go.SetActive(false);
    }

    /// <summary>
    /// Used when a popup opens; the menu graphics are faded out but stay active.
    /// </summary>
    void MenuFadeOut()
    {
        foreach (GameObject go in MenuElements)
        {
            TheImage = go.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 0f;
            TheImage.DOColor(TheColor, 0.3f);
        }
    }

    void MenuFadeIn()
    {
        foreach (GameObject go in MenuElements)
        {
            TheImage = go.transform.GetComponent<Image>();
            TheColor = TheImage.color;
            TheColor.a = 1f;
            TheImage.DOColor(TheColor, 0.3f);
        }
    }

    #region Levels Loaders
    public void OnClickLoadLevel(int LevelNumber)
    {
        // A level can be played once the one before it is completed. With LevelCompleted at 2,
        // levels up to 3 load.
        if (LevelNumber <= LevelCompleted + 1)
        {
            InAppData.Instance.setCurrentObjective(1);
            AudioManager.Instance.PlayButton();
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
            InAppData.Instance.setCurrentLevel(LevelNumber);
            // The objective is reset to 1 and the level is stored before the scene loads, since
            // Controller and DiveDetection read both in the gameplay scene.
            LoadingScreenManager.LoadScene(3);
        }

    }

    #endregion

}
