/*
 * Seeds saved settings on the first launch, then loads MainScreen three seconds later.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour {

    void Start ()
    {
        // An unset key reads false, so this runs until the flag is saved; it turns music and
        // effects on and starts XP at 100.
        if(MyUtils.GetBool(MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME) == false)
        {
            MyUtils.SetBool(MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME, true);
            MyUtils.SetBool(MyConstants.KEY_SOUND, true);
            MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
            MyUtils.SetInt(MyConstants.XP, 100);
        }

        Invoke("ChangeScene", 3); // Change Scene to main screen after 3 seconds
	}

    void ChangeScene()
    {
        Application.LoadLevel("MainScreen");
    }
}
