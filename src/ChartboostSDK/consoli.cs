/// <summary>
/// Declares enums and one interface, with no behaviour of their own: ad network, banner size and
/// ad-queue choices, Chartboost level, status-bar and click-error codes, store platform, analytics
/// choices, product kind, Google Mobile Ads gender and native ad type, tween direction and
/// enable/disable conditions, and GameAnalytics severity, resource-flow, gender and progression
/// codes. Many members have explicit numbers, so the stored or passed integer is what counts, not
/// their order.
/// </summary>
public enum AdNetworkTypeBanner {
    ADMOBBANNER = 28
};

public enum NativeAds{
	ADMOBNATIVEAD = 27
};

public enum AdNetworkQueueType {
	RoundRobin = 1,
	Priority = 2
};





public enum AdmobBannerSize {
	Banner = 1,
	MediumRectangle = 2,
	IABBanner = 3,
	Leaderboard = 4,
	SmartBanner = 5
};

namespace ChartboostSDK{
	public enum CBLevelType{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5,
	};

	public enum CBStatusBarBehavior{
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2,
	}

	public enum CBClickError{
    	UriInvalid = 0,
    	/// <summary>
    	/// Unnumbered members count on from UriInvalid's 0, so UriUnrecognized is 1, AgeGateFailure
    	/// 2 and Internal 3.
    	/// </summary>
    	UriUnrecognized,
    	AgeGateFailure,
    	Internal,
	}
}

public enum Platform {
	Google = 41, 
	Apple = 42, 
	Amazon = 43
};

public enum Analytics {
	NoAnalytics = 0,
	Google = 16,
	Flurry = 17
};

public enum ProductType {
	Consumable = 0,
	NonConsumable = 1
};

public interface IGSSInAppPurchases {
	void PurchaseSuccessful (string sku);
	void PurchaseFailed (string sku);
}



namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public enum NativeAdType{
	CustomTemplate
}
}

public enum CAAnalytics {
	FireBaseAnalytics = 1,
	GoogleAnalytics,
	FlurryAnalytics
}

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{ 
		Undefined = 0,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	public enum GAResourceFlowType
	{ 
		Undefined = 0,
		Source, 
		Sink
	}

	public enum GAGender
	{ 
		Undefined = 0,
		male, 
		female
	} 

	public enum GAProgressionStatus
	{ 
		Undefined = 0,
		Start, 
		Complete, 
		Fail
	}
}
