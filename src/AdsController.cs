/*
 * Routes ad requests to the ConsoliAds SDK through one persistent instance that other scripts
 * reach via the static _ads field. Each public method shows one fixed placement index from 0 to 7,
 * and 6 is the only rewarded video. A finished rewarded video is reported back by writing "Shown"
 * into SelectionScreen.videoResult.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsController : MonoBehaviour {

    public static string videoResult = string.Empty;

    public static AdsController _ads;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {

        }
    }

    void Start()
    {
        // _ads is assigned here in Start, not in Awake, so a caller that reaches it before this
        // Start has run finds it null.
        _ads = this;
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardedVideoCompleted;
    }

    /// <summary>
    /// Hands a watched rewarded video on to SelectionScreen, which grants the doctor.
    /// </summary>
    void RewardedVideoCompleted()
    {
        SelectionScreen.videoResult = "Shown";
    }

    public void SHOW_MAINMENU_AD()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
    }

    public void SHOW_LOADING_1_AD()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void SHOW_LOADING_2_AD()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
    }

    public void SHOW_ON_PAUSE_AD()
    {
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    public void SHOW_ON_SUCCESS()
    {
        ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void SHOW_ON_FAIL()
    {
        ConsoliAds.Instance.ShowInterstitial(5);
    }

    public void SHOW_REWARDED()
    {
        ConsoliAds.Instance.ShowRewardedVideo(6);
    }

    public void SHOW_ON_EXIT()
    {
        ConsoliAds.Instance.ShowInterstitial(7);
    }
}
