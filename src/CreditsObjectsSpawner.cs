/*
 * Pools credit pickups. Start creates poolSize inactive copies under this object and begins a
 * despawn check every 0.3 seconds. spawnedLane may activate one free pickup near each new lane,
 * and resetedGame hides them all. setPlayer must be called before any pickup is active, because
 * the check reads the player's position.
 */
using UnityEngine;
using System.Collections;

public class CreditsObjectsSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject creditPrefab;
	private CachedGameObject[] creditsPool;
	[SerializeField]
	private int poolSize = 40;

	private Player player;
	[SerializeField]
	private float creditDespawnDistance = 10;
	
	private int spawnedLanes;
	private int spawnedCredits;
	[SerializeField]
	private int creditsPer100Lanes = 20;

	public void setPlayer(Player p)
	{
		player = p;
	}

	void Start()
	{
		creditsPool = new CachedGameObject[poolSize];
		for(int i = 0; i < poolSize; i++)
		{
			CachedGameObject c = ((GameObject)Instantiate(creditPrefab)).GetComponent<CachedGameObject>();
			c.getTransform().parent = transform;
			c.getGameObject().SetActive(false);
			creditsPool[i] = c;
		}

		StartCoroutine("checkDespawn");
	}

	public void spawnedLane(EnvironmentPart part)
	{
		int r = Random.Range(0, 6); //for each spawn, only have a 5/6 chance of spawning the credits
		if(r == 0)
		{
			return;
		}

		EnvironmentPart.SidewalkType type = part.getSidewalkType();
		if(type == EnvironmentPart.SidewalkType.Bridge || type == EnvironmentPart.SidewalkType.River)
		{
			return;
		}

		// The count is reset to 1, so the loop places exactly one pickup.
		r = 1;
		
		for(int i = 0; i < r; i++)
		{
			CachedGameObject c = getCreditFromPool();
			if(c == null)
			{
				// When every pooled pickup is active, the lane simply gets none.
				return;
			}

			c.getGameObject().SetActive(true);
			c.getTransform().position = getNonCollidingPosition(part.getTransform().position)
				+ new Vector3(0, 0.12f, 0);
		}
	}

	public void resetedGame()
	{
		foreach(CachedGameObject c in creditsPool)
		{
			c.getGameObject().SetActive(false);
		}
	}

	private Vector3 getNonCollidingPosition(Vector3 defaultPos)
	{
		Vector3 newPos = new Vector3(defaultPos.x, defaultPos.y, defaultPos.z);
		
		do
		{
			// Offsets build up across retries, drifting z from the lane until a 0.5-radius sphere
			// one unit above the spot touches no collider.
			newPos.z = newPos.z + Random.Range(-30f, 30f);
		}
		while(Physics.OverlapSphere(newPos + new Vector3(0, 1, 0), 0.5f).Length > 0);
		
		return newPos;
	}

	private CachedGameObject getCreditFromPool()
	{
		CachedGameObject c = null;
		for(int i = 0; i < creditsPool.Length; i++)
		{
			// Takes the first inactive entry in array order.
			if(creditsPool[i] != null && !creditsPool[i].getGameObject().activeSelf)
			{
				c = creditsPool[i];
				break;
			}
		}
		return c;
	}

	private IEnumerator checkDespawn()
	{
		while(true)
		{
			checkForCreditsDespawn();
			yield return new WaitForSeconds(0.3f);
		}
	}

	private void checkForCreditsDespawn()
	{
		foreach(CachedGameObject c in creditsPool)
		{
			if(c.getGameObject().activeSelf)
			{
				// Only pickups lying further along positive x than the player are hidden; with a
				// distance of 10 and the player at x 0, a pickup at x 10.5 goes.
				if((c.getTransform().position.x - player.getTransform().position.x) > creditDespawnDistance)
				{
					c.getGameObject().SetActive(false);
				}
			}
		}
	}

}
