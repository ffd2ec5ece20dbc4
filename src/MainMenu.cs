/*
 * Runs the main menu: shows the splash characters, starts the music, the siren and a blinking
 * play-button light, and requests the menu ad. On Play it fades into a loading screen before
 * loading SelectionScreen. The link buttons open web pages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public Transform mainCharacter;
	public Transform sideCharacter;

	int randomNo;
	int randomNo_2;
	bool isSecondRandomNumber;

	public GameObject loadingScreen;

    public GameObject fireParticle;
    public GameObject waterParticle;

    public Image playBackLight;

	void Start () {
		
		ChooseCharacter();
		
		SoundController._SC.PlayBgMusic();
        SoundController._SC.PlayAmbSiren();

        StartCoroutine(PlayButtonLight());

        StartCoroutine(CallAd());
	}

    IEnumerator CallAd()
    {
        yield return new WaitForSeconds(0.5f);
        AdsController._ads.SHOW_MAINMENU_AD();
    }


    IEnumerator PlayButtonLight()
    {
        // After a 2 s wait, blinks the alpha between 0.2 and 1 every 0.6 s.
        yield return new WaitForSeconds(2);
    while (true)
    {
        playBackLight.CrossFadeAlpha(0.2f, 0.3f, false);
        yield return new WaitForSeconds(0.3f);
        playBackLight.CrossFadeAlpha(1, 0.3f, false);
        yield return new WaitForSeconds(0.3f);
    }
    }

	void ChooseCharacter()
	{
		
		// SPLASH_SUPERHERO lives on MyConstants and advances 0→1→2→0 on each menu load; the side
		// character shows the next index. For example, 2 turns on main child 2 and side child 0.
		// Values outside 0–2 are not advanced.
		mainCharacter.GetChild(MyConstants.SPLASH_SUPERHERO).gameObject.SetActive(true);

		if (MyConstants.SPLASH_SUPERHERO == 0)
        {
            MyConstants.SPLASH_SUPERHERO = 1;
        }
        else if(MyConstants.SPLASH_SUPERHERO == 1)
        {
            MyConstants.SPLASH_SUPERHERO = 2;
        }
        else if (MyConstants.SPLASH_SUPERHERO == 2)
        {
            MyConstants.SPLASH_SUPERHERO = 0;
        }

        sideCharacter.GetChild(MyConstants.SPLASH_SUPERHERO).gameObject.SetActive(true);
	}

	public void Play()
    {        
        Exit.stopAtLoading = true;
        StartCoroutine(Play_E());
	}

    /// <summary>
    /// Timeline: tap sound and fade, 0.7 s, loading screen on and particles off, 0.5 s, loading ad,
    /// 5 s, fade, 1 s, then the scene loads, about 7.2 s after the tap.
    /// </summary>
    IEnumerator Play_E()
    {
        SoundController._SC.PlayButtonTap();
        Fade._Fade.FadeInFadeOut();

        yield return new WaitForSeconds(0.7f);
                
        loadingScreen.SetActive(true);

        fireParticle.SetActive(false);
        waterParticle.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        AdsController._ads.SHOW_LOADING_1_AD();

        yield return new WaitForSeconds(5);

        Fade._Fade.FadeIn();

        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("SelectionScreen");
    }

	public void RateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.surgerygame");
	}

	public void MoreGames()
	{
		Application.OpenURL (MyConstants.MORE_URL);
	}

	public void PrivacyClicked() {
		Application.OpenURL("http://studio.example/privacy.html");
	}
}
