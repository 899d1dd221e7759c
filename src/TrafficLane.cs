/*
 * Spawns traffic cars across a lane from a fixed pool created in Awake. Each enable picks a
 * direction, may leave the lane empty, and starts a coroutine. The coroutine first places
 * prespawnCarsAmount cars inside the lane, one per frame, then sends a car from the chosen end
 * point every few seconds. Disabling stops the coroutine and hides the cars.
 */
using UnityEngine;
using System.Collections;

public class TrafficLane : MonoBehaviour {
	[SerializeField] private int poolSize = 3;
	[SerializeField] private int prespawnCarsAmount = 2;
	[SerializeField] private float intervalTimeBegin = 3f;
	[SerializeField] private float intervalTimeEnd = 5f;
	private bool activated = true;

	[SerializeField] private Transform leftPoint;
	[SerializeField] private Transform rightPoint;

	[SerializeField] private GameObject[] carPrefabs;

	[SerializeField] private Material emptyRoad;
	private Material defaultRoadMaterial;

	private CachedGameObject[] carsPool;
	/// <summary>
	/// 0 sends cars from leftPoint to rightPoint, and 1 sends them the other way.
	/// </summary>
	private int chosenSide;
	private Transform t;
	private bool prespawnCar = false;


	private bool coroutineRunning = false;

	private int prespawnedCars = 0;

	public void disableSpawning() {
		activated = false;
	}

	public void setEmptyMaterial() {
		setMaterial (emptyRoad);
	}

	private void setMaterial(Material mat) {
		// Renderer.materials returns a copy, so the edited array must be assigned back for the
		// swap to show.
		Material[] mats = GetComponent<Renderer>().materials;
		mats[0] = mat;
		this.GetComponent<Renderer> ().materials = mats;
	}

	private void Awake () {
		t = transform;
		if (renderer != null) {
			defaultRoadMaterial = renderer.materials [0];
		}
		carsPool = new CachedGameObject[poolSize];
		for (int i = 0; i < poolSize; i++) {
			CachedGameObject car = ((GameObject)Instantiate (carPrefabs [Random.Range(0, carPrefabs.Length)])).GetComponent<CachedGameObject>();
			car.getGameObject().SetActive(false);
			carsPool [i] = car;
		}
	}

	private void OnEnable() {
		activated = true;
		// Values run from 0 to 14, so one enable in 15 leaves the lane without cars.
		int num = Random.Range(0, 15);
		if(num == 5) {
			activated = false;
		} else {
			activated = true;
		}

		prespawnCar = true;
		if (!coroutineRunning) {
			coroutineRunning = true;
			StartCoroutine ("spawnTrafficCars");
		}
		chosenSide = Random.Range (0, 2);
		// Undoes a setEmptyMaterial left over from the lane's previous use.
		if (defaultRoadMaterial != null && defaultRoadMaterial != renderer.materials[0]) {
			setMaterial (defaultRoadMaterial);
		}
	}

	private void OnDisable() {
		if (coroutineRunning) {
			StopCoroutine ("spawnTrafficCars");
			coroutineRunning = false;
		}
		despawnAllCars();
	}

	private IEnumerator spawnTrafficCars() {
		if (!coroutineRunning) {
			yield break;
		}


		// OnEnable sets prespawnCar before starting the coroutine, so this delay is skipped on
		// that path.
		if (this.poolSize > 1 && !prespawnCar) {
			yield return new WaitForSeconds (Random.Range (0.1f, 2f));
		} 

		while (true) {
			yield return new WaitForEndOfFrame ();

			if (!activated || carsPool.Length == 0) {
				break;
			}

			CachedGameObject chosenCar = null;
			// Takes the first inactive car. If all are out, nothing spawns this round.
			for (int i = 0; i < poolSize; i++) {
				if (!carsPool [i].getGameObject ().activeSelf) {
					chosenCar = carsPool [i];
					break;
				}
			}
			if (chosenCar != null) {
				if (this.chosenSide == 0) {
					chosenCar.getTransform ().position = this.leftPoint.position;
					if (prespawnCar) {
						// Moves the car from the left point toward the right by (n * 2.3 + 1)
						// fifths of the centre-to-right distance, times 0.6 to 1.4. With a
						// distance of 10, car 0 lands about 2 in and car 1 about 6.6 in.
						chosenCar.getTransform ().position += (this.prespawnedCars *  2.3f + 1f) *  Vector3.Distance (this.rightPoint.position, t.position) / 5f * Random.Range(0.6f, 1.4f) *  (this.rightPoint.position - t.position).normalized;
						this.prespawnedCars += 1;
						if (prespawnedCars == this.prespawnCarsAmount) {
							this.prespawnCar = false;
							prespawnedCars = 0;
						}
					}
					chosenCar.getTransform ().eulerAngles = new Vector3 (0, 0, 0);
					chosenCar.GetComponent<TrafficCar> ().setTargetPoint (this.rightPoint.position);
				} else {
					chosenCar.getTransform ().position = this.rightPoint.position;
					if (prespawnCar) {
						chosenCar.getTransform ().position += (this.prespawnedCars *  2.3f + 1f) *  Vector3.Distance (this.leftPoint.position, t.position) / 5f * Random.Range(0.6f, 1.4f) * (this.leftPoint.position - t.position).normalized;
						this.prespawnedCars += 1;
						if (this.prespawnedCars == this.prespawnCarsAmount) {
							this.prespawnCar = false;
							this.prespawnedCars = 0;
						}
					}
					// Turned 180 degrees to face the left point it drives to.
					chosenCar.getTransform ().eulerAngles = new Vector3 (0f, 180, 0f);
					chosenCar.GetComponent<TrafficCar> ().setTargetPoint (this.leftPoint.position);
				}
				chosenCar.getGameObject ().SetActive (true);
			}
			// Prespawned cars come one per frame. After that, each car waits a random time between
			// intervalTimeBegin and intervalTimeEnd.
			if (!prespawnCar) {
				yield return new WaitForSeconds (Random.Range (this.intervalTimeBegin, this.intervalTimeEnd));
			}
		}
	}
		
	private void despawnAllCars() {
		if (carsPool != null) {
			foreach (CachedGameObject car in carsPool) {
				if (car != null) {
					car.getGameObject ().SetActive (false);
				}
			}
		}
	}
}
