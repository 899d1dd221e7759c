using UnityEngine;

/// <summary>
/// Plays this object's AudioSource when it is hit, filtered by the tag of the other object.
/// </summary>
public class PlaySoundOnCollision : MonoBehaviour 
{
	// Settings
	private AudioSource source;
	[SerializeField]
	private bool anyCollision;
	[SerializeField]
	private bool onTrigger;
	[SerializeField]
	private bool onlyPlayer;
	// ------------------------------------------------

	/*
	 * Events
	 */
	private void Start() 
	{
		source = GetComponent<AudioSource>();	
	}

	/*
	 * Events
	 */
	private void OnCollisionEnter(Collision c) 
	{
		// Checks the static setting on every hit, so toggling sound takes effect at once.
		if (Settings.isSoundDisabled()) 
		{
			return;	
		}

		if (!onlyPlayer) 
		{
			// With onlyPlayer false, a Player hit still plays through the else branch; with
			// onlyPlayer true, only a Player hit plays.
			if (anyCollision || c.gameObject.CompareTag("TrafficCar"))
				source.Play();
			else if (c.gameObject.CompareTag("Player"))
				source.Play();
		}
		else if (c.gameObject.CompareTag("Player"))
			source.Play();
	}

	/*
	 * Events
	 */
	private void OnTriggerEnter(Collider c) 
	{
		if (Settings.isSoundDisabled()) 
		{
			return;	
		}
		
		// Trigger sounds play only when onTrigger is set.
		if (onTrigger) 
		{
			if (!onlyPlayer) 
			{
				if (anyCollision || c.gameObject.CompareTag("TrafficCar"))
					source.Play();
			} 
			else if (c.gameObject.CompareTag("Player"))
				source.Play();
		}
	}
}
