using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

/// <summary>
/// Plays named clips through separate sources for effects, music, cash and power-ups, and sets
/// mixer volumes. Static members use the first instance.
/// </summary>
public class SoundManager : MonoBehaviour {

    public AudioClip[] sounds;
    public AudioClip[] music;

    AudioSource sfxAudioSource;
    AudioSource musicAudioSource;
    AudioSource cashRegisterAudioSource;
    AudioSource powerUpFXAudioSource;

    public AudioMixer masterMixer;
    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot unpaused;

    public static string buttonPressedAudio = "ButtonPress";
    public static string carUnlockAudio = "CarUnlock";
    public static string cashRegisterAudio = "CashRegister";
    public static string carCrashAudio = "CarCrash_2";
    public static string wooshAudio = "Woosh";
    public static string bonusSound = "BonusSound";
    public static string slowMotionSound = "SlowMotion2";
    public static string coinHit = "CoinHit";
    public static string rimChangeAudio = "RimChange";
    public static string sprayAudio = "Spray";
    public static string ticktockAudio = "TickTock";

    public static string starHitAudio = "StarHit";
    public static string carHornAudio = "CarHorn";
    public static string carBoostAudio = "CarBoosting";
    public static string truckHornAudio = "TruckHorn";


    public static string introLoopAudio = "GameIntro";
    public static string gameLoopAudio = "GameMusic2";

    public static SoundManager instance;

    void Awake() {
        // Only the first SoundManager becomes the instance. Later ones still set up their own
        // sources but are never used by the static calls.
        if (!instance)
            instance = this;

        sfxAudioSource = transform.Find("SoundFXPlayer").GetComponent<AudioSource>();
        musicAudioSource = transform.Find("MusicPlayer").GetComponent<AudioSource>();
        cashRegisterAudioSource = transform.Find("CashRegisterPlayer").GetComponent<AudioSource>();
        powerUpFXAudioSource = transform.Find("PowerUpFXPlayer").GetComponent<AudioSource>();
    }



    public static void PlayBonusSfx(string sfxName) {
        if (instance == null) {
            Debug.LogWarning("Attempt to play a sound with no SoundManager in the scene");
            return;
        }
        instance.PlaySound(sfxName, instance.sounds, instance.powerUpFXAudioSource);
    }

    /// <summary>
    /// Plays sound effect according to its name
    /// </summary>
    /// <param name="sfxName">Exact name of the sound effect file</param>
    public static void PlaySfx(string sfxName) {
        if (instance == null) {
            Debug.LogWarning("Attempt to play a sound with no SoundManager in the scene");
            return;
        }
        instance.PlaySound(sfxName, instance.sounds, instance.sfxAudioSource);
    }

    /// <summary>
    /// Makes snapshot transition according to time scale of the game
    /// </summary>
    public static void LowPass() {
        // A time scale of 0 is treated as paused and moves the mixer to the paused snapshot.
        if (Time.timeScale == 0) {
            instance.paused.TransitionTo(0.01f);
        } else {
            instance.unpaused.TransitionTo(0.01f);
        }
    }

    /// <summary>
    /// Plays cash register sound effect according to its name
    /// </summary>
    /// <param name="cashRegisterSound">Exact name of the cash sound effect file</param>
    public static void PlayCashSfx(string cashRegisterSound) {
        if (instance == null) {
            Debug.LogWarning("Attempt to play a sound with no cashRegisterAudioSource in the scene");
            return;
        }
        instance.PlaySound(cashRegisterSound, instance.sounds, instance.cashRegisterAudioSource);
    }

    /// <summary>
    /// Sets the Sound effect level with the parameter of sfxLvl
    /// </summary>
    /// <param name="sfxLvl">Volume of the sound effects. Limits are -80 dB and 20dB</param>
    public static void SetSfxLvl(float sfxLvl) {
        // "sfxVol" must be an exposed parameter of masterMixer.
        instance.masterMixer.SetFloat("sfxVol", sfxLvl);
    }

    /// <summary>
    /// Sets the Music level with the parameter of musicLvl
    /// </summary>
    /// <param name="musicLvl">Volume of the music. Limits are -80 dB and 20dB</param>
    public static void SetMusicLvl(float musicLvl) {
        instance.masterMixer.SetFloat("musicVol", musicLvl);
    }

    public static void SetEngineLvl(float engineLvl) {
        instance.masterMixer.SetFloat("engineVol", engineLvl);
    }

    public static void PlaySfx(AudioClip clip) {
        instance.PlaySound(clip, instance.sfxAudioSource);
    }


    public static void PlayMusic(string trackName) {
        if (instance == null) {
            Debug.LogWarning("Attempt to play a sound with no SoundManager in the scene");
            return;
        }
        instance.PlaySound(trackName, instance.music, instance.musicAudioSource);
    }



    /// <summary>
    /// Pauses the music of the game
    /// </summary>
    /// <param name="fadeTime">The duration to fade the music before pausing. If 0 pauses instantly</param>
    public static void PauseMusic(float fadeTime) {
        if (fadeTime > 0) {
            instance.StartCoroutine(instance.FadeMusicOut(fadeTime));
        } else {
            // Pause keeps the playback position, so UnpauseMusic continues from the same point.
            instance.musicAudioSource.Pause();
        }
    }


    /// <summary>
    /// Unpauses the music of the game
    /// </summary>
    public static void UnpauseMusic() {
        instance.musicAudioSource.Play();
    }

    private void PlaySound(string soundName, AudioClip[] pool, AudioSource audioOut) {
        // Finds the first clip with a matching name. Each new Play on a source cuts off the clip
        // that was playing.
        foreach (AudioClip clip in pool) {
            if (clip.name == soundName) {
                PlaySound(clip, audioOut);
                return;
            }
        }
        Debug.LogWarning("No sound clip found with name " + soundName);
    }
    public static void StopBonusSfx() {
        instance.powerUpFXAudioSource.Stop();
    }

    public static void PauseBonusSfx() {
        

        instance.powerUpFXAudioSource.Pause();
    }

    public static void UnpauseBonusSfx() {
        instance.powerUpFXAudioSource.UnPause();
    }

    private void PlaySound(AudioClip clip, AudioSource audioOut) {
        audioOut.clip = clip;
        audioOut.Play();
    }

    private IEnumerator FadeMusicOut(float time) {
        var startVol = musicAudioSource.volume;
        var startTime = Time.realtimeSinceStartup;

        while (true) {
            // Uses real time, so the fade still runs while the time scale is 0. The volume is put
            // back after the pause, so UnpauseMusic plays at the old level.
            var t = (Time.realtimeSinceStartup - startTime) / time;

            if (t < 1.0f) {
                musicAudioSource.volume = (1.0f - t) * startVol;
            } else {
                break;
            }
            yield return 0;
        }

        musicAudioSource.Pause();
        musicAudioSource.volume = startVol;
    }

    /// <summary>
    /// If the duration neglected plays coin hit sound constantly during that time
    /// </summary>
    /// <param name="time">Duration of the sound effect</param>
    public static void PlayCoinWithTime(float time) {
        instance.StartCoroutine(instance.PlayCoinHit(time));
    }

    private IEnumerator PlayCoinHit(float time) {
        // Plays one hit every 0.1 s. For example, 0.75 s gives 8 hits, since i runs from 0 to 7.
        for (int i = 0; i < (time / 0.1f); i++) {
            SoundManager.PlaySfx(coinHit);
            yield return new WaitForSeconds(0.1f);
        }
        yield break;
    }



}
