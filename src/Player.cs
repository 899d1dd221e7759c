/*
 * Drives the player's car. Start caches the rigidbody and transform, records the start pose and
 * spawns the model saved under pickedCarNumber. While activated (set by unfreezeCar, cleared by
 * freezeCar), FixedUpdate pushes the car forward and yaws it by turnValue, which turn sets.
 * Hitting a TrafficCar ends the game through the GameManager if a game is being played and shows
 * the crash visuals. Credit triggers add one credit, and resetCar returns the car to its start
 * pose.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private CreditsManager creditsManager;
	[SerializeField]
	private float force = 100f;
	[SerializeField]
	private float rotateSpeed = 4.5f;
	[SerializeField]
	private float maxSpeed = 10f;
	[SerializeField]
	private GameObject[] carModelPrefabs;
	[SerializeField]
	private GameManager gameManager;
	[SerializeField]
	private PlayerVisuals visuals;
	[SerializeField]
	private TireSmoke smokeParticle;
	[SerializeField]
	private bool smokeEnabled = true;
	[SerializeField]
	private Transform forceTransform;
	// ----------------------------------------
	private int turnValue;
	private bool activated;
	private Rigidbody carRigidbody;
	private Transform carTransform;
	private Vector3 startPos;
	private Vector3 startEulerAngles;
	// ----------------------------------------

	public void setCreditsManager(CreditsManager mn) 
	{
		creditsManager = mn;	
	}

	public Transform getTransform() {
		return carTransform;	
	}

	private void Start() 
	{
		carRigidbody = rigidbody;
		carTransform = transform;
		startPos = transform.position;
		startEulerAngles = transform.eulerAngles;

		// An absent key reads as 0, which selects the first prefab.
		var carNumber = PlayerPrefs.GetInt("pickedCarNumber");
		spawnCarModel(carNumber);
	}

	public void spawnCarModel(int carNumber) 
	{
		if (visuals != null) 
		{
			// Destroying the old model keeps only one model child under the car.
			Destroy(visuals.gameObject);
		}

		var newCar = Instantiate(carModelPrefabs[carNumber]) as GameObject;
		visuals = newCar.GetComponent<PlayerVisuals>();
		newCar.transform.parent = transform;
		newCar.transform.localPosition = new Vector3(0, 0, 0);
		newCar.transform.localEulerAngles = new Vector3(0, 0, 0);
	}

	public void freezeCar() 
	{
		activated = false;

		smokeParticle.gameObject.SetActive(false);
	}

	public void unfreezeCar() 
	{
		activated = true;

		if (smokeEnabled)
			smokeParticle.gameObject.SetActive(true);
	}

	public void turn(int val, int from) 
	{
		// A release (val 0) clears the turn only if it comes from the same source that set it:
		// after turn(-1,-1) and then turn(1,1), a call to turn(0,-1) leaves turnValue at 1.
		if (val == 0 && turnValue == from) 
		{
			turnValue = val;
		} else if (val != 0) 
		{
			turnValue = val;
		}

		if (turnValue != 0) 
		{
			smokeParticle.activate(true);
		} else 
		{
			smokeParticle.activate(false);
		}
	}

	/*
	 * Events
	 */
	private void Update()
	{
	}

	/*
	 * Events
	 */
	private void FixedUpdate() 
	{
		if (activated && carRigidbody != null && carTransform != null)
		{
			var dir = carTransform.forward;
			dir = dir.normalized;

			// Move player
			if (carRigidbody.velocity.magnitude < maxSpeed) 
			{
				// Force is added only while speed is below maxSpeed, so the cap stops acceleration
				// rather than clamping speed; applying it at forceTransform can also add torque.
				carRigidbody.AddForceAtPosition(dir * force, forceTransform.position);
			}
			
			if (!activated || carRigidbody == null || carTransform == null) 
			{
				return;	
			}

			if (turnValue != 0) 
			{
				// Degrees per physics step are 50 * deltaTime * rotateSpeed * turnValue, so 50 *
				// 0.02 * 4.5 = 4.5 degrees at a 0.02 s step.
				carTransform.Rotate(new Vector3(0, 50 * Time.deltaTime * rotateSpeed * turnValue, 0));
			}
		}
	}

	public void resetCar() 
	{
		transform.position = startPos;
		transform.eulerAngles = startEulerAngles;
		// Zeroing both velocities stops the car from carrying momentum into the next run.
		rigidbody.velocity = new Vector3(0, 0, 0);
		rigidbody.angularVelocity = new Vector3(0, 0, 0);
		visuals.disable();
	}

	/*
	 * Events
	 */
	private void OnCollisionEnter(Collision col) 
	{
		GameObject obj = col.gameObject;
	
		// collision with other car
		if (obj.CompareTag("TrafficCar")) 
		{
			endGame();

			if (obj.layer == 9) 
			{
				// crash color
				obj.GetComponent<TrafficCar>().crashed();
			}
		}
	}

	/*
	 * Events
	 */
	private void OnTriggerEnter(Collider c) 
	{
		// credit pickup
		if (c.gameObject.CompareTag("Credit"))
			creditsManager.addCredits(1);
	}
	
	private void endGame() 
	{
		// The state check stops later collisions from calling end again or replaying the crash
		// visuals.
		if (gameManager.getState() == GameManager.State.Playing) 
		{
			gameManager.end();
			visuals.enable();
		}
	}
}
