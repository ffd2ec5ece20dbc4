/*
 * Runs the doctor selection screen. On start it sets each doctor's lock and reward tab from saved
 * flags, and a tap records the chosen doctor in MyConstants.CHAR_NO. ShowRewarded starts an ad and
 * checks later for the "Shown" value that AdsController writes into videoResult. ChaneScene covers
 * the screen, shows the loading panel, plays an ad and then loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectionScreen : MonoBehaviour {

    public static string videoResult = string.Empty;

    /// <summary>
    /// Index 1 holds doctor 2 and index 2 holds doctor 3; in each one, child 0 is the lock and
    /// child 1 is the reward tab.
    /// </summary>
    public GameObject[] characters;
    public GameObject LoadingScreen;

    public int rewardedChar;

    void Start ()
    {
        UnlockChar();
        SoundController._SC.PlayBgMusic();
        SoundController._SC.StopAmbSiren();
    }

	public void UnlockChar()
    {
        // Unlock character 02

        if(MyUtils.GetBool(MyConstants.CHAR_2_UNLOCKED))
        {
            characters[1].transform.GetChild(1).gameObject.SetActive(true); // Show free tab
        }

        // Checked after the unlocked flag, so a rewarded doctor ends with both children hidden
        // even when both flags are set.
        if (MyUtils.GetBool(MyConstants.CHAR_2_REWARDED))
        {
            characters[1].transform.GetChild(0).gameObject.SetActive(false); // Hide Lock
            characters[1].transform.GetChild(1).gameObject.SetActive(false); // Hide reward tab
        }

        // Unlock character 03

        if (MyUtils.GetBool(MyConstants.CHAR_3_UNLOCKED))
        {
            characters[2].transform.GetChild(1).gameObject.SetActive(true);
        }

        if (MyUtils.GetBool(MyConstants.CHAR_3_REWARDED))
        {
            characters[2].transform.GetChild(0).gameObject.SetActive(false);
            characters[2].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void SelectCharacter(int char_no)
    {
        MyConstants.CHAR_NO = char_no;
    }

    public void ChaneScene(string scene)
    {
        Exit.stopAtLoading = true;
        StartCoroutine(ChangeScene_E(scene));
    }

    /// <summary>
    /// The 0.7-second wait matches the fade-up time in FadeInFadeOut, so the loading panel turns on
    /// while the screen is fully covered and is then revealed as the cover fades back down.
    /// </summary>
    IEnumerator ChangeScene_E(string scene)
    {
        Fade._Fade.FadeInFadeOut();
        yield return new WaitForSeconds(0.7f);
        LoadingScreen.SetActive(true);
        yield return new WaitForSeconds(2f);
        AdsController._ads.SHOW_LOADING_2_AD();
        Fade._Fade.FadeIn();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(scene);
    }

    public void ShowRewarded(int char_no)
    {
        Debug.Log("Rewarded Unity");
        AdsController._ads.SHOW_REWARDED();
        rewardedChar = char_no;

        // The flag is read once, one second after the request; if it is not "Shown" by then,
        // nothing is granted.
        Invoke("RewardedCompleted",1f);
    }

    public void RewardedCompleted()
    {
        if(videoResult == "Shown")
        {
            if (rewardedChar == 2)
            {
                MyUtils.SetBool(MyConstants.CHAR_2_REWARDED, true);
                characters[1].transform.GetChild(0).gameObject.SetActive(false); // Hide Lock
                characters[1].transform.GetChild(1).gameObject.SetActive(false); // Hide reward tab
            }
            else if (rewardedChar == 3)
            {
                MyUtils.SetBool(MyConstants.CHAR_3_REWARDED, true);
                characters[2].transform.GetChild(0).gameObject.SetActive(false); // Hide Lock
                characters[2].transform.GetChild(1).gameObject.SetActive(false); // Hide reward tab
            }

            // Cleared only inside the success branch; a rewardedChar other than 2 or 3 clears it
            // without granting anything.
            videoResult = string.Empty;
        }
       
    }

}
