/*
 * Counts restarts in PlayerPrefs and shows a Chartboost interstitial every showPerIntervals
 * restarts, caching an ad two calls before it is shown.
 */
using UnityEngine;

public class ShowInterstitial : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private int showPerIntervals = 15;
	// ----------------------------------------

	public void gameRestarted() 
	{
		int rotation = PlayerPrefs.GetInt("ad_rotation");

		// With 15, a stored 13 caches an ad and a stored 15 shows it and resets to 0; the
		// increment then stores 1, so after the first cycle an ad appears every 15 calls.
		if (rotation >= showPerIntervals) 
		{
			rotation = 0;	
			ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
		} else 
		if (rotation == showPerIntervals - 2) 
		{
			ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		}

		rotation++;

		PlayerPrefs.SetInt("ad_rotation", rotation);
	}
}
