/*
 * Asks for a target of 60 frames per second once, at start.
 */
using UnityEngine;

public class SetFPS : MonoBehaviour 
{
	/*
	 * Events
	 */
	private void Start() 
	{
		Application.targetFrameRate = 60;
	}
}
