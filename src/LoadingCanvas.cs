using System;
using UnityEngine;

/// <summary>
/// The loading screen. SceneLoadStarted is raised when a scene load begins, before the current
/// scene goes away, so sounds and effects can stop first.
/// </summary>
public class LoadingCanvas : MonoBehaviour
{
    public static event Action SceneLoadStarted;

    public static void RaiseSceneLoadStarted()
    {
        SceneLoadStarted?.Invoke();
    }
}
