/*
 * Base for audio assets that play through one AudioSource per named group. Every event and the
 * AudioManager share the static group-to-source map, so events with the same groupName share a
 * source.
 */
using NaughtyAttributes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AudioEvent : ScriptableObject
{
    public enum PlayTypes { Loop, OneShot };

    [SerializeField] protected PlayTypes playType = PlayTypes.OneShot;

    public string groupName = "SFX";

    [Range(0f, 1f)]
    public float volume = 1f;

    public bool RandomVolume;
    [MinMaxSlider(0f, 1f)]
    public Vector2 RandomRange = new Vector2(0.2f, 0.7f);

    public static Dictionary<string, AudioSource> audioSources = new Dictionary<string, AudioSource>();

    protected AudioSource source
    {
        get
        {
            if (!audioSources.ContainsKey(groupName))
                return null;
           
            return audioSources[groupName];
        }
    }

    public abstract void Play();
    public abstract void Stop();

    IEnumerator DelayedPlay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Play();
    }

    /// <summary>
    /// The delay runs as a coroutine on caller, so it ends without playing if the caller's object
    /// is disabled or destroyed first.
    /// </summary>
    public void Play(MonoBehaviour caller, float delay)
    {
        caller.StartCoroutine(DelayedPlay(delay));
    }
}
