/*
 * Plays the assigned clip through the given audio source on click.
 */
using UnityEngine;

public class PlaySoundOnClick : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private AudioSource source;
	[SerializeField]
	private AudioClip clip;
	// ------------------------------------------------

	private void OnClick() 
	{
		// Setting the clip on every click lets a shared source play other clips in between.
		source.clip = clip;
		source.Play();
	}
}
