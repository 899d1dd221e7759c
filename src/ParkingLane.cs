/*
 * Fills a lane with a random handful of parked cars. Awake instantiates between minCars and
 * maxCars random prefabs once and parents them to the lane. setCars then places them on distinct
 * numbered spaces, and OnEnable places the same pooled cars again each time the lane is enabled.
 * Each space maps to an offset along world z from the lane's position. When useForCars is set,
 * cars face sideways and have their movement switched off; otherwise they may get a random
 * full-turn yaw.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingLane : MonoBehaviour 
{
	// Settings -------------------------------
	[SerializeField]
	private float width = 6.0f;
	[SerializeField]
	private int spaces = 20;
	[SerializeField]
	private int minCars = 1;
	[SerializeField]
	private int maxCars = 5;
	[SerializeField]
	private GameObject[] signsObjs;
	[SerializeField]
	private GameObject[] carPrefabs;
	[SerializeField]
	private bool useForCars = true;
	// ----------------------------------------
	private Transform t;
	private CachedGameObject[] carsPool;
	[SerializeField]
	private bool randomRotation360;

	private List<int> restricted;
	
	private void Awake() 
	{
		restricted = new List<int>();
		t = transform;
		// The int Random.Range excludes its max, hence the +1: with minCars 1 and maxCars 5 the
		// lane gets 1 to 5 cars.
		var cars = Random.Range(minCars, maxCars + 1);
		carsPool = new CachedGameObject[cars];

		for (int i = 0; i < cars; i++) 
		{
			carsPool[i] = ((GameObject)Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)])).GetComponent<CachedGameObject>();

			if (useForCars) 
			{
				// The int range yields 0 or 1, so the yaw is either 90 or 270 degrees.
				carsPool[i].getTransform().localEulerAngles = new Vector3(0, 90 + Random.Range(0, 2) * 180, 0);
				carsPool[i].GetComponent<TrafficCar>().disableCarMovement();			
			}
			else
				if (randomRotation360)
				carsPool[i].getTransform().eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);

			carsPool[i].getTransform().parent = t;
		}

		setCars();
	}

	private void OnEnable()
	{
		if (carsPool != null) 
		{
			setCars();
		}
	}

	private void setCars() 
	{
		// Clearing first lets each placement pass reuse any space.
		restricted.Clear();
		
		for (var i = 0; i < carsPool.Length; i++) 
		{
			int randNumber = getRandomNumber(0, spaces, restricted);	

			carsPool[i].getTransform().position = getSpacePoint(randNumber);
			restricted.Add(randNumber);
		}
	}

	public void enableSigns(bool st) 
	{
		foreach (GameObject o in signsObjs) 
		{
			o.SetActive(st);
		}
	}

	/// <summary>
	/// Draws again until the value is not in restricted, so no two cars share a space.
	/// </summary>
	private int getRandomNumber(int min, int max, List<int> restricted) 
	{
		int r = 0;

		do 
		{
			r = Random.Range(min, max);
		} while (restricted.Contains(r));

		return r;
	}

	private Vector3 getSpacePoint(int spaceNumber) 
	{
		// spaces/2 is integer division, scaled by width/spaces: with 20 spaces and width 6, space
		// 0 gives (10-20)*0.3 = -3.0 and space 19 gives 2.7, so spaces run from -width/2 in steps
		// of 0.3.
		var v = (spaces / 2 - (spaces - spaceNumber)) * (width / spaces);
		var vec = t.position;
		vec.z += v;
		return vec;
	}
}
