// Stand-in for the Chartboost ads plug-in (plain stand-in: no ad network here). An interstitial is
// cached blank; showing it runs the game's handlers and, since nothing can be shown, closes it at once.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string _name;
		CBLocation(string name) { _name = name; }
		public override string ToString() { return _name; }
	}

	public static class Chartboost
	{
		static bool _cached;

		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;

		internal static void Reset()
		{
			_cached = false;
			didDismissInterstitial = null; didCloseInterstitial = null; shouldDisplayInterstitial = null; didDisplayInterstitial = null;
		}

		public static void cacheInterstitial(CBLocation location) { _cached = true; }
		public static bool hasInterstitial(CBLocation location) { return _cached; }
		public static bool isAnyViewVisible() { return false; }

		public static void showInterstitial(CBLocation location)
		{
			if (!_cached || (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))) { return; }
			_cached = false;
			if (didDisplayInterstitial != null) { didDisplayInterstitial(location); }
			if (didCloseInterstitial != null) { didCloseInterstitial(location); }
		}
	}
}
