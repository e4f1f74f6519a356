/*
 * Plays background music and several sound-effect channels from one scene component that other
 * code reaches through a static accessor. Awake registers the instance. Start takes the shared
 * settings object from AppController, starts every channel and applies the saved volumes, so
 * AppController's instance must already exist. Each channel is its own AudioSource, so playing a
 * new clip on a channel cuts off whatever that channel was playing.
 */
using UnityEngine;


public class AudioController : MonoBehaviour
{
    #region Inspector Variables
	
    public AudioClip ButtonClickSound;
    public AudioSource MusicAudioSource;
    public AudioSource SFXAudioSource;
    /// <summary>
    /// TurnOnSFX, TurnOffSFX and UpdateSFXVolume skip any of these four sources that is null, but
    /// their own Play methods use them without a check.
    /// </summary>
    public AudioSource SFXEagleAudioSource;
    public AudioSource SFXEagleFlyingAudioSource;
    public AudioSource SFXEagleCollectAudioSource;
    public AudioSource SFXPreyAudioSource;
	

    #endregion

    #region Member Variables
	
    /// <summary>
    /// Same object as AppController.GameSettings, so a volume changed there takes effect here only
    /// once UpdateMusicVolume or UpdateSFXVolume is called again.
    /// </summary>
    GameSettingsData _gameSettings;

    static AudioController _sharedInstance;
	
	
    #endregion

    #region Properties
    #endregion

    #region Shared Instance

    public static AudioController GetSharedInstance()
    {
        return _sharedInstance;
    }

    #endregion
	
    #region MonoBehaviour Callbacks
	
    void Awake()
    {
        // The last instance to wake takes the slot; GetSharedInstance returns null before any
        // Awake.
        _sharedInstance = this;
    }

    void Start()
    {
        _gameSettings = AppController.GetSharedInstance().GameSettings;
        TurnOnMusic();
        TurnOnSFX();

        UpdateMusicVolume();
        UpdateSFXVolume();
    }

    void Update()
    {
        // Prey effects are cut at one second of playback, whatever the clip length or loop
        // setting.
        if(SFXPreyAudioSource != null && SFXPreyAudioSource.isPlaying && SFXPreyAudioSource.time >= 1.0f)
        {
            SFXPreyAudioSource.Stop();
        }
    }
    #endregion

    #region Audio Controls

    public void TurnOnMusic()
    {
        if(!MusicAudioSource.isPlaying)
        {
            MusicAudioSource.Play();
        }
    }

    public void TurnOffMusic()
    {
        if(MusicAudioSource.isPlaying)
        {
            MusicAudioSource.Stop();
        }
    }

    /// <summary>
    /// Calls Play on whatever clip each source already holds; a source with no clip assigned stays
    /// silent.
    /// </summary>
    public void TurnOnSFX()
    {
        if(!SFXAudioSource.isPlaying)
        {
            SFXAudioSource.Play();
        }
        if(SFXEagleAudioSource != null && !SFXEagleAudioSource.isPlaying)
        {
            SFXEagleAudioSource.Play();
        }
        if(SFXEagleFlyingAudioSource != null && !SFXEagleFlyingAudioSource.isPlaying)
        {
            SFXEagleFlyingAudioSource.Play();
        }
        if(SFXEagleCollectAudioSource != null && !SFXEagleCollectAudioSource.isPlaying)
        {
            SFXEagleCollectAudioSource.Play();
        }
        if(SFXPreyAudioSource != null && !SFXPreyAudioSource.isPlaying)
        {
            SFXPreyAudioSource.Play();
        }
    }

    public void TurnOffSFX()
    {

        if(SFXAudioSource.isPlaying)
        {
            SFXAudioSource.Stop();
        }
        if(SFXEagleAudioSource != null && SFXEagleAudioSource.isPlaying)
        {
            SFXEagleAudioSource.Stop();
        }
        if(SFXEagleFlyingAudioSource != null && SFXEagleFlyingAudioSource.isPlaying)
        {
            SFXEagleFlyingAudioSource.Stop();
        }
        if(SFXEagleCollectAudioSource != null && SFXEagleCollectAudioSource.isPlaying)
        {
            SFXEagleCollectAudioSource.Stop();
        }
        if(SFXPreyAudioSource != null && SFXPreyAudioSource.isPlaying)
        {
            SFXPreyAudioSource.Stop();
        }
    }

