/*
 * Plays the game's music and sound effects from AudioSources assigned in the Inspector, through
 * the static _SC instance that survives scene loads. Two saved flags gate playback: KEY_SOUND for
 * the two music tracks and SFX_KEY_SOUND for every effect. Play methods check their flag on each
 * call, while Stop methods act regardless of the flags. The main menu track and _bgMusic are kept
 * exclusive, because starting either one stops the other first.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    // Sounds
    public AudioSource _MainMenuBG;

    public AudioSource _bgMusic;

    /// <summary>
    /// Each AudioSource from here on holds one effect and is started by exactly one Play method.
    /// </summary>
    public AudioSource _particlesEffect;

    public AudioSource _heartbeat;

    public AudioSource _BtnButtonTap;

    public AudioSource _bandageSound;

    public AudioSource _characterSelection;

    public AudioSource _cottonBudRubbingSound;

    public AudioSource _medicine;

    public AudioSource _oxygenMask;

    public AudioSource _popupWoosh;

    public AudioSource _settingsButtonClicked;

    public AudioSource _goodJob;

    public AudioSource _finalDoneButton;

    public AudioSource _scissorCutting;

    public AudioSource _injectionInsertSound;

    public AudioSource _pyodine;

    public AudioSource _stitchesSound;

    public AudioSource _weldoneButtonTap;

    public AudioSource _toolbeginSound;

    public AudioSource _screwTight;

    public AudioSource bpClick;

    public AudioSource _collisionSound;

    public AudioSource _jhilriwhoosh;

    public AudioSource _plierCut;

    public AudioSource _metalCollision;

    public AudioSource _laser;

    public AudioSource _skinremove;

    public AudioSource _toolFound;

    public AudioSource _popupDown;

    public AudioSource _alarmSound;

    public AudioSource _spray;

    public AudioSource _ambulancemoving;

    public AudioSource _accident;

    public AudioSource _playTap;

    public AudioSource _ambSiren;

    public AudioSource _toolBox;

    /// <summary>
    /// Set by the first instance to wake; SelectionScreen and Superhero_Popup call through it, so
    /// their calls need it already set.
    /// </summary>
    public static SoundController _SC;

    /// <summary>
    /// Latches true once StopAmbSiren brings the siren volume to 0.
    /// </summary>
    bool isAmbSirenMuted;

    void Awake()
    {
        // Runs before the singleton check, so every instance that wakes, even a copy about to be
        // destroyed, resets the effects flag to on and overrides an earlier DisableSFXsound.
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
        if (_SC == null)
        {
            // DontDestroyOnLoad on the component keeps its whole GameObject alive across scene
            // loads.
            DontDestroyOnLoad(this);
            _SC = this;
        }
        else if (_SC != this)
        {
            // A later copy's whole GameObject is destroyed at once, which leaves _SC as the only
            // live instance.
            DestroyImmediate(this.gameObject);
        }
    }

    /// <summary>
    /// Only saves the flag; effects that are already playing run on until they end.
    /// </summary>
    public void DisableSFXsound()
    {
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND,false);
    }

    public void EnableSFXsound()
    {
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
    }

    /// <summary>
    /// SettingsButton calls this when sound is switched back on in any scene other than MainScreen
    /// and SelectionScreen.
    /// </summary>
    public void PlayMainMenuMusic()
    {
        StopBgMusic();
        // If music is off, the main menu track stays silent, but _bgMusic has still been stopped.
        if (MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            // The isPlaying check keeps a repeated call from restarting the track from the
            // beginning.
            if (_MainMenuBG.isPlaying == false)
            {
                _MainMenuBG.Play();
            }
        }
    }

    public void StopMainMenuMusic()
    {
        _MainMenuBG.Stop();
    }

    /// <summary>
    /// SelectionScreen calls this on start; like PlayMainMenuMusic, it stops the other track before
    /// checking the flag.
    /// </summary>
    public void PlayBgMusic()
    {
        StopMainMenuMusic();
        if (MyUtils.GetBool(MyConstants.KEY_SOUND))
        {
            if (_bgMusic.isPlaying == false)
            {
                _bgMusic.Play();
            }
        }
    }

    public void StopBgMusic()
    {
        _bgMusic.Stop();
    }

    /// <summary>
    /// This is the pattern the effect methods below follow: they play only when SFX_KEY_SOUND reads
    /// true. AudioSource.Play restarts a clip that is already playing, so rapid calls cut the
    /// previous sound short.
    /// </summary>
    public void ClickBP()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            bpClick.Play();
        }
    }

    /// <summary>
    /// Unlike StopBgMusic, this also saves music as off, so later PlayBgMusic or PlayMainMenuMusic
    /// calls stay silent until KEY_SOUND is set true again.
    /// </summary>
    public void DisableBgMusic()
    {
        MyUtils.SetBool(MyConstants.KEY_SOUND,false);
        _bgMusic.Stop();
        _MainMenuBG.Stop();
    }

    public void particlesEffect()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _particlesEffect.Play();
        }
    }

    public void SimpleButtonTapSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _BtnButtonTap.Play();
        }
    }

    public void PlayBandageSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _bandageSound.Play();
        }
    }

    public void PlayHeartBeat()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _heartbeat.Play();
        }
    }

    public void PlayCharacterSelectionSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _characterSelection.Play();
        }
    }

    /// <summary>
    /// This is the only effect with an isPlaying guard, so repeated calls while the clip plays let
    /// it finish instead of restarting it.
    /// </summary>
    public void PlayCottonBudrubbingSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            if (_cottonBudRubbingSound.isPlaying == false)
            {
                _cottonBudRubbingSound.Play();
            }
        }
    }

    public void PlayMedicineSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _medicine.Play();
        }
    }

    /// <summary>
    /// The oxygen mask, scissor, laser and ambulance effects each have a matching ungated Stop
    /// method that cuts them off mid-clip.
    /// </summary>
    public void PlayOxygenMaskSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _oxygenMask.Play();
        }
    }

    /// <summary>
    /// Stop methods skip the flag check, so they also silence a clip that was started before
    /// effects were turned off.
    /// </summary>
    public void StopOxygenMaskSound()
    {
        _oxygenMask.Stop();
    }

    public void PlayPopupWooshSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _popupWoosh.Play();
        }
    }

    public void PlaySettingButtonClickedSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _settingsButtonClicked.Play();
        }
    }

    public void PlayGoodJobSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _goodJob.Play();
        }
    }

    public void PlayFinalDoneButtonSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _finalDoneButton.Play();
        }
    }

    public void PlaySpray()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _spray.Play();
        }
    }

    public void PlayScissorCuttingSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _scissorCutting.Play();
        }
    }

    public void StopScissorCuttingSound()
    {
        _scissorCutting.Stop();
    }

    public void PlayInjectionInsertSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _injectionInsertSound.Play();
        }
    }

    public void PlayPyodineSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _pyodine.Play();
        }
    }

    public void PlayStitchesSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _stitchesSound.Play();
        }
    }

    public void PlayWeldoneButtonTapSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _weldoneButtonTap.Play();
        }
    }

    public void PlayToolBeginSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _toolbeginSound.Play();
        }
    }

    public void PlayScrewTightSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _screwTight.Play();
        }
    }

    public void PlayCollisionSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _collisionSound.Play();
        }
    }

    public void PlayJhilriSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _jhilriwhoosh.Play();
        }
    }

    public void PlayPlierCutSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _plierCut.Play();
        }
    }

    public void PlayMetalSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _metalCollision.Play();
        }
    }

    public void PlayLaserSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _laser.Play();
        }
    }

    public void StopLaserSound()
    {
        _laser.Stop();
    }

    public void PlaySkinRemoveSound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _skinremove.Play();
        }
    }

    public void PlayToolFound()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _toolFound.Play();
        }
    }

    public void PlayPopupDown()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _popupDown.Play();
        }
    }

    public void PlayAlarm()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _alarmSound.Play();
        }
    }

    /// <summary>
    /// The play side is gated by the effects flag, while StopAmbulance below is not.
    /// </summary>
    public void PlayAmbulane()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _ambulancemoving.Play();
        }
    }

    public void PlayAccident()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _accident.Play();
        }
    }

    public void StopAmbulance()
    {
        _ambulancemoving.Stop();
    }

    /// <summary>
    /// Uses _playTap, a different source from the _BtnButtonTap that SimpleButtonTapSound plays.
    /// </summary>
    public void PlayButtonTap()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _playTap.Play();
        }
    }

    public void PlayAmbSiren()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _ambSiren.Play();
        }
    }

    /// <summary>
    /// Lowers the volume in steps of 0.01 inside a single frame, so the siren drops to silence at
    /// once rather than fading out. Once isAmbSirenMuted is true, later calls do nothing and the
    /// volume is never restored.
    /// </summary>
    public void StopAmbSiren()
    {
        print("Stopping!");
        while(!isAmbSirenMuted)
        {
            _ambSiren.volume -= 0.01f;
            if(_ambSiren.volume == 0)
            {
                isAmbSirenMuted = true;
            }
        }
    }

    public void PlayToolBox()
    {
        if (MyUtils.GetBool(MyConstants.SFX_KEY_SOUND))
        {
            _toolBox.Play();
        }
    }
}
