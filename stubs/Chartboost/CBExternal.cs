// Stand-in for the Chartboost ad service (ChartboostSDK): no ads are fetched or shown; each call
// prints a line saying what the game asked for.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class CBExternal
	{
		public static void cacheInterstitial(CBLocation location)
		{
			System.Console.WriteLine("[Chartboost] interstitial cached at " + location);
		}

		public static void showInterstitial(CBLocation location)
		{
			System.Console.WriteLine("[Chartboost] interstitial shown at " + location);
		}
	}
}
