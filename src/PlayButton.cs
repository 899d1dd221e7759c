/*
 * Starts a run with the car chosen in the picker. It saves the pick to PlayerPrefs for
 * Player.Start to load later, swaps the Player's model at once, hides the blur, the picker and
 * itself, and then calls the game manager's prepare.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private CarsTouchSwipe carsTouchSwipe;
	[SerializeField]
	private GameObject blurObject;
	[SerializeField]
	private Player player;
	[SerializeField]
	private GameManager gameManager;
	// ----------------------------------------

	private void OnClick() 
	{
		PlayerPrefs.SetInt("pickedCarNumber", carsTouchSwipe.getSelectedCarNumber());

		player.spawnCarModel(carsTouchSwipe.getSelectedCarNumber());
		blurObject.SetActive(false);
		carsTouchSwipe.gameObject.SetActive(false);
		gameObject.SetActive(false);

		gameManager.prepare();
	}
}
