/*
 * Turns off the GUI layout pass for this behaviour as soon as it wakes.
 */
using UnityEngine;

public class DisableGUI : MonoBehaviour {

	void Awake()
	{
		useGUILayout = false;
	}

}
