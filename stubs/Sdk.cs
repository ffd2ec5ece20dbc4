// Stand-in for the ad, purchase and sign-in SDKs (ConsoliAds, Google Mobile Ads, in-app purchases, Google Play games), which are not rebuilt: nothing is shown or bought; each call writes a console line.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Ad mediation stand-in. Shows nothing; writes the placement asked on the console and records it
/// in Placements. A rewarded video is taken as watched to the end.
/// </summary>
public class ConsoliAds
{
	static ConsoliAds sInstance;

	public static ConsoliAds Instance
	{
		get
		{
			if (sInstance == null) sInstance = new ConsoliAds();
			return sInstance;
		}
	}

	/// <summary>Every placement asked for, interstitial or rewarded, in order.</summary>
	public static List<int> Placements = new List<int>();

	public static event Action onRewardedVideoAdCompletedEvent;

	public void ShowInterstitial (int placement)
	{
		Debug.Log("ConsoliAds: interstitial placement " + placement);
		Placements.Add(placement);
	}

	public void ShowRewardedVideo (int placement)
	{
		Debug.Log("ConsoliAds: rewarded video placement " + placement);
		Placements.Add(placement);
		if (onRewardedVideoAdCompletedEvent != null)
			onRewardedVideoAdCompletedEvent();
	}
}

/// <summary>Helper calls; those that ask for an ad hand on to ConsoliAds.</summary>
public static class ConsoliPELDERIXUtills
{
	public static void showBanner () { Debug.Log("ConsoliPELDERIXUtills: show banner"); }

	public static void hideBanner () { Debug.Log("ConsoliPELDERIXUtills: hide banner"); }

	public static void showExitAd () { ConsoliAds.Instance.ShowInterstitial(0); }

	public static void logScreen (string screen) { Debug.Log("ConsoliPELDERIXUtills: screen " + screen); }

	public static void showRewardedVideo () { ConsoliAds.Instance.ShowRewardedVideo(0); }

	public static void showAd (int placement) { ConsoliAds.Instance.ShowInterstitial(placement); }

	public static void sendFeedbackEmail () { Debug.Log("ConsoliPELDERIXUtills: feedback email not sent"); }

	public static void openRateApp () { Debug.Log("ConsoliPELDERIXUtills: rate app not opened"); }
}

/// <summary>Google Play games stand-in: never signed in.</summary>
public static class GooglePlayCenterWrapper
{
	public static void showAcievements () { Debug.Log("GooglePlayCenterWrapper: not signed in, no achievements shown"); }

	public static void showLeaderboard (string id) { Debug.Log("GooglePlayCenterWrapper: not signed in, leaderboard " + id + " not shown"); }
}

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Purchase stand-in: answers unpaid. PurchaseItem always calls the listener's
	/// PurchaseFailed(sku). The listener is the game's IGSSInAppPurchases, which this assembly
	/// cannot see, so the call is made by reflection.
	/// </summary>
	public static class PELDERIXInAppPurchases
	{
		public static void PurchaseItem (string sku, object listener)
		{
			Debug.Log("PELDERIXInAppPurchases: " + sku + " not bought");
			if (listener == null) return;

			// Through the interface first, so an explicit implementation is reached too.
			Type[] args = new Type[] { typeof(string) };
			MethodInfo failed = null;
			foreach (Type face in listener.GetType().GetInterfaces())
			{
				failed = face.GetMethod("PurchaseFailed", args);
				if (failed != null) break;
			}
			if (failed == null) failed = listener.GetType().GetMethod("PurchaseFailed", args);
			if (failed != null) failed.Invoke(listener, new object[] { sku });
		}
	}
}

namespace GoogleMobileAds.Api
{
	// Only what the client interfaces in src/GoogleMobileAds/Common name.
	public class AdRequest { }

	public class AdSize { }

	public enum AdPosition { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
