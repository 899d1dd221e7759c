using UnityEngine;

/// <summary>
/// Keeps the camera at the offset from the car that it has at start.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	// Settings
	[SerializeField]
	private Transform target;
	// ----------------------------------------
	private Transform t;
	private Vector3 offset;
	// ----------------------------------------

	private void Start()
	{
		t = transform;
		offset = t.position - target.position;
	}

	private void LateUpdate()
	{
		resetCamera();
	}

	/// <summary>
	/// Puts the camera straight back at its offset from the car.
	/// </summary>
	public void resetCamera()
	{
		t.position = target.position + offset;
	}
}
