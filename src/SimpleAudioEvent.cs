/*
 * Plays one clip on its group's shared source and creates that source on demand. Loop mode sets
 * the clip as the source's own clip, while one-shot mode layers it with PlayOneShot.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(menuName = "AudioEvents/Simple")]
public class SimpleAudioEvent : AudioEvent
{
    public AudioClip clip;

    void init()
    {
        GameObject audioManager_object = GameObject.FindGameObjectWithTag("MusicPlayer");
        if (audioManager_object == null)
        {
            audioManager_object = new GameObject();
            audioManager_object.tag = "MusicPlayer";
            audioManager_object.name = "MusicPlayer";
            audioManager_object.AddComponent<AudioSourceResetter>();
            audioSources.Add(groupName, audioManager_object.AddComponent<AudioSource>());

            if (Application.isPlaying) DontDestroyOnLoad(audioManager_object);
        }
        else if (source == null) audioSources.Add(groupName, audioManager_object.AddComponent<AudioSource>());
    }

    [Button("Play")]
    void PlayInEditor()
    {
        Play();
    }

    public override void Play()
    {
        if (clip == null) return;
        if (source == null)
        {
            init();
        }

        if (playType == PlayTypes.Loop)
            source.loop = true;
        else source.loop = false;

        // Volume is set on the shared source, so it also changes whatever else that group is
        // playing.
        source.volume = volume;

        if (playType == PlayTypes.Loop)
        {
            // A repeated Play of the clip that is already looping leaves it running instead of
            // restarting it.
            if (source.isPlaying && source.clip == clip)
                return;

            source.clip = clip;
            source.Play();
        }
        else if (playType == PlayTypes.OneShot)
        {
            // Sources are disabled during scene loads, so one-shots requested then are skipped.
            if (!source.enabled)
                return;

            source.PlayOneShot(clip);
        }
    }

    public override void Stop()
    {
        // One-shot events stop the whole group source. Loop events stop it only while it still
        // holds their clip, so they don't cut another event's music.
        if (source != null)
            if (playType == PlayTypes.OneShot || source.clip == clip)
                source.Stop();
    }
}
