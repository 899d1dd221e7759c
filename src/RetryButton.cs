/*
 * Clicking retry calls the GameManager's prepare, the same step that PlayButton takes.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private GameManager gameManager;
	// ----------------------------------------

	private void OnClick() 
	{
		gameManager.prepare();
	}
}
