// Replacement for the NGUI UI library: a label's text and the alpha tween that UIPlayTween plays.
// Nothing is drawn; the text and alpha are kept for whoever reads them.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>
/// Runs alpha from start to end over duration while enabled, then disables itself.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 0f;
	public float duration = 1f;
	public float value = 1f;
	private float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		value = from;
	}

	private void Update()
	{
		factor = System.Math.Min(1f, factor + Time.deltaTime / duration);
		value = from + (to - from) * factor;
		if (factor >= 1f)
			enabled = false;
	}
}

/// <summary>
/// Plays the tween on its own object from the start; the game only plays forward.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward)
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.enabled = true;
	}
}
