/*
 * Shows the saved record in a UILabel each time the label becomes active.
 */
using UnityEngine;

public class RecordValueLabel : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private PointsCounter pointsCounter;
	// ------------------------------------------------
	private UILabel label;
	// ------------------------------------------------

	/*
	 * Events
	 */
	private void OnEnable() 
	{
		if (label == null)
			label = GetComponent<UILabel>();

		StartCoroutine("update");
	}

	private System.Collections.IEnumerator update() 
	{
		// Reading after the frame ends picks up a record written earlier in the same frame, for
		// example by stopPointsCounter.
		yield return new WaitForEndOfFrame();
		label.text = pointsCounter.getCurrentRecord().ToString();
	}
}
