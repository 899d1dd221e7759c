/*
 * On disable, rewinds the alpha tween and re-enables it, so it plays from the start when the
 * object is shown again.
 */
using UnityEngine;

public class ResetTweenOnDisable : MonoBehaviour 
{
	private void OnDisable() 
	{
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().enabled = true;
	}
}
