using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FPSscript : MonoBehaviour
{
    public Text fpsText;
    private float fpsUpdateTime = 0f; // to count fps printing time
    private int frames = 0; // to store number of frames calculated

    void Update()
    {
        // count comes down with passage of each frame
        fpsUpdateTime = Mathf.Max(0f, fpsUpdateTime - Time.deltaTime);

        // if count is reduced to zero
        if (fpsUpdateTime == 0f)
        {
            fpsText.text = "FPS: " + frames;

            // again reset it to 1 second
            fpsUpdateTime = 1f;

            // reset the frames value to 0
            // to count frames for new
            // 1 second
            frames = 0;
        }
        else
        {

            // otherwise update frames count
            frames++;
        }
    }




    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // Time scale is reset in case the restart was triggered while the game was paused.
        Time.timeScale = 1;
    }

}
