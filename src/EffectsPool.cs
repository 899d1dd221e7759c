/*
 * Builds fixed pools of engine smoke and explosion particle systems in Start and hands out the
 * first free one on request. Callers get null when none is free and must activate and position
 * what they receive. If either prefab is unassigned, Start builds no pools.
 */
using UnityEngine;

public class EffectsPool : MonoBehaviour {

	[SerializeField]
	private GameObject engineSmoke;
	[SerializeField]
	private GameObject explosion;

	private ParticleSystem[] engineSmokePool;
	private ParticleSystem[] explosionPool;

	[SerializeField]
	private int engineSmokePoolSize = 4;
	[SerializeField]
	private int explosionPoolSize = 4;

	private void Start()
	{
		if(explosion == null || engineSmoke == null)
		{
			return;
		}

		engineSmokePool = new ParticleSystem[engineSmokePoolSize];
		for(int i = 0; i < engineSmokePoolSize; i++)
		{
			engineSmokePool[i] = ((GameObject)Instantiate(engineSmoke)).GetComponent<ParticleSystem>();
			engineSmokePool[i].gameObject.SetActive(false);
		}

		explosionPool = new ParticleSystem[explosionPoolSize];
		for(int i = 0; i < explosionPoolSize; i++)
		{
			explosionPool[i] = ((GameObject)Instantiate(explosion)).GetComponent<ParticleSystem>();
			explosionPool[i].gameObject.SetActive(false);
		}
	}

	public ParticleSystem getEngineSmoke()
	{
		ParticleSystem r = null;

		foreach(ParticleSystem p in engineSmokePool)
		{
			// A smoke system counts as free when it is inactive or has stopped playing.
			if(!p.gameObject.activeSelf || !p.isPlaying)
			{
				r = p;
				break;
			}
		}

		return r;
	}

	public ParticleSystem getExplosion()
	{
		ParticleSystem r = null;

		foreach(ParticleSystem p in explosionPool)
		{
			// Explosions are judged only by whether they are playing.
			if(!p.isPlaying)
			{
				r = p;
				break;
			}
		}
		
		return r;
	}

}
