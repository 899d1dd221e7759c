using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded video ads through Unity Ads; a finished ad pays its reward to the credits.
/// </summary>
public static class UnityAdsHelper
{
	private const int rewardCredits = 10;

	private static CreditsManager creditsManager;

	public static void setCreditsManager(CreditsManager manager)
	{
		creditsManager = manager;
	}

	public static bool isReady()
	{
		return Advertisement.isReady();
	}

	/// <summary>
	/// A null zone shows the default one. Without handleResult the outcome is ignored.
	/// </summary>
	public static void ShowAd(string zone, bool handleResult)
	{
		ShowOptions options = new ShowOptions();
		if (handleResult)
		{
			options.resultCallback = handleShowResult;
		}
		Advertisement.Show(zone, options);
	}

	/// <summary>
	/// Only a finished ad is rewarded; a skipped or failed one gives nothing.
	/// </summary>
	private static void handleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			creditsManager.addCreditsForVideoAd(rewardCredits);
		}
	}
}
