/*
 * Keeps the stored music and sound on/off settings and applies them as mute on the shared MUSIC
 * and SFX sources. An instance is created before the first scene loads and kept across scenes.
 * Start pushes the stored values through the setters, which create a missing group source and then
 * mute or unmute it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;

    public string groupNameSFX = "SFX";
    public string groupNameMusic = "MUSIC";

    protected AudioSource sourceSFX
    {
        get
        {
            if (!AudioEvent.audioSources.ContainsKey(groupNameSFX))
                return null;

            return AudioEvent.audioSources[groupNameSFX];
        }
    }
    protected AudioSource sourceMusic
    {
        get
        {
            if (!AudioEvent.audioSources.ContainsKey(groupNameMusic))
                return null;

            return AudioEvent.audioSources[groupNameMusic];
        }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnBeforeSceneLoad()
    {
        if (instance == null)
            new GameObject(typeof(AudioManager).ToString(), typeof(AudioManager));
    }

    /// <summary>
    /// On first use, creates the tagged MusicPlayer object with a source for this group; later
    /// groups get another AudioSource on that same object. Dictionary.Add throws on a key already
    /// present, so both setters call this only when their group has no source.
    /// </summary>
    void init(string groupName, AudioSource source)
    {
        GameObject audioManager_object = GameObject.FindGameObjectWithTag("MusicPlayer");
        if (audioManager_object == null)
        {
            audioManager_object = new GameObject();
            audioManager_object.tag = "MusicPlayer";
            audioManager_object.name = "MusicPlayer";
            audioManager_object.AddComponent<AudioSourceResetter>();
            AudioEvent.audioSources.Add(groupName, audioManager_object.AddComponent<AudioSource>());

            if (Application.isPlaying) DontDestroyOnLoad(audioManager_object);
        }
        else if (source == null) AudioEvent.audioSources.Add(groupName, audioManager_object.AddComponent<AudioSource>());

    }

    [HideInInspector]
    public bool isMusic_on
    {
        get { return PlayerPrefsX.GetBool("isMusic_on", true); }
        set
        {
            if (sourceMusic == null)
                init(groupNameMusic, sourceMusic);

            PlayerPrefsX.SetBool("isMusic_on", value);
            sourceMusic.mute = !isMusic_on;
        }
    }
    [HideInInspector]
    public bool isSound_on
    {
        get { return PlayerPrefsX.GetBool("isSound_on", true); }
        set
        {
            if (sourceSFX == null)
                init(groupNameSFX, sourceSFX);

            PlayerPrefsX.SetBool("isSound_on", value);
            sourceSFX.mute = !isSound_on;
        }
    }

    void Start()
    {
        // Assigning each property to itself runs its setter, which creates the sources if needed
        // and applies the saved mute state at startup.
        isMusic_on = isMusic_on;
        isSound_on = isSound_on;
    }
    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }


    void Awake()
    {
        // The first instance wins; any later AudioManager, such as one placed in a scene, destroys
        // its own object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
            Destroy(this.gameObject);
    }



}
