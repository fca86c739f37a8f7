using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// LoadScene goes through the loading scene (build index 2); the LoadingScreenManager there loads
/// the scene that was asked for.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
	const int loadingSceneIndex = 2;

	static int sceneToLoad;

	public static void LoadScene(int levelNum)
	{
		sceneToLoad = levelNum;
		SceneManager.LoadScene(loadingSceneIndex);
	}

	void Start()
	{
		SceneManager.LoadScene(sceneToLoad);
	}
}
