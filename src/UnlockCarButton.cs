/*
 * On click, spends credits to unlock the selected car at its listed price, or a random car for 50
 * when randomCar is set.
 */
using UnityEngine;

public class UnlockCarButton : MonoBehaviour
{
	[SerializeField] CarsTouchSwipe carsTouchSwipe;
	[SerializeField] CreditsManager creditsManager;

	[SerializeField] bool randomCar;

	void OnClick()
	{
		if (!randomCar) {
			if (creditsManager.removeCredits (carsTouchSwipe.carPrices [carsTouchSwipe.getSelectedCarNumber ()])) {
				carsTouchSwipe.unlockSelectedCarWithAnim ();
			}
		} else {
			if (creditsManager.removeCredits (50)) {
				carsTouchSwipe.unlockRandomCar ();
			}
		}
	}
}
