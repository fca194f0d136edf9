// Stand-in for the ad SDK (ChartboostSDK): prints each request and shows nothing.
using System;

namespace ChartboostSDK {

	public enum CBLocation { HomeScreen }

	public static class Chartboost {
		public static void showInterstitial (CBLocation location) {
			Console.WriteLine("ad interstitial " + location);
		}

		public static void showMoreApps (CBLocation location) {
			Console.WriteLine("ad more-apps " + location);
		}
	}
}
