/*
 * Shows and clears the crashed look of a car model. enable greys its first material, restarts the
 * explosion and starts engine smoke; disable turns the material white again and hides both
 * effects. Start must have run before enable can find the material.
 */
using UnityEngine;

public class PlayerVisuals : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private ParticleSystem engineSmoke;
	[SerializeField]
	private ParticleSystem explosionParticle;
	// ----------------------------------------
	private Material material;
	// ----------------------------------------

	/*
	 * Events
	 */
	private void Start() 
	{
		// Renderer.materials returns per-renderer instances, so the colour change affects this
		// model only.
		material = renderer.materials[0];		
	}

	public void disable() 
	{
		if (material != null)
			material.SetColor("_Color", Color.white);
		
		if (engineSmoke != null)
			engineSmoke.gameObject.SetActive(false);

		if (explosionParticle != null)
			explosionParticle.gameObject.SetActive(false);
	}

	public void enable() 
	{
		material.SetColor("_Color", Color.grey);
		explode();
		
		if (engineSmoke == null)
			return;

		engineSmoke.gameObject.SetActive(true);
		engineSmoke.enableEmission = true;
		engineSmoke.emissionRate = 50.0f;
		engineSmoke.Stop();
		engineSmoke.Play();
	}

	private void explode() 
	{
		if (explosionParticle == null)
			return;

		// Switching the object off and then on restarts the effect before it replays.
		explosionParticle.gameObject.SetActive(false);
		explosionParticle.gameObject.SetActive(true);
		explosionParticle.Stop();
		explosionParticle.Play();
	}
}
