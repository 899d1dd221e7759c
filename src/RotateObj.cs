/*
 * Spins the object about its own up axis every frame.
 */
using UnityEngine;

public class RotateObj : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private float speedModifier = 1.0f;
	// ----------------------------------------
	private Transform t;
	// ----------------------------------------

	/*
	 * Events
	 */
	private void Start() 
	{
		t = transform;
	}
	
	/*
	 * Events
	 */
	private void Update() 
	{
		// The rate is speedModifier * 50 degrees per second, so 1.0 gives 50 degrees per second.
		if (t != null)
			t.RotateAround(t.position, t.up, speedModifier * 50 * Time.deltaTime);
	}
}
