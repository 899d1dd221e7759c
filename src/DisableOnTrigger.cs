/*
 * When a Player-tagged collider enters, hides the renderer, replays the particle effect, and
 * deactivates the whole object after one second. OnEnable restores the renderer, so a reused
 * object shows again.
 */
using UnityEngine;
using System.Collections;

public class DisableOnTrigger : MonoBehaviour {

	[SerializeField]
	private ParticleSystem animParticle;

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.CompareTag("Player"))
		{
			StartCoroutine("disappear");
		}
	}

	void OnEnable()
	{
		renderer.enabled = true;
		animParticle.gameObject.SetActive(false);
	}

	IEnumerator disappear()
	{
		renderer.enabled = false;
		animParticle.gameObject.SetActive(false);
		// Turning the object off and on restarts the effect.
		animParticle.gameObject.SetActive(true);
		animParticle.Play();
		yield return new WaitForSeconds(1.0f);
		animParticle.gameObject.SetActive(false);

		gameObject.SetActive(false);
	}
}