    public void UpdateMusicVolume()
    {
        MusicAudioSource.volume = _gameSettings.MusicVolume;
    }

    /// <summary>
    /// All five effect sources share the single SFXVolume setting.
    /// </summary>
    public void UpdateSFXVolume()
    {
        SFXAudioSource.volume = _gameSettings.SFXVolume;
        if(SFXEagleAudioSource != null)
        {
            SFXEagleAudioSource.volume = _gameSettings.SFXVolume;
        }
        if(SFXEagleFlyingAudioSource != null)
        {
            SFXEagleFlyingAudioSource.volume = _gameSettings.SFXVolume;
        }
        if(SFXEagleCollectAudioSource != null)
        {
            SFXEagleCollectAudioSource.volume = _gameSettings.SFXVolume;
        }
        if(SFXPreyAudioSource != null)
        {
            SFXPreyAudioSource.volume = _gameSettings.SFXVolume;
        }
    }

    public void PlayMusic(AudioClip clip, bool loop)
    {
        MusicAudioSource.loop = loop;
        MusicAudioSource.clip = clip;
        MusicAudioSource.Play();
    }

    public void StopMusic()
    {
        MusicAudioSource.Stop();
    }

    public void PlaySFX(AudioClip clip, bool loop)
    {
        SFXAudioSource.loop = loop;
        SFXAudioSource.clip = clip;
        SFXAudioSource.Play();
    }

    public void PlayEagleSFX(AudioClip clip, bool loop)
    {
        SFXEagleAudioSource.loop = loop;
        SFXEagleAudioSource.clip = clip;
        SFXEagleAudioSource.Play();
    }

    public void PlayEagleFlyingSFX(AudioClip clip, bool loop)
    {
        SFXEagleFlyingAudioSource.loop = loop;
        SFXEagleFlyingAudioSource.clip = clip;
        SFXEagleFlyingAudioSource.Play();
    }
    
    public void StopEagleFlyingSFX()
    {
        SFXEagleFlyingAudioSource.Stop();
    }

    public void PlayEagleCollectSFX(AudioClip clip, bool loop, bool isCoin)
    {
        if(isCoin) 
        {
            // Coin sounds are throttled: playback starts at 0.25 s, and a new pickup restarts it
            // only once 0.4 s is reached, so pickups in the first 0.15 s of a coin sound are
            // dropped. Example: a pickup at time 0.3 is ignored, and one at 0.45 restarts playback
            // from 0.25.
            if (!SFXEagleCollectAudioSource.isPlaying || SFXEagleCollectAudioSource.time >= 0.4f)
            {
                SFXEagleCollectAudioSource.time = 0.25f;
                SFXEagleCollectAudioSource.loop = loop;
                SFXEagleCollectAudioSource.clip = clip;
                SFXEagleCollectAudioSource.Play();
            }
        }
        else
        {
            // Non-coin pickups always restart from the clip's beginning, interrupting any coin
            // sound.
            SFXEagleCollectAudioSource.time = 0.0f;
            SFXEagleCollectAudioSource.loop = loop;
            SFXEagleCollectAudioSource.clip = clip;
            SFXEagleCollectAudioSource.Play();
        }
      
    }

    public void PlayPreySFX(AudioClip clip, bool loop)
    {
        SFXPreyAudioSource.loop = loop;
        SFXPreyAudioSource.clip = clip;
        SFXPreyAudioSource.Play();
    }
    
    /// <summary>
    /// Uses the general SFX source, so a click replaces any effect playing there.
    /// </summary>
    public void PlayButtonClickSound()
    {
        PlaySFX(ButtonClickSound, false);
    }
    
    #endregion
}
