using UnityEngine;

/// <summary>
/// Ping-pongs the skybox "_FadeRate" between 0 and 1, taking five seconds each way at a 0.2 rate.
/// </summary>
public class FadeSkybox : MonoBehaviour {

	Material skyBoxMat;

	float timer = 0f;

	void Start () {
		skyBoxMat = RenderSettings.skybox;
		timer = 0f;
	}
	void Update () {
		timer += Time.deltaTime * 0.2f;
		float fadeMod = Mathf.PingPong(timer, 1f);
		skyBoxMat.SetFloat("_FadeRate", fadeMod);

	}
}
