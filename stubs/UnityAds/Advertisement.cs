// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready; showing
// one prints a line and reports it finished to the caller's callback. No video is played.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady(string zoneId = null)
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[Unity Ads] video ad shown" + (zoneId == null ? "" : " in zone " + zoneId));
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
