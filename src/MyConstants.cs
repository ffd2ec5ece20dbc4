/*
 * Holds the PlayerPrefs keys that the game reads and writes through MyUtils, plus a few shared
 * static values; KEY_SOUND governs music and SFX_KEY_SOUND governs sound effects.
 */
using UnityEngine;

public class MyConstants
{
    public static readonly string KEY_SOUND = "keysound";
    public static readonly string SFX_KEY_SOUND = "SfxKeySound";

    public static readonly string KEY_IS_APP_LAUNCHED_FIRST_TIME = "isapplaunchedfirsttime";

    public static readonly string KEY_NO_ADS = "NoAds";

    public static readonly string CHAR_2_UNLOCKED = "CHAR_2_UNLOCKED";

    public static readonly string CHAR_3_UNLOCKED = "CHAR_3_UNLOCKED";

    public static readonly string CHAR_2_REWARDED = "CHAR_2_REWARDED";

    public static readonly string CHAR_3_REWARDED = "CHAR_3_REWARDED";

    /// <summary>
    /// Set by SelectionScreen.SelectCharacter and not stored in PlayerPrefs, so it is 0 again on
    /// each launch.
    /// </summary>
    public static int CHAR_NO;

    public static int SPLASH_SUPERHERO = 0; // 1 if Show Superhero Popup

    public static string RATE_URL = "https://play.google.com/store/apps/details?id=com.example.neighbor.emergency.heart.surgery";
    public static string MORE_URL = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public static readonly string RATECLICKED = "RateClicked";
    /// <summary>
    /// SplashManager seeds this to 100 on the first launch.
    /// </summary>
    public static readonly string XP = "XP";
}
