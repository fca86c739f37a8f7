using UnityEngine;

/// <summary>
/// While shakeDuration is above 0 the camera jumps to a small random offset each frame and the
/// duration runs down; at 0 the camera is back where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shakeDuration;
	float shakeAmount = 0.3f;

	Vector3 originalPos;

	private static CameraShake instance;

	public static CameraShake Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		originalPos = transform.localPosition;
	}

	void Update()
	{
		if (shakeDuration > 0)
		{
			transform.localPosition = originalPos + new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * shakeAmount;
			shakeDuration -= Time.deltaTime;
		}
		else
		{
			shakeDuration = 0f;
			transform.localPosition = originalPos;
		}
	}
}
