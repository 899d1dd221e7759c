/*
 * Scores a run by how far the player has moved toward negative x. While counting, LateUpdate keeps
 * the lowest x seen and converts it to points. stopPointsCounter compares the score with the
 * record in PlayerPrefs, and saves it and shows the new-record effects when it is beaten. Because
 * maxX only moves down, resetPoints has to run before a new run starts.
 */
using UnityEngine;

public class PointsCounter : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private float laneWidth = 7.0f;
	[SerializeField]
	private Transform player;
	[SerializeField]
	private GameObject newRecordObj;
	[SerializeField]
	private ParticleSystem unlockedParticle;
	// ----------------------------------------
	private int points;
	private float maxX;
	private bool counting;
	// ----------------------------------------

	public int getPoints() 
	{
		return points;
	}

	public void resetPoints() 
	{
		points = 0;
		maxX = 0;
	}

	public void stopPointsCounter() 
	{
		counting = false;
		updateRecord();
	}
	
	public void startPointsCounter() 
	{
		counting = true;
	}

	public int getCurrentRecord() 
	{
		return PlayerPrefs.GetInt("record");
	}

	public void updateCurrentRecord(int amount) 
	{
		PlayerPrefs.SetInt("record", amount);
	}

	private void updateRecord() 
	{
		int currentRecord = getCurrentRecord();

		if (points > currentRecord) 
		{
			updateCurrentRecord(points);
			if (newRecordObj != null)
				newRecordObj.SetActive(true);
			// Switching the particle object off and then on restarts it.
			unlockedParticle.gameObject.SetActive(false);
			unlockedParticle.gameObject.SetActive(true);
		} else 
		{
			if (newRecordObj != null)
				newRecordObj.SetActive(false);
		}
	}

	/*
	 * Events
	 */
	private void LateUpdate() 
	{
		if (counting) 
		{
			if (player.position.x < maxX) 
			{
				maxX = player.position.x;
			}
			
			// With laneWidth 7 the divisor is 3.5, so a lowest x of -35 gives 10 points; since
			// maxX starts at 0, points never go below 0 and never fall during a run.
			points = (int) (-maxX / (laneWidth - 3.5f));
		}
	}
}
