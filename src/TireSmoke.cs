/*
 * Switches a particle system's emission between its starting rate and zero, acting only when the
 * requested state differs from the last one.
 */
using UnityEngine;

public class TireSmoke : MonoBehaviour {
	private ParticleSystem particleSystem;
	private float maxEmissionRate;
	private bool lastState;

	private void Start () {
		particleSystem = GetComponent<ParticleSystem> ();
		maxEmissionRate = particleSystem.emissionRate;
	}

	public void activate(bool st) {
		if (st != lastState) {
			lastState = st;
			if (st == true) {
				particleSystem.emissionRate = maxEmissionRate;
			} else {
				particleSystem.emissionRate = 0f;
			}
		}
	}
	
	private void Update () {
		
	}
}
