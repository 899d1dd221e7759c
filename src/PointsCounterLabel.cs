/*
 * Mirrors the point counter into a UILabel and rewrites the text only when the score changes.
 */
using UnityEngine;

public class PointsCounterLabel : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private PointsCounter pointsCounter;
	// ----------------------------------------
	private UILabel label;
	// ----------------------------------------
	private int labelScore;
	private int counterScore;
	// ----------------------------------------

	/*
	 * Events
	 */
	private void Start() 
	{
		label = GetComponent<UILabel>();
		// -1 never matches a score, since scores are at least 0, so the first LateUpdate always
		// writes the text.
		labelScore = -1;
	}
	
	/*
	 * Events
	 */
	private void LateUpdate() 
	{
		counterScore = pointsCounter.getPoints();
		
		if (labelScore != counterScore) 
		{
			labelScore = counterScore;
			label.text = labelScore.ToString();
		}
	}
}
