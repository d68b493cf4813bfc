/*
 * Keeps one persistent audio object reachable through the static Instance, whose static helpers
 * drive a music source and an effects source. Volumes come from Settings at start, music is muted
 * while EventsManager reports a pause, and the first music track starts whenever the Garage scene
 * loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    bool ForceDisableMusic;

    public AudioSource musicSource, sfxSource;
    private static AudioManager audioManager;
    public static AudioManager Instance;

    public AudioResources audioResources;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Assigned on every Awake, so the most recently awakened copy becomes the one that all the
        // static helpers use.
        Instance = this;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnEnable()
    {
        // Reads EventsManager.Instance here, so that manager must already have run its Awake when
        // this object is enabled.
        EventsManager.Instance.onGamePaused += Instance.GamePaused;
        EventsManager.Instance.onGameUnpaused += Instance.GameUnpaused;
    }

    private void OnDisable()
    {
        EventsManager.Instance.onGamePaused -= Instance.GamePaused;
        EventsManager.Instance.onGameUnpaused -= Instance.GameUnpaused;
    }

    // Use this for initialization
    void Start()
    {
        AdjustMusicVolume(Settings.Instance.audioVolume);
        AdjustSFXVolume(Settings.Instance.sfxVolume);
    }

    void GamePaused()
    {
        // Muting rather than pausing keeps the track position, and GameUnpaused lifts the mute
        // again.
        Instance.musicSource.mute=true;
    }

    void GameUnpaused()
    {
        Instance.musicSource.mute = false;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        if (scene.name == "Garage")
            PlayMusic();
    }


    public static void PlayMusic()
    {
        if (Instance.ForceDisableMusic)
            return;
        
        // Starts a track only when none is playing, so loading the Garage again does not restart
        // music that is already running.
        if (Instance && !Instance.musicSource.isPlaying)
        {
            Instance.musicSource.clip = Instance.audioResources.musicTracks[0];
            Instance.musicSource.Play();
        }
    }

    public static void AdjustSFXVolume(float _volume)
    {
        if (Instance)
        {
            Instance.sfxSource.volume = _volume;
        }
    }

    public static void AdjustMusicVolume(float _volume)
    {
        if (Instance.ForceDisableMusic)
            return;
        
        if (Instance)
        {
            Instance.musicSource.volume = _volume;
        }
    }

    public static void CoinCollected()
    {
        if (Instance)
            Instance.sfxSource.PlayOneShot(Instance.audioResources.collectableSFX[0]);
    }
}
