/*
 * Runs the menu flow scene by scene: the splash defaults and its timed hand-off, the main menu
 * heroes, links and loading screen, the settings panel, doctor selection with rewarded videos,
 * pause and exit, and the sound and fade singletons. Boot builds the persistent objects a launch
 * would leave behind. Load switches the active scene and steps two frames. Assertions read the
 * active scene name, the flags saved through MyUtils, the last URL the host opened, the placements
 * recorded on ConsoliAds, Time.timeScale and Host.Errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 5: splash, main menu, settings, doctor selection, pause and exit.</summary>
public class MenuTests : GameTest
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Loads a scene at the end of a frame and runs the frame in which its scripts start.</summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    /// <summary>The objects Splash leaves behind, awake and started, as after a real launch.</summary>
    static void Boot()
    {
        // The persistent objects are built and stepped one frame, so the singleton fields
        // SoundController._SC and Fade._Fade are already set when a test reads them.
        Host.Build(Scenes.Persistent);
        Host.Frame();
    }

    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    [Fact]
    public void SplashWritesTheFirstLaunchDefaultsOnceAndOpensMainScreenAfterThreeSeconds()
    {
        // Splash hands over at 3 s: it is still active at 2.9 s and MainScreen is active by 3.1 s.
        // A first launch saves sound on, SFX on, the first-launch flag and 100 XP.
        Load("Splash");
        Host.Run(2.9f);
        Assert.Equal("Splash", Scene);
        Host.Run(0.2f);
        Assert.Equal("MainScreen", Scene);
        Assert.True(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.True(MyUtils.GetBool(MyConstants.SFX_KEY_SOUND));
        Assert.True(MyUtils.GetBool(MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME));
        Assert.Equal(100, MyUtils.GetInt(MyConstants.XP));

        // On a second launch the changed XP and sound values survive, so the defaults are written
        // only on the first launch.
        MyUtils.SetInt(MyConstants.XP, 50);
        MyUtils.SetBool(MyConstants.KEY_SOUND, false);
        Load("Splash");
        Host.Run(3.1f);
        Assert.Equal("MainScreen", Scene);
        Assert.Equal(50, MyUtils.GetInt(MyConstants.XP));
        Assert.False(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MainMenuShowsTheHeroesAndPlayLeadsToSelectionAfterTheLoadingScreen()
    {
        // Sound is saved on so that the background music and the siren are playing once MainScreen
        // starts.
        MyUtils.SetBool(MyConstants.KEY_SOUND, true);
        Boot();
        Load("MainScreen");
        MainMenu menu = Find<MainMenu>();
        Assert.True(menu.mainCharacter.GetChild(0).gameObject.activeSelf);
        Assert.True(menu.sideCharacter.GetChild(1).gameObject.activeSelf);
        Assert.False(menu.sideCharacter.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, MyConstants.SPLASH_SUPERHERO);
        Assert.True(SoundController._SC._bgMusic.isPlaying);
        Assert.True(SoundController._SC._ambSiren.isPlaying);
        Host.Run(0.6f);
        // After 0.6 s, placement 0 is the only entry recorded.
        Assert.Equal(new[] { 0 }, ConsoliAds.Placements);

        // Each link is checked only by a fragment of the URL the host was asked to open.
        menu.RateUs();
        Assert.Contains("play.google.com/store/apps/details", Host.LastUrl);
        menu.MoreGames();
        Assert.Contains("developer?id=", Host.LastUrl);
        menu.PrivacyClicked();
        Assert.Contains("privacy", Host.LastUrl);

        menu.Play();
        Assert.True(SoundController._SC._playTap.isPlaying);
        // Within 0.8 s of Play, the loading screen is up, the fire is hidden, and exactly one of
        // its three heroes is shown.
        Host.Run(0.8f);
        LoadingScreen loading = menu.loadingScreen.GetComponent<LoadingScreen>();
        Assert.True(loading.gameObject.activeSelf);
        Assert.False(menu.fireParticle.activeSelf);
        Assert.Equal(1, Enumerable.Range(0, 3).Count(i => loading.mainCharacter.GetChild(i).gameObject.activeSelf));
        float hop = 0;
        // Over 15 frames the test keeps the highest y reached by the first letter, and that peak
        // hop has to be 12.
        for (int i = 0; i < 15; i++, Host.Frame()) hop = Mathf.Max(hop, loading.letters[0].transform.localPosition.y);
        Assert.Equal(12, hop, 2);
        // 4.9 s later the scene is still MainScreen, the bar is full and placements are [0, 1];
        // SelectionScreen follows within 1.3 s.
        Host.Run(4.9f);
        Assert.Equal("MainScreen", Scene);
        Assert.Equal(1f, loading.loadingBar.fillAmount);
        Assert.Equal(new[] { 0, 1 }, ConsoliAds.Placements);
        Host.Run(1.3f);
        Assert.Equal("SelectionScreen", Scene);
        Assert.Empty(Host.Errors);

        // Each MainScreen load shows the hero at the stored index and then stores the next index,
        // wrapping after 2. The loads here go from 1 (hero 0 shown) to 2 (hero 1 shown) to 0.
        Load("MainScreen");
        Assert.True(Find<MainMenu>().mainCharacter.GetChild(1).gameObject.activeSelf);
        Assert.Equal(2, MyConstants.SPLASH_SUPERHERO);
        Load("MainScreen");
        Assert.Equal(0, MyConstants.SPLASH_SUPERHERO);
    }

    [Fact]
    public void SettingsSlideOutAndBackTogglesMusicGoesHomeAndRates()
    {
        MyUtils.SetBool(MyConstants.KEY_SOUND, true);
        Boot();
        Load("MainScreen");
        SettingsButton settings = Find<SettingsButton>();
        Button button = settings.setting.GetComponent<Button>();

        // The settings button is not clickable while the panel slides and is clickable again
        // within 0.52 s. Once open, home, music and rate sit 100 apart at y -100, -200 and -300,
        // and a second click brings them back to 0 in 0.6 s.
        settings.SettingButtonClick();
        Assert.False(button.interactable);
        Host.Run(0.52f);
        Assert.True(button.interactable);
        Host.Run(0.6f);
        Assert.Equal(-100, settings.home.transform.localPosition.y, 2);
        Assert.Equal(-200, settings.music.transform.localPosition.y, 2);
        Assert.Equal(-300, settings.rate.transform.localPosition.y, 2);
        settings.SettingButtonClick();
        Assert.False(button.interactable);
        Host.Run(0.6f);
        Assert.True(button.interactable);
        Assert.Equal(0, settings.home.transform.localPosition.y, 2);
        Assert.Equal(0, settings.rate.transform.localPosition.y, 2);

        // Turning music off saves the flag, swaps the sprite, and stops both the background and
        // the main-menu music.
        settings.MusicBtnClick();
        Assert.False(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.Same(settings.musicOffSprite, settings.music.GetComponent<Image>().sprite);
        Assert.False(SoundController._SC._bgMusic.isPlaying);
        Assert.False(SoundController._SC._MainMenuBG.isPlaying);

        Load("SelectionScreen");
        // A settings panel built fresh in SelectionScreen reads the saved off state. Turning it on
        // there plays the background music but not the main-menu music.
        Host.Build(() => Scenes.Settings(null));
        Host.Frame();
        settings = Find<SettingsButton>();
        Assert.Same(settings.musicOffSprite, settings.music.GetComponent<Image>().sprite);
        settings.MusicBtnClick();
        Assert.True(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.Same(settings.musicOnSprite, settings.music.GetComponent<Image>().sprite);
        Assert.True(SoundController._SC._bgMusic.isPlaying);
        Assert.False(SoundController._SC._MainMenuBG.isPlaying);

        // Rate opens RATE_URL and saves RATECLICKED; Home loads MainScreen within one frame.
        settings.RateButtonClick();
        Assert.Equal(MyConstants.RATE_URL, Host.LastUrl);
        Assert.True(MyUtils.GetBool(MyConstants.RATECLICKED));
        settings.HomeButtonClick("MainScreen");
        Host.Frame();
        Assert.Equal("MainScreen", Scene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SelectionFollowsTheSavedFlagsAndAWatchedRewardedVideoUnlocksTheDoctor()
    {
        // Only CHAR_2_UNLOCKED is saved before the selection screen starts, and the asserts check
        // how that setting shows up on doctors 2 and 3.
        MyUtils.SetBool(MyConstants.CHAR_2_UNLOCKED, true);
        Boot();
        Load("SelectionScreen");
        SelectionScreen selection = Find<SelectionScreen>();
        GameObject doctor2 = selection.characters[1], doctor3 = selection.characters[2];
        Assert.True(doctor2.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(doctor2.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(doctor3.transform.GetChild(1).gameObject.activeSelf);

        // A rewarded video for doctor 1 saves no rewarded flag and leaves doctor 2 as it was.
        selection.ShowRewarded(1);
        Host.Run(1.1f);
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_2_REWARDED));
        Assert.False(MyUtils.GetBool(MyConstants.CHAR_3_REWARDED));
        Assert.True(doctor2.transform.GetChild(0).gameObject.activeSelf);

        selection.ShowRewarded(3);
        // Each of the two ShowRewarded calls has recorded placement 6.
        Assert.Equal(new[] { 6, 6 }, ConsoliAds.Placements);
        Host.Run(1.1f);
        // Within 1.1 s, doctor 3's reward is saved and both of its children are hidden. A reload
        // keeps this state, read back from the saved flags.
        Assert.True(MyUtils.GetBool(MyConstants.CHAR_3_REWARDED));
        Assert.False(doctor3.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(doctor3.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(doctor2.transform.GetChild(0).gameObject.activeSelf);

        Load("SelectionScreen");
        Assert.False(Find<SelectionScreen>().characters[2].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find<SelectionScreen>().characters[1].transform.GetChild(0).gameObject.activeSelf);

        selection = Find<SelectionScreen>();
        // SelectCharacter stores the chosen doctor in CHAR_NO. The scene change shows the loading
        // screen by 0.8 s, records placement 2 while still on SelectionScreen at 3.6 s, and lands
        // in HeartSurgery_Bat by 3.8 s.
        selection.SelectCharacter(2);
        Assert.Equal(2, MyConstants.CHAR_NO);
        selection.ChaneScene("HeartSurgery_Bat");
        Host.Run(0.8f);
        Assert.True(selection.LoadingScreen.activeSelf);
        Host.Run(2.8f);
        Assert.Equal("SelectionScreen", Scene);
        Assert.Contains(2, ConsoliAds.Placements);
        Host.Run(0.2f);
        Assert.Equal("HeartSurgery_Bat", Scene);
        Assert.Empty(Host.Errors);
    }

    static Pause PauseMenu()
    {
        // The pause menu is built by hand with its parent inactive and its popup at zero scale.
        // selectionSceneIndex 2 is what makes Home land on SelectionScreen below.
        var pause = Scenes.Obj("Pause").AddComponent<Pause>();
        pause.pausePopupParent = Scenes.Obj("PausePopupParent", pause.transform, false);
        pause.popup = Scenes.Obj("PausePopup", pause.pausePopupParent.transform);
        pause.popup.transform.localScale = Vector3.zero;
        pause.transBG = Scenes.Obj("TransBG", pause.pausePopupParent.transform);
        pause.selectionSceneIndex = 2;
        return pause;
    }

    [Fact]
    public void PauseStopsAndResumesTimeAndTheBackKeyOpensTheExitPopupAfterTheLockOut()
    {
        Boot();
        Load("MainScreen");
        Pause pause = null;
        Host.Build(() => pause = PauseMenu());
        Exit exit = Find<Exit>();
        Assert.True(exit.exitButtonGO.activeSelf);

        // An Escape press in the first second is ignored. One pressed after 3.1 s opens the exit
        // popup at full scale within 0.3 s, freezes time and records placement 7. NoClick restores
        // time at once and hides the popup within 0.3 s.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1);
        Assert.False(exit.exitPopupParent.activeSelf);
        Host.Run(2.1f);
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.3f);
        Assert.True(exit.exitPopupParent.activeSelf);
        Assert.Equal(Vector3.one, exit.popup.transform.localScale);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(7, ConsoliAds.Placements.Last());
        exit.NoClick();
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.3f);
        Assert.False(exit.exitPopupParent.activeSelf);

        // Pausing records placement 3 and shows the parent at once. Time still runs at 0.1 s and
        // is frozen by 0.25 s.
        pause.PauseClicked();
        Assert.Equal(3, ConsoliAds.Placements.Last());
        Assert.True(pause.pausePopupParent.activeSelf);
        Host.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.15f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Vector3.one, pause.popup.transform.localScale);

        // Opening and declining the exit popup while paused leaves time frozen.
        exit.ExitClicked();
        Host.Run(0.3f);
        exit.NoClick();
        Host.Run(0.6f);
        Assert.False(exit.exitPopupParent.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // Resume restores time at once and hides the popup and its parent within 0.6 s.
        pause.ResumeClick();
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.6f);
        Assert.False(pause.pausePopupParent.activeSelf);
        Assert.Equal(Vector3.zero, pause.popup.transform.localScale);

        // Resume before the freeze, then pause again before the close: neither pending step runs.
        pause.PauseClicked();
        // Resuming after 0.1 s, before the freeze, keeps time at 1. Pausing again then freezes
        // time and keeps the parent shown, so neither step left pending by the earlier pause or
        // resume takes effect.
        Host.Run(0.1f);
        pause.ResumeClick();
        Host.Run(0.4f);
        Assert.Equal(1, Time.timeScale);
        pause.PauseClicked();
        Host.Run(0.3f);
        Assert.True(pause.pausePopupParent.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Home loads the selection scene within a frame and sets time back to 1.
        pause.Home();
        Host.Frame();
        Assert.Equal("SelectionScreen", Scene);
        Assert.Equal(1, Time.timeScale);

        exit.YesClick();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SavedFlagsSoundsAndFadeFollowTheirRules()
    {
        // GetBool is true only for a stored 1: a stored 2 reads false, SetBool(true) stores 1, and
        // a missing key reads false.
        MyUtils.SetInt("flag", 2);
        Assert.False(MyUtils.GetBool("flag"));
        MyUtils.SetBool("flag", true);
        Assert.Equal(1, MyUtils.GetInt("flag"));
        Assert.False(MyUtils.GetBool("missing"));

        Boot();
        SoundController sc = SoundController._SC;
        Fade fade = Fade._Fade;
        // With SFX disabled the tap sound does not start. Main-menu music stays off because sound
        // has not been saved on in this test.
        sc.DisableSFXsound();
        sc.PlayButtonTap();
        Assert.False(sc._playTap.isPlaying);
        sc.PlayMainMenuMusic();
        Assert.False(sc._MainMenuBG.isPlaying, "music off until saved on");
        sc.EnableSFXsound();
        // The laser started while SFX was on is still stopped by StopLaserSound after SFX is
        // disabled.
        sc.PlayLaserSound();
        sc.DisableSFXsound();
        sc.StopLaserSound();
        Assert.False(sc._laser.isPlaying);
        // Stopping the siren brings its volume to 0.
        sc.StopAmbSiren();
        Assert.Equal(0, sc._ambSiren.volume);

        Image image = fade.GetComponent<Image>();
        // The fade image is off by 2.1 s. FadeIn reaches alpha 1 within 1.1 s, and FadeOut returns
        // it to alpha 0 with the image disabled.
        Host.Run(2.1f);
        Assert.False(image.enabled);
        fade.FadeIn();
        Host.Run(1.1f);
        Assert.True(image.enabled);
        Assert.Equal(1, image.canvasRenderer.GetAlpha());
        fade.FadeOut();
        Host.Run(1.1f);
        Assert.False(image.enabled);
        Assert.Equal(0, image.canvasRenderer.GetAlpha());

        Load("MainScreen");
        // Both singletons outlive the scene load. A second SoundController or Fade destroys
        // itself, and since destroyed Unity objects compare equal to null, the twins read as null
        // while _SC and _Fade keep the originals.
        Assert.True(sc != null && fade != null, "kept across scenes");
        SoundController twinSound = null;
        Fade twinFade = null;
        Host.Build(() =>
        {
            twinSound = Scenes.Obj("SoundController").AddComponent<SoundController>();
            twinFade = Scenes.Obj("Fade").AddComponent<Fade>();
        });
        Assert.True(twinSound == null && twinFade == null, "duplicates destroy themselves");
        Assert.Same(sc, SoundController._SC);
        Assert.Same(fade, Fade._Fade);
        Assert.Empty(Host.Errors);
    }
}
