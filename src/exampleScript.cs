/*
 * Demo handlers that forward button presses to ad, in-app purchase and game-service wrappers and
 * log their callbacks. Start subscribes to the static rewarded-video completion event, and
 * OnDestroy removes the same handler so the event stops calling a destroyed object. The class
 * implements the purchase-callback interface and passes itself to PurchaseItem, so the outcome
 * comes back through PurchaseSuccessful or PurchaseFailed with the SKU.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class exampleScript :MonoBehaviour , IGSSInAppPurchases {

	bool purchaseSuccess=false;

	void Start () {

		ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoAdCompleted;

	}

	void OnDestroy () {
		ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoAdCompleted;
	}

	public void purchaseIAppItem(){
		PELDERIXInAppPurchases.PurchaseItem ("com.pelderix.head.shooter.american.city.sniper.coin_pack1",this);
	}
	public void showBanner(){
		Debug.Log ("Showing Banner.");
		ConsoliPELDERIXUtills.showBanner ();
	}
	public void hideBanner(){
		Debug.Log ("Hiding Banner.");
		ConsoliPELDERIXUtills.hideBanner ();
	}


	public void showExitAd(){
		ConsoliPELDERIXUtills.showExitAd ();
        	// Records the screen name right after asking for the exit ad.
        	ConsoliPELDERIXUtills.logScreen ("showExitAd");
	}
	public void showRewardedVideo(){
		ConsoliPELDERIXUtills.showRewardedVideo ();
	}
	public void showPauseAd(){
        	// showPauseAd, showGamePlayAd and showMainMenu differ only in the integer passed to
        	// showAd.
        	ConsoliPELDERIXUtills.showAd (3);
	}
	public void showGamePlayAd(){
        	ConsoliPELDERIXUtills.showAd (2);
	}
	public void showMainMenu(){
		ConsoliPELDERIXUtills.showAd (1);
		
	}
	public void logEvent(){
        	ConsoliPELDERIXUtills.logScreen ("testScene");
	}
	public void sendFeedbackEmail(){
		ConsoliPELDERIXUtills.sendFeedbackEmail ();
	}
	public void rateApp(){
        	ConsoliPELDERIXUtills.openRateApp ();
	}
	public void showAcievements(){
		GooglePlayCenterWrapper.showAcievements ();	
	}
	public void showLeaderboard(){
		// An empty string is passed as the leaderboard id.
		GooglePlayCenterWrapper.showLeaderboard ("");	
	}


    // INApp Callbacks
    public void PurchaseSuccessful(string sku) {
        purchaseSuccess = true;
        Debug.Log("Purchase Success with SKU::" + sku);
    }
    public void PurchaseFailed(string sku) {
        Debug.Log("Purchase Cancelled with SKU::" + sku);
    }

    //Rewarded MediationCallback.
    public void onRewardedVideoAdCompleted() {

        Debug.Log("Rewarded Video Ad Shown...User shall be reawarded Here.");
    }

	//Google Game Center SIgned In Status Callback.
	public void signinSuccess(){
		Debug.Log("Google Game Center SIgned in Success Client.");
	}
	public void signinFail(){
		Debug.Log("Google Game Center SIgned in FAIL Client.");
	}
}
