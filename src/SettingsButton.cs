/*
 * Animates a settings button that opens and closes a small menu of home, music and rate buttons,
 * and handles those buttons. Each settings tap pops the button's scale and uses iTween to slide
 * the menu buttons out to their offsets or back to the origin. The tap also locks the button for
 * half a second. The music button flips the saved KEY_SOUND flag and starts or stops tracks
 * through the SoundController found at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour {

    public GameObject setting;
    public GameObject home;
    public GameObject music;
    public GameObject rate;

    public Sprite musicOnSprite;
    public Sprite musicOffSprite;

    Image musicBtnImage;

    /// <summary>
    /// Resting scale captured once at Start; closing pops relative to it, while opening pops
    /// relative to the scale at the moment of the tap.
    /// </summary>
    Vector3 setting_size;

    public float home_offset;
    public float music_offset;
    public float rate_offset;

    SoundController _sc;
    /// <summary>
    /// False while the menu is closed; each tap flips it.
    /// </summary>
    bool settingClick;

    void Start ()
    {
        musicBtnImage = music.GetComponent<Image>();
        if (MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            musicBtnImage.sprite = musicOnSprite;
        }
        else if(!MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            musicBtnImage.sprite = musicOffSprite;
        }

        setting_size = new Vector3(setting.transform.localScale.x, setting.transform.localScale.y, 1);
        _sc = FindObjectOfType<SoundController>();
    }

    public void SettingButtonClick()
    {
        if(!settingClick)
        {
            // The button stays non-interactable until EnableSettingsButton runs 0.5 seconds later,
            // so quick taps cannot start a second open or close while the tweens run.
            setting.GetComponent<Button>().interactable = false;
            settingClick = true;
            Vector3 scale_original = new Vector3(setting.transform.localScale.x, setting.transform.localScale.y, 1);
            // Pop effect: grow by 0.1 on x and y over 0.2 seconds, then the second tween, delayed
            // 0.21 seconds, returns to the original scale over 0.1 seconds; a scale of 1 goes 1 to
            // 1.1 and back to 1.
            iTween.ScaleTo(setting, iTween.Hash("scale", new Vector3(scale_original.x + 0.1f, scale_original.y + 0.1f, 1), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(setting, iTween.Hash("scale", scale_original, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear, "delay", 0.21f));

            // Offsets are local y positions, so each button moves straight along y from the origin
            // while x and z stay 0.
            iTween.MoveTo(home, iTween.Hash("position", new Vector3(0, home_offset, 0), "time", 1f, "islocal", true,"easetype",iTween.EaseType.easeOutElastic));
            iTween.MoveTo(music, iTween.Hash("position", new Vector3(0, music_offset, 0), "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutElastic));
            // rate is optional; with no rate button assigned, only home and music move.
            if(rate != null)
                iTween.MoveTo(rate, iTween.Hash("position", new Vector3(0, rate_offset, 0), "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutElastic));
            Invoke("EnableSettingsButton",0.5f);
        }
        else
        {
            setting.GetComponent<Button>().interactable = false;
            settingClick = false;
            iTween.ScaleTo(setting, iTween.Hash("scale", new Vector3(setting_size.x + 0.1f, setting_size.y + 0.1f, 1), "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(setting, iTween.Hash("scale", setting_size, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear, "delay", 0.21f));

            iTween.MoveTo(home, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
            iTween.MoveTo(music, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
            if (rate != null)
                iTween.MoveTo(rate, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
            Invoke("EnableSettingsButton", 0.5f);
        }
    }

    public void EnableSettingsButton()
    {
        setting.GetComponent<Button>().interactable = true;
    }



    public void MusicBtnClick()
    {
        _sc.SimpleButtonTapSound();

        if (MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            musicBtnImage.sprite = musicOffSprite;
            _sc.StopBgMusic();
            _sc.StopMainMenuMusic();
            MyUtils.SetBool(MyConstants.KEY_SOUND, false);
        }
        else if (!MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            musicBtnImage.sprite = musicOnSprite;
            MyUtils.SetBool(MyConstants.KEY_SOUND, true);

            // In these two scenes, turning sound on plays the _bgMusic track; every other scene
            // gets the main menu track.
            if (SceneManager.GetActiveScene().name == "MainScreen" || SceneManager.GetActiveScene().name == "SelectionScreen")
            {
                _sc.PlayBgMusic();
            }
            else
                _sc.PlayMainMenuMusic();
        }
    }

    public void HomeButtonClick(string scene)
    {
        _sc.SimpleButtonTapSound();
        Application.LoadLevel(scene);
    }

    public void RateButtonClick()
    {
        _sc.SimpleButtonTapSound();
        Application.OpenURL(MyConstants.RATE_URL);
        MyUtils.SetBool(MyConstants.RATECLICKED, true); 
    }
}
