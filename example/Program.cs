using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: lays out the first scenes, loads Splash and plays as a person would, up to choosing
/// doctor 2 after the rewarded video.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Host.Run(3.5f);

        Debug.Log("-- tap Play");
        Object.FindObjectOfType<MainMenu>().Play();
        Host.Run(7.5f);

        Debug.Log("-- ask the rewarded video for doctor 2");
        SelectionScreen selection = Object.FindObjectOfType<SelectionScreen>();
        selection.ShowRewarded(2);
        Host.Run(1.5f);
        selection.SelectCharacter(2);

        Debug.Log("-- scene " + SceneManager.GetActiveScene().name + ", doctor " + MyConstants.CHAR_NO);
        foreach (string key in new[] { MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME, MyConstants.KEY_SOUND, MyConstants.SFX_KEY_SOUND,
            MyConstants.XP, MyConstants.CHAR_2_REWARDED, MyConstants.CHAR_3_REWARDED })
            Debug.Log("saved " + key + " = " + MyUtils.GetInt(key));
    }
}
