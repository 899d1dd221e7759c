/*
 * Fills a city block with between minCars and maxCars parked cars. Awake spawns them once from
 * random prefabs and parents them here. Each placement puts every car on a distinct random parking
 * space. Prefabs with a TrafficCar get a random 0 or 180 degree yaw and have their movement
 * disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CitySpaceParking : MonoBehaviour
{
	[SerializeField]
	private GameObject[] parkingSpaces;
	[SerializeField]
	private GameObject[] carPrefabs;

	private CachedGameObject[] carsPool;
	[SerializeField]
	private int minCars = 1;
	[SerializeField]
	private int maxCars = 5;
	
	
	
	private void Awake()
	{

		// The integer Range excludes its maximum, so the +1 makes maxCars reachable.
		int c = UnityEngine.Random.Range(minCars, maxCars+1);
		carsPool = new CachedGameObject[c];
		for(int i = 0; i < c; i++)
		{
			carsPool[i] = ((GameObject)Instantiate(carPrefabs[UnityEngine.Random.Range(0, carPrefabs.Length)])).GetComponent<CachedGameObject>();
			
			TrafficCar trafficCar = carsPool[i].GetComponent<TrafficCar>();
			if(trafficCar != null)
			{
				carsPool[i].getTransform().localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 2)*180, 0);
				trafficCar.disableCarMovement();
			}
			
			carsPool[i].getTransform().parent = transform;
		}
		
		setCars();
	}
	
	void OnEnable()
	{
		if(carsPool != null)
		{
			// Re-enabling the block moves the existing cars to fresh spaces instead of spawning
			// new ones.
			setCars();
		}
	}
	
	private void setCars()
	{
		List<int> parkingSpacesInts = new List<int>();
		for(int i = 0; i < carsPool.Length; i++)
		{			
			int r = getRandomNumber(0, parkingSpaces.Length, parkingSpacesInts);			
			carsPool[i].getTransform().position = getSpacePoint(r);
			parkingSpacesInts.Add(r);
		}
	}
	
	private int getRandomNumber(int min, int max, List<int> restricted)
	{			
		int r = 0;
		// Redraws until it hits an index not yet used; this ends only while a free space remains,
		// so the car count must not exceed parkingSpaces.Length.
		do
		{
			r = UnityEngine.Random.Range(min, max);
		}
		while(restricted.Contains(r));
		
		return r;
	}
	
	
	private Vector3 getSpacePoint(int spaceNumber)
	{
		return parkingSpaces[spaceNumber].transform.position;
	}
	
	
}
