/*
 * Builds the objects of the first three scenes in code and registers each builder with the host
 * under its scene name, so loading that name runs it. Register pairs Order with its layouts array
 * by position, and that position becomes the build index. Each layout makes objects with Obj,
 * Slots and Img and fills the fields the game's scripts read. Setting fields after AddComponent
 * works because the host wakes scripts only once the whole layout has run.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of loading the first scenes: each layout creates the objects and sets the fields
/// that the scene would hold, as Unity does when it loads a scene.
/// </summary>
public static class Scenes
{
    public static readonly string[] Order = { "Splash", "MainScreen", "SelectionScreen" };

    public static void Register()
    {
        UnityAction[] layouts = { Splash, MainScreen, SelectionScreen };
        // Order[i] goes with layouts[i], so both must keep the same length and order; a name added
        // to Order alone would throw here.
        for (int i = 0; i < Order.Length; i++) Host.RegisterScene(Order[i], layouts[i]);
    }

    /// <summary>A new object under parent, active or not.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // worldPositionStays false keeps the child's local position, rotation and scale, so it
        // sits at the parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>An object with the given number of inactive children, as the hero slots have.</summary>
    public static Transform Slots(string name, Transform parent, int count)
    {
        Transform t = Obj(name, parent).transform;
        // Slots("Heroes", t, 3) gives Heroes_0, Heroes_1 and Heroes_2, all inactive under an
        // active parent.
        for (int i = 0; i < count; i++) Obj(name + "_" + i, t, false);
        return t;
    }

    public static Image Img(string name, Transform parent = null)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    public static void Splash()
    {
        Obj("SplashManager").AddComponent<SplashManager>();
        Persistent();
    }

    /// <summary>The objects that Splash holds and that live across scenes.</summary>
    public static void Persistent()
    {
        var sc = Obj("SoundController").AddComponent<SoundController>();
        // Each public AudioSource field gets its own child object named after the field, so a new
        // AudioSource field is filled with no change here; fields of other types stay unset.
        foreach (FieldInfo f in typeof(SoundController).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sc, Obj(f.Name, sc.transform).AddComponent<AudioSource>());
        Obj("AdsController").AddComponent<AdsController>();
        GameObject fade = Obj("Fade");
        fade.AddComponent<Image>();
        fade.AddComponent<Fade>();
    }

    public static LoadingScreen Loading(Transform parent)
    {
        // Made inactive, so its scripts do not wake with the scene but when it is first activated.
        var ls = Obj("LoadingScreen", parent, false).AddComponent<LoadingScreen>();
        ls.mainCharacter = Slots("Heroes", ls.transform, 3);
        ls.loadingBar = Img("Bar", ls.transform);
        // The bar starts empty.
        ls.loadingBar.fillAmount = 0;
        ls.letters = new GameObject[4];
        for (int i = 0; i < ls.letters.Length; i++) ls.letters[i] = Obj("Letter" + i, ls.transform);
        return ls;
    }

    public static void MainScreen()
    {
        var menu = Obj("MainMenu").AddComponent<MainMenu>();
        menu.mainCharacter = Slots("MainHero", menu.transform, 3);
        menu.sideCharacter = Slots("SideHero", menu.transform, 3);
        menu.playBackLight = Img("PlayLight", menu.transform);
        menu.fireParticle = Obj("Fire", menu.transform);
        menu.waterParticle = Obj("Water", menu.transform);
        menu.loadingScreen = Loading(menu.transform).gameObject;
        Img("AmbulanceLight").gameObject.AddComponent<AmulanceLight>().delay = 0.3f;
        var street = Img("StreetLight").gameObject.AddComponent<StreetLightFlicker>();
        street.minRepeat = 1;
        street.maxRepeat = 3;
        Settings(null);
        Exit(true);
    }

    public static SettingsButton Settings(Transform parent)
    {
        var s = Obj("Settings", parent).AddComponent<SettingsButton>();
        s.setting = Obj("SettingButton", s.transform);
        s.setting.AddComponent<Button>();
        s.home = Obj("Home", s.transform);
        s.music = Img("Music", s.transform).gameObject;
        s.rate = Obj("Rate", s.transform);
        // The sprites carry only a name, which is how the shown one can be told apart.
        s.musicOnSprite = new Sprite { name = "music_on" };
        s.musicOffSprite = new Sprite { name = "music_off" };
        // The three buttons are offset in steps of 100: home -100, music -200, rate -300.
        s.home_offset = -100;
        s.music_offset = -200;
        s.rate_offset = -300;
        return s;
    }

    public static Exit Exit(bool isMainMenu)
    {
        var e = Obj("Exit").AddComponent<Exit>();
        e.isMainMenu = isMainMenu;
        // The popup parent starts hidden and the popup itself at zero scale.
        e.exitPopupParent = Obj("ExitPopupParent", e.transform, false);
        e.popup = Obj("ExitPopup", e.exitPopupParent.transform);
        e.popup.transform.localScale = Vector3.zero;
        e.transBG = Obj("TransBG", e.exitPopupParent.transform);
        e.exitButtonGO = Obj("ExitButton", e.transform);
        return e;
    }

    public static void SelectionScreen()
    {
        var s = Obj("SelectionScreen").AddComponent<SelectionScreen>();
        s.characters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            s.characters[i] = Obj("Doctor" + (i + 1), s.transform);
            // Lock is active only for i > 0, that is on Doctor2 and Doctor3; every RewardTab
            // starts inactive.
            Obj("Lock", s.characters[i].transform, i > 0);
            Obj("RewardTab", s.characters[i].transform, false);
        }
        // As on the main screen, only the loading screen's GameObject is kept.
        s.LoadingScreen = Loading(s.transform).gameObject;
    }
}
