using UnityEngine;

/// <summary>
/// Pooled object that hands out its GameObject and Transform, cached on first use.
/// </summary>
public class CachedGameObject : MonoBehaviour
{
	private GameObject o;
	private Transform t;

	public GameObject getGameObject()
	{
		if (o == null)
		{
			o = gameObject;
		}
		return o;
	}

	public Transform getTransform()
	{
		if (t == null)
		{
			t = transform;
		}
		return t;
	}
}
