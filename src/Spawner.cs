/*
 * Builds an endless row of road pieces toward negative x, taking traffic lanes, sidewalks and
 * sidewalk addons from pools. Start fills the pools and lays the opening lanes. At a throttled
 * interval, Update recycles the oldest piece once the player is far enough from it, then places a
 * new piece beyond the newest one. The queue keeps the active pieces oldest first, and
 * firstLaneObject and secondLaneObject hold the two newest, which getPrefab reads to choose the
 * next kind. Each new piece is reported to the CreditsObjectsSpawner on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {
	[SerializeField] private Player player;
	/// <summary>
	/// Pieces are instantiated only in Start. After that they only move between a pool and the
	/// active queue.
	/// </summary>
	[SerializeField] private int lanePoolSize = 30;
	[SerializeField] private int sidewalkPoolSize = 5;
	[SerializeField] private int sidewalkAddonsPoolSize = 10;

	/// <summary>
	/// Bounds on how many traffic lanes getPrefab places back to back. spawnedTrafficLanesInRow
	/// counts the current run.
	/// </summary>
	[SerializeField] private int minTrafficLanesInRow = 2;
	[SerializeField] private int maxTrafficLanesInRow = 5;

	[SerializeField] private GameObject lanePrefab;
	[SerializeField] private GameObject[] sidewalkPrefabs;
	[SerializeField] private GameObject[] sidewalkAddonPrefabs;
	/// <summary>
	/// No addon is placed after a sidewalk of these types. A sidewalk placed right after an addon
	/// is also never of these types.
	/// </summary>
	[SerializeField] private EnvironmentPart.SidewalkType[] excluseAddonSidewalkFor;
	[SerializeField] private float sidewalkAddonChance = 20f;

	/// <summary>
	/// Percent chances tested against a roll from 0 to 100. Any roll above their sum falls back to
	/// a traffic lane.
	/// </summary>
	[SerializeField] private float trafficLaneChance;
	[SerializeField] private float sidewalkChance;

	[SerializeField] private float startX = 17f;
	[SerializeField] private int startLanesAmount = 10;

	[SerializeField] private float despawnDistance = 30f;
	[SerializeField] private float laneWidth = 4f;

	[SerializeField] private float checkForDespawnInterval = 0.3f;

	/// <summary>
	/// The head is the oldest piece, at the highest x, and lastLaneObject points to it.
	/// </summary>
	private Queue<EnvironmentPart> activeLaneObjects;
	private List<EnvironmentPart> inactiveLanesPool;
	private List<EnvironmentPart> inactiveSidewalksPool;
	private List<EnvironmentPart> inactiveSidewalkAddonsPool;


	private EnvironmentPart lastLaneObject;
	private EnvironmentPart firstLaneObject;
	private EnvironmentPart secondLaneObject;
	private int spawnedTrafficLanesInRow = 0;

	private CreditsObjectsSpawner creditsSpawner;

	private float lastDespawnCheckTime;

	private void Start () {
		lastDespawnCheckTime = Time.time;
		creditsSpawner = GetComponent<CreditsObjectsSpawner> ();
		creditsSpawner.setPlayer (player);
		inactiveLanesPool = new List<EnvironmentPart> ();
		inactiveSidewalksPool = new List<EnvironmentPart> ();
		inactiveSidewalkAddonsPool = new List<EnvironmentPart> ();
		activeLaneObjects = new Queue<EnvironmentPart> ();

		for (int i = 0; i < lanePoolSize; i++) {
			EnvironmentPart env = ((GameObject)Instantiate (lanePrefab)).GetComponent<EnvironmentPart> ();
			env.getGameObject ().SetActive (false);
			inactiveLanesPool.Add (env);
		}

		for (int i = 0; i < sidewalkPoolSize; i++) {
			// This is i modulo the prefab count, so it cycles through the prefabs: with 3 prefabs,
			// i = 4 gives 4 - 1 * 3 = 1.
			int prefabIndex = i - (i / (sidewalkPrefabs.Length) * sidewalkPrefabs.Length);
			EnvironmentPart envSW = ((GameObject)Instantiate (sidewalkPrefabs [prefabIndex])).GetComponent<EnvironmentPart> ();
			envSW.getGameObject ().SetActive (false);
			inactiveSidewalksPool.Add (envSW);
		}

		for (int i = 0; i < sidewalkAddonsPoolSize; i++) {
			int prefabIndex = i - (i / (sidewalkAddonPrefabs.Length) * sidewalkAddonPrefabs.Length);
			EnvironmentPart envSW = ((GameObject)Instantiate (sidewalkAddonPrefabs [prefabIndex])).GetComponent<EnvironmentPart> ();
			envSW.getGameObject ().SetActive (false);
			inactiveSidewalkAddonsPool.Add (envSW);
		}
		spawnStartLanes ();
	}

	private void Update () {
		// Distance is checked at most once per interval, and each check recycles at most one
		// piece, which is replaced at once.
		if (lastLaneObject != null && activeLaneObjects.Count > 0 && Time.time - lastDespawnCheckTime > (checkForDespawnInterval)) {
			lastDespawnCheckTime = Time.time;
			if (despawnDistance < Mathf.Abs (player.getTransform ().position.x - lastLaneObject.getTransform ().position.x)) {
				EnvironmentPart last = activeLaneObjects.Dequeue ();
				last.getGameObject ().SetActive (false);
				if (last.getType () == EnvironmentPart.Type.TrafficLane) {
					inactiveLanesPool.Add (last);
				} else if (last.getType () == EnvironmentPart.Type.Sidewalk) {
					inactiveSidewalksPool.Add (last);
				} else if (last.getType () == EnvironmentPart.Type.SidewalkAddon) {
					inactiveSidewalkAddonsPool.Add (last);
				}

				lastLaneObject = activeLaneObjects.Peek ();

				EnvironmentPart env = getPrefab (Random.Range (0f, 100f));
				env.getGameObject ().SetActive (true);
				float firstLength = firstLaneObject.getLength ();
				float envLength = env.getLength ();
				// Places the new piece edge to edge beyond the newest one. Newest at x = -19 with
				// length 4, new piece of length 6: -19 - (2 + 3) = -24.
				env.getTransform ().position = new Vector3 (firstLaneObject.getTransform ().position.x - ((firstLength / 2f) + (envLength / 2f)), 0f, 0f);

				secondLaneObject = firstLaneObject;
				firstLaneObject = env;
				activeLaneObjects.Enqueue (env);
				if (creditsSpawner != null) {
					creditsSpawner.spawnedLane (env);
				}
			}
		}
	}

	/// <summary>
	/// Chooses the next piece from the rolled type, the current traffic run and the two newest
	/// pieces, then removes it from its pool. It may also switch a recent traffic lane to its empty
	/// material.
	/// </summary>
	private EnvironmentPart getPrefab(float roll) {
		EnvironmentPart.Type envType = getType (roll);
		GameObject prefab = null;
		float addonRoll = Random.Range (0f, 100f);
		// A traffic roll is honoured only while the run is below maxTrafficLanesInRow.
		if (envType == EnvironmentPart.Type.TrafficLane && spawnedTrafficLanesInRow < maxTrafficLanesInRow) {
			prefab = getTrafficLane ();
			spawnedTrafficLanesInRow += 1;
		} else if(firstLaneObject.getType() == EnvironmentPart.Type.Sidewalk && secondLaneObject.getType() != EnvironmentPart.Type.SidewalkAddon) {
			if(!contains(excluseAddonSidewalkFor, firstLaneObject.getSidewalkType())) {
				prefab = getSidewalkAddon ();
				spawnedTrafficLanesInRow = 0;
			} else {
				prefab = getTrafficLane ();
				spawnedTrafficLanesInRow = 1;
			}
		} else if (envType == EnvironmentPart.Type.Sidewalk || spawnedTrafficLanesInRow >= maxTrafficLanesInRow) {
			// Leaves traffic only once the run has reached the minimum, and always at the maximum.
			// With minimum 2 and a run of 1 after a traffic lane, a sidewalk roll still gives a
			// traffic lane and a run of 2.
			if ((firstLaneObject.getType () != envType && spawnedTrafficLanesInRow >= minTrafficLanesInRow) || spawnedTrafficLanesInRow >= maxTrafficLanesInRow) {
				// With sidewalkAddonChance percent, an addon is placed instead of a sidewalk,
				// unless the newest piece is already an addon.
				if (firstLaneObject.GetComponent<EnvironmentPart> ().getType () != EnvironmentPart.Type.SidewalkAddon && isInRange (addonRoll, 0, sidewalkAddonChance)) {
					if(contains(excluseAddonSidewalkFor, firstLaneObject.getSidewalkType())) {
						prefab = getTrafficLane ();
						spawnedTrafficLanesInRow = 1;
					} else {
						prefab = getSidewalkAddon ();
						// Setting the run to the maximum forces the next call into this branch.
						// There the addon as newest piece leads to a sidewalk of a non-excluded
						// type.
						spawnedTrafficLanesInRow = maxTrafficLanesInRow;
					}
				} else {
					if (firstLaneObject.getType () == EnvironmentPart.Type.SidewalkAddon) {
						prefab = getSidewalk (excluseAddonSidewalkFor);
					} else {
						prefab = getSidewalk (null);
					}

					spawnedTrafficLanesInRow = 0;
				}
			} else {
				prefab = getTrafficLane ();
				spawnedTrafficLanesInRow += 1;
			}
		}
		// When a sidewalk is about to follow a traffic lane, that lane gets the empty material.
		// When the newest piece is an addon, the traffic lane behind it is switched instead.
		if(spawnedTrafficLanesInRow == 0 && firstLaneObject.getType() == EnvironmentPart.Type.TrafficLane) {
			firstLaneObject.GetComponent<TrafficLane> ().setEmptyMaterial ();
		} else if(firstLaneObject.getType() == EnvironmentPart.Type.SidewalkAddon && secondLaneObject.getType() == EnvironmentPart.Type.TrafficLane
			   ) {
			secondLaneObject.GetComponent<TrafficLane> ().setEmptyMaterial ();
		}
		return prefab.GetComponent<EnvironmentPart> ();
	}
		
	private GameObject getTrafficLane() {
		int rand = Random.Range (0, inactiveLanesPool.Count - 1);
		GameObject temp = inactiveLanesPool [rand].getGameObject ();
		inactiveLanesPool.RemoveAt (rand);
		return temp;
	}

	/// <summary>
	/// With restrictions it draws again until the drawn type is not restricted. The pool must
	/// therefore hold at least one allowed sidewalk, or the loop never ends.
	/// </summary>
	private GameObject getSidewalk(EnvironmentPart.SidewalkType[] restrictedTypes) {
		int rand = Random.Range (0, inactiveSidewalksPool.Count);
		EnvironmentPart temp = null;
		if (restrictedTypes == null || restrictedTypes.Length == 0) {
			temp = inactiveSidewalksPool [rand];
		} else {
			do {
				rand = Random.Range (0, inactiveSidewalksPool.Count);
				temp = inactiveSidewalksPool [rand];
			} while(contains(restrictedTypes, temp.getSidewalkType()));
		}


		inactiveSidewalksPool.RemoveAt (rand);
		return temp.gameObject;
	}
		
	private GameObject getSidewalkAddon() {
		int rand = Random.Range (0, inactiveSidewalkAddonsPool.Count - 1);
		GameObject temp = inactiveSidewalkAddonsPool [rand].getGameObject ();
		// Parking addons show their signs only when they come straight after a traffic lane.
		if (temp.GetComponent<ParkingLane>() != null) {
			if (isFirstLaneTrafficLane ()) {
				temp.GetComponent<ParkingLane> ().enableSigns (true);
			} else {
				temp.GetComponent<ParkingLane> ().enableSigns (false);
			}
		}
		inactiveSidewalkAddonsPool.RemoveAt (rand);
		return temp;
	}

	private bool isFirstLaneTrafficLane() {
		if (firstLaneObject.GetComponent<EnvironmentPart> ().getType () == EnvironmentPart.Type.TrafficLane) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Bounds are inclusive and checked in order. With chances 60 and 30, a roll of 60 gives a
	/// traffic lane, 75 a sidewalk, and 95 falls through to a traffic lane.
	/// </summary>
	private EnvironmentPart.Type getType(float roll) {
		if (isInRange (roll, 0, trafficLaneChance)) {
			return EnvironmentPart.Type.TrafficLane;
		}
		if (isInRange (roll, trafficLaneChance, trafficLaneChance + sidewalkChance)) {
			return EnvironmentPart.Type.Sidewalk;
		}
		return EnvironmentPart.Type.TrafficLane;
	}

	private bool isInRange(float number, float rangeBegin, float rangeEnd) {
		if (number <= rangeEnd && number >= rangeBegin) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Puts every active piece back in its pool, then lays the opening lanes again.
	/// </summary>
	public void resetLanes() {
		despawnAllLanes ();
		spawnStartLanes ();
	}

	private void despawnAllLanes() {
		if (activeLaneObjects == null) {
			return;
		}
		foreach (EnvironmentPart obj in activeLaneObjects) {
			obj.getGameObject ().SetActive (false);
			if (obj.getType () == EnvironmentPart.Type.TrafficLane) {
				inactiveLanesPool.Add (obj);
			} else if (obj.getType () == EnvironmentPart.Type.Sidewalk) {
				inactiveSidewalksPool.Add (obj);
			} else if (obj.getType () == EnvironmentPart.Type.SidewalkAddon) {
				inactiveSidewalkAddonsPool.Add (obj);
			}
		}
		activeLaneObjects.Clear ();
		creditsSpawner.resetedGame ();
	}

	/// <summary>
	/// Lays startLanesAmount traffic lanes, the first at startX and each next one a lane's length
	/// further toward negative x. With startX 17 and length 4 they sit at 17, 13, 9 and so on. This
	/// runs only after Start has created the pools.
	/// </summary>
	private void spawnStartLanes() {
		if (inactiveLanesPool == null) {
			return;
		}
		int rand = Random.Range (0, inactiveLanesPool.Count - 1);
		EnvironmentPart env = inactiveLanesPool [rand];
		env.getTransform ().position = new Vector3 (startX, 0, 0);
		inactiveLanesPool.RemoveAt (rand);
		firstLaneObject = env;
		env.getGameObject ().SetActive (true);
		activeLaneObjects.Enqueue (env);
		lastLaneObject = env;

		for (int i = 1; i < startLanesAmount; i++) {
			rand = Random.Range (0, inactiveLanesPool.Count - 1);
			env = inactiveLanesPool [rand];
			inactiveLanesPool.RemoveAt (rand);
			env.getGameObject ().SetActive (true);
			env.getTransform().position = new Vector3 (startX - (i * env.getLength ()), 0f, 0f);
			firstLaneObject = env;
			activeLaneObjects.Enqueue (env);
			// Every opening lane except the first has car spawning switched off.
			env.GetComponent<TrafficLane> ().disableSpawning ();
		}
	}

	private bool contains(EnvironmentPart.SidewalkType[] sidewalkTypes, EnvironmentPart.SidewalkType sidewalkType) {
		foreach (EnvironmentPart.SidewalkType type in sidewalkTypes) {
			if (type == sidewalkType) {
				return true;
			}
		}
		return false;
	}
}
