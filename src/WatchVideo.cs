using UnityEngine;

//control what objs to enable/disable based on ad availability
public class WatchVideo : MonoBehaviour {
	[SerializeField] GameObject[] objs;
	[SerializeField] CreditsManager manager;

	void Start()
	{
		UnityAdsHelper.setCreditsManager (manager);
	}

	void OnEnable ()
	{
		// Ad readiness is checked only on enable, so these objects keep their state until the next
		// enable.
		if (UnityAdsHelper.isReady ()) {
			setObjsState (true);
		} else {
			setObjsState (false);
		}
	}

	void setObjsState(bool s) {
		foreach (GameObject obj in objs) {
			obj.SetActive (s);
		}
	}
}
