/*
 * Describes one spawned level piece: its category, sidewalk variant and length, with its
 * gameObject and transform cached on first use.
 */
using UnityEngine;

public class EnvironmentPart : MonoBehaviour {

	public enum Type
	{
		TrafficLane  = 0,
		Sidewalk     = 1,
		SidewalkAddon = 2
	}

	public enum SidewalkType
	{
		Sidewalk     = 0,
		River        = 1,
		Grass        = 2,
		None = 3,
		Bridge = 4,
		Tram = 5,
		CitySpace = 6
	}

	[SerializeField]
	private EnvironmentPart.Type type;
	[SerializeField]
	private EnvironmentPart.SidewalkType sidewalkType;
	
	[SerializeField]
	private float length = 7;

	private GameObject o;
	private Transform t;
	     
	void Start()
	{
		o = gameObject;
		t = transform;
	}

	public GameObject getGameObject()
	{
		// Filling the cache on demand keeps these getters working when called before Start.
		if(o == null)
		{
			o = gameObject;
		}
		return o;
	}

	public Transform getTransform()
	{
		if(t == null)
		{
			t = transform;
		}
		return t;
	}

	public float getLength()
	{
		return length;
	}

	public EnvironmentPart.Type getType()
	{
		return type;
	}

	public EnvironmentPart.SidewalkType getSidewalkType()
	{
		return sidewalkType;
	}
	
}
