/*
 * Plays menu, matchmaking, battle and result music on one source and one-shot effects on another.
 * Awake keeps only the first manager, loads both volumes from the save data and marks music or
 * effects off when a volume is zero. Each scene load picks the music. The toggles set a source to
 * volume 1 or 0 and save it.
 */
using System;
using UnityEngine;
using com.zaltelio.standards;
using UnityEngine.SceneManagement;

public class SoundManager : Singleton<SoundManager>
{
    #region Fields

    [SerializeField]
    private AudioSource musicSource;

    [SerializeField]
    private AudioSource sfxSource;

    //For Menu Screens;
    [SerializeField]
    private AudioClip musicMenu;

    //For Gameplay
    [SerializeField]
    private AudioClip musicBattle;

    [SerializeField]
    private AudioClip soundVictory;

    [SerializeField]
    private AudioClip soundDefeat;

    [SerializeField]
    private AudioClip matchmakingMusic;

    [SerializeField]
    private AudioClip coinSound;

    /// <summary>
    /// These mirror whether the matching source's volume is zero; the toggles flip each flag
    /// together with its volume.
    /// </summary>
    private bool isMusicActive = true;
    private bool isSFXActive = true;

    #endregion

    #region Properties

    public bool IsMusicActive
    {
        get { return isMusicActive; }
    }

    public bool IsSFXActive
    {
        get { return isSFXActive; }
    }

    #endregion

    #region Unity Methods

    private void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled or destroyed manager no
        // longer reacts to scene loads.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Awake()
    {
        // The first manager lasts the session; a later scene's copy leaves it playing.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Any saved volume above zero counts as on, but a toggle writes only 1 or 0: a saved 0.5
        // plays at 0.5, drops to 0 on the next toggle, then rises to 1.
        musicSource.volume = LocalSaveData.LocalData.MusicVolume;
        sfxSource.volume = LocalSaveData.LocalData.SfxVolume;

        if (musicSource.volume == 0)
        {
            isMusicActive = false;
        }

        if (sfxSource.volume == 0)
        {
            isSFXActive = false;
        }
    }

    #endregion

    #region Core Methods

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!scene.name.Equals(SceneLoader.sceneGameplay) && !scene.name.Equals(SceneLoader.sceneGameplayTutorial))
        {
            // Moving between menu scenes keeps the menu track running instead of restarting it.
            if (musicSource.clip != musicMenu || !musicSource.isPlaying)
            {
                PlayMenuMusic();
            }
        }
        else
        {
            // On first play, whatever music is already playing is left as it is.
            if (!LocalGameData.GeneralData.FirstPlay)
            {
                musicSource.loop = true;
                musicSource.clip = matchmakingMusic;
                musicSource.Play();
            }
        }
    }

    #endregion

    #region Public Methods

    public void PlayMenuMusic()
    {
        musicSource.loop = true;
        musicSource.clip = musicMenu;
        musicSource.Play();
    }

    public void PlayMusic()
    {
        musicSource.loop = true;
        musicSource.clip = musicBattle;
        musicSource.Play();
    }

    public void PlayVictoryMusic()
    {
        // Result clips don't loop, so they play once and then the music stops.
        musicSource.clip = soundVictory;
        musicSource.loop = false;
        musicSource.Play();
    }

    public void PlayDefeatMusic()
    {
        musicSource.clip = soundDefeat;
        musicSource.loop = false;
        musicSource.Play();
    }

    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        // PlayOneShot's volume is scaled by the source volume, so with effects toggled off every
        // one-shot is silent.
        sfxSource.PlayOneShot(clip, volume);
    }

    public void PlayCoinSound(float volume = 1f)
    {
        sfxSource.PlayOneShot(coinSound, volume);
    }

    public void ToggleMusic()
    {
        isMusicActive = !isMusicActive;

        if (isMusicActive)
        {
            musicSource.volume = 1f;
        }
        else
        {
            musicSource.volume = 0f;
        }

        LocalSaveData.LocalData.MusicVolume = musicSource.volume;
    }

    public void ToggleSFX()
    {
        isSFXActive = !isSFXActive;

        if (isSFXActive)
        {
            sfxSource.volume = 1f;
        }
        else
        {
            sfxSource.volume = 0f;
        }

        LocalSaveData.LocalData.SfxVolume = sfxSource.volume;
    }

    #endregion
}
