/*
 * Calls the game manager's openCarsChooser on click. Its two helpers deactivate every object in
 * one configured list or activate every object in the other.
 */
using UnityEngine;

public class CarsButton : MonoBehaviour {
	[SerializeField] private GameManager gameManager;

	[SerializeField] private GameObject carsChooserContainer;
	[SerializeField] private GameObject backButton;
	[SerializeField] private GameObject blurObj;
	[SerializeField] private GameObject[] objectsToOpen;
	[SerializeField] private GameObject[] objectsToClose;

	private void OnClick() {
		this.gameManager.openCarsChooser ();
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
