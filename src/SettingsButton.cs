/*
 * Clicking it opens the settings through the GameManager.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private GameManager gameManager;
	// ----------------------------------------

	private void OnClick() 
	{
		gameManager.openSettings();
	}
}
