/*
 * Boots the game: it caps the frame rate, keeps this object across scene loads as the holder of
 * CurrentScreen, and loads the Main scene after two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEvents : MonoBehaviour {

    AudioSource BackgroundMusic;

    #region Singleton
    private static GameEvents instance;
    public static GameEvents Instance
    {
        get { return instance; }
    }
    #endregion

    [HideInInspector]
    public enum CurScreen { Menu, LevelSelection, Gameplay, Pause, LevelFailure, LevelCompletion, Settings, Quit};
    [HideInInspector]
    public int CurrentScreen;

	// Use this for initialization
	void Awake () {

	    Application.targetFrameRate = 60;
        // Kept alive so CurrentScreen survives the scene changes that EventManager triggers.
        DontDestroyOnLoad(transform.gameObject);
        instance = this;
        CurrentScreen = (int)CurScreen.Menu;	
        
		// The two-second delay keeps the boot scene on screen before Main loads.
		Invoke("LoadMainScene", 2f);
    }

    void LoadMainScene()
    {
        SceneManager.LoadScene("Main");
    }
	
	
}
