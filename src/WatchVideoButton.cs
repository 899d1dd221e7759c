/*
 * On click, shows an ad only when UnityAdsHelper reports one ready.
 */
using UnityEngine;

public class WatchVideoButton : MonoBehaviour {
	
	void OnClick()
	{
		if (UnityAdsHelper.isReady ()) {
            UnityAdsHelper.ShowAd(null, true);
		}
	}
}
