/*
 * Contracts for platform ad clients: one initializes the SDK with an app id, one drives an
 * interstitial and one drives a native express ad view. Each ad client is created for an ad unit
 * id, then loaded with a request, and it reports load, failure, open, close and leave-application
 * events.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient
	{
    		void Initialize(string appId);
	}

	public interface IInterstitialClient
	{
		event System.EventHandler<System.EventArgs> OnAdLoaded;

		event System.EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		event System.EventHandler<System.EventArgs> OnAdOpening;

		event System.EventHandler<System.EventArgs> OnAdClosed;

		event System.EventHandler<System.EventArgs> OnAdLeavingApplication;
		
		void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        /// <summary>
        /// Reports whether a load has finished, so ShowInterstitial can wait on it.
        /// </summary>
        bool IsLoaded();
		
        void ShowInterstitial();

        void DestroyInterstitial();
	}

	public interface INativeExpressAdClient
	{
		event System.EventHandler<System.EventArgs> OnAdLoaded;

		event System.EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		
		event System.EventHandler<System.EventArgs> OnAdOpening;
		
		event System.EventHandler<System.EventArgs> OnAdClosed;

		event System.EventHandler<System.EventArgs> OnAdLeavingApplication;

		void CreateNativeExpressAdView(string adUnitId,
			AdSize adSize, AdPosition position);

		/// <summary>
		/// Places the view at explicit x and y coordinates instead of a preset AdPosition.
		/// </summary>
		void CreateNativeExpressAdView(string adUnitId,
			AdSize adSize, int x, int y);

		void LoadAd(AdRequest request);

		void ShowNativeExpressAdView();

		void HideNativeExpressAdView();

		void DestroyNativeExpressAdView();
	}
}
