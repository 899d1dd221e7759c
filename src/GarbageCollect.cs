/*
 * Forces a full garbage collection every 30th frame, about twice a second at 60 fps.
 */
using UnityEngine;

public class GarbageCollect : MonoBehaviour {

	void Start() {
	}
	
	void Update () 
	{
		if(Time.frameCount % 30 == 0)
		{
			System.GC.Collect();
		}
	}
}
