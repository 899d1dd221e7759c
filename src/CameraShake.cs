using UnityEngine;

/// <summary>
/// Jiggles the camera around its local position while shake is above 0, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shake = 0f;

	// Settings
	[SerializeField]
	private float shakeDuration = 0.5f;
	[SerializeField]
	private float shakeAmount = 0.3f;
	[SerializeField]
	private float decreaseFactor = 1.0f;
	// ----------------------------------------
	private Transform t;
	private Vector3 originalPos;
	// ----------------------------------------

	private void Awake()
	{
		t = transform;
		originalPos = t.localPosition;
	}

	public void Shake()
	{
		shake = shakeDuration;
	}

	private void Update()
	{
		if (shake > 0)
		{
			t.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} else
		{
			shake = 0f;
			t.localPosition = originalPos;
		}
	}

	private void OnDisable()
	{
		t.localPosition = originalPos;
	}
}
