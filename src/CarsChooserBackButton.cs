/*
 * Calls the game manager's end on click. Its two helpers switch every object in a configured list
 * off or on, one list for each.
 */
using UnityEngine;

public class CarsChooserBackButton : MonoBehaviour {
	[SerializeField] private GameManager gameManager;

	[SerializeField] private GameObject carsChooser;
	[SerializeField] private GameObject carsButton;
	[SerializeField] private GameObject blurObj;
	[SerializeField] private GameObject[] objectsToOpen;
	[SerializeField] private GameObject[] objectsToClose;

	private void OnClick() {
		gameManager.end ();
	}

	private void closeObjs () {
		foreach(GameObject obj in objectsToClose) {
			obj.SetActive(false);
		}
	}

	private void openObjs () {
		foreach(GameObject obj in objectsToOpen) {
			obj.SetActive(true);
		}
	}
}
