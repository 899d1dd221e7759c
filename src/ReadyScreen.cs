/*
 * Clicking the ready screen starts the game through the GameManager.
 */
using UnityEngine;

public class ReadyScreen : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private GameManager gameManager;
	// ----------------------------------------

	private void OnClick() 
	{
		gameManager.start();
	}
}
