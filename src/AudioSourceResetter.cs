/*
 * Stops and disables every registered group source while a scene load runs, and re-enables them
 * once a scene has loaded. Re-enabling does not restart playback, so a stopped loop stays silent
 * until it is played again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Resetting the AudioSource when Load New scene
/// </summary>
[DisallowMultipleComponent]
public class AudioSourceResetter : MonoBehaviour
{
    void Awake()
    {
        LoadingCanvas.SceneLoadStarted += OnSceneLoadStarted;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Unsubscribing matters because the static events would otherwise keep calling this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        LoadingCanvas.SceneLoadStarted -= OnSceneLoadStarted;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoadStarted()
    {
        foreach (var audioSource in AudioEvent.audioSources.Values)
        {
            audioSource.Stop();
            audioSource.enabled = false;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        foreach (var audioSource in AudioEvent.audioSources.Values)
            audioSource.enabled = true;
    }
}
