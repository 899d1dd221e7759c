/*
 * Drives a pooled traffic car along z toward a target point set by its lane, moving it through its
 * Rigidbody. Each frame a forward raycast looks for the player or another car ahead, to honk, slow
 * down or stop. The car deactivates itself once it reaches the target.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {
	[SerializeField] private float speedRangeBegin = 1f;
	[SerializeField] private float speedRangeEnd = 2f;
	[SerializeField] private float speed = 1f;
	[SerializeField] private Vector3 targetPoint;
	[SerializeField] private PlayerVisuals playerVisuals;
	[SerializeField] private bool activated = true;

	[SerializeField] private LayerMask layerMask;

	[SerializeField] private bool randomFasterDriver = true;

	private Vector3 offset;
	private Vector3 pos;
	private float checkDistance = 5f;
	[SerializeField] private float checkingDistance = 5f;
	[SerializeField] private bool overrideCheckingDistance;

	private Transform carTransform;

	private Rigidbody r;
	private int numberForLimiter;

	private AudioSource src;

	private float lastTimePlayed;

	private bool slowdown = false;

	public void disableCarMovement() {
		activated = false;
	}

	private void Start () {
		offset = new Vector3(0f, 0.4f, 0f);
		if(r == null) {
			r = GetComponent<Rigidbody> ();
		}
		lastTimePlayed = Time.time;
		src = GetComponent<AudioSource> ();
		if(overrideCheckingDistance) {
			checkDistance = checkingDistance;
		}
	}

	private void OnEnable() {
		if(r == null) {
			r = GetComponent<Rigidbody> ();
		}
		carTransform = transform;
		// Speed is re-rolled on every activation. Random.Range(0, 22) == 1 gives a 1 in 22 chance
		// of 3 extra.
		speed = Random.Range (speedRangeBegin, speedRangeEnd);
		if (playerVisuals != null) {
			playerVisuals.disable ();
		}

		if (randomFasterDriver && Random.Range (0, 22) == 1) {
			speed += 3f;
		}
		pos = carTransform.position;
	}

	private void OnDisable() {
		slowdown = false;
	}

	public void setTargetPoint(Vector3 point) {
		targetPoint = point;
	}
	
	private void Update () {
		if (!activated) {
			return;
		}
		if(carTransform == null) {
			return;
		}
	
		RaycastHit hit;
		// The ray starts 0.4 above the car's origin and reaches checkDistance.
		if(Physics.Raycast(carTransform.position + offset, carTransform.TransformDirection(Vector3.forward), out hit, checkDistance, layerMask)) {
			if(!slowdown && hit.transform.gameObject.CompareTag("Player")) {
				// A nearly stationary player makes the car brake to a stop. A moving player only
				// gets a possible honk.
				if(hit.rigidbody.velocity.magnitude < 0.05f) {
					slowdown = true;
				} else {
					playHonk ();
				}
			} else if(!slowdown && hit.transform.gameObject.CompareTag("TrafficCar")) {
				TrafficCar temp = hit.transform.gameObject.GetComponent<TrafficCar> ();
				if (temp != null) {
					// A stopped car ahead triggers a full stop. A slower one makes this car lose
					// 13 speed units per second while it stays in range.
					if (temp.speed < 0.05f) {
						this.slowdown = true;
					} else if (temp.speed < speed) {
						speed -= 13f * Time.deltaTime;
					}
				}
			}
		}

		// Only z changes, so the car keeps the x and y it had when enabled.
		if(targetPoint.z < pos.z) {
			pos.z -= (speed * Time.deltaTime);
		} else if(targetPoint.z > pos.z) {
			pos.z += (speed * Time.deltaTime);
		}

		r.MovePosition (pos);
		// Arrival within 1.7 is checked only every 90th frame. Deactivating frees the car for its
		// lane to reuse.
		if (Time.frameCount % 90 == 0 && Vector3.Distance (pos, targetPoint) < 1.7f) {
			gameObject.SetActive (false);
		}

		if (slowdown) {
			speed -= 10f * Time.deltaTime;
			if (speed < 0) {
				speed = 0f;
				slowdown = false;
			}
		}
	}

	private void playHonk() {
		// At most one honk attempt per second, each with a 1 in 10 chance.
		if(Time.time - lastTimePlayed > 1f) {
			lastTimePlayed = Time.time;
			if (src != null && Random.Range (0, 10) == 0 && !src.isPlaying && !Settings.isSoundDisabled()) {
				src.Play ();
			}
		}
	}

	public void crashed() {
		if (speed > 0f) {
			this.slowdown = true;
			if (playerVisuals != null) {
				playerVisuals.enable ();
			}
		}
	}
}
