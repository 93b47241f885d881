// Stands in for the Unity engine: scenes. A scene is a builder that the host registers under the scene's name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene : IEquatable<Scene>
    {
        internal Scene(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }

        public string name { get; }

        public int handle { get; }

        public bool IsValid()
        {
            return handle != 0;
        }

        public bool Equals(Scene other)
        {
            return handle == other.handle;
        }

        public override bool Equals(object obj)
        {
            return obj is Scene other && Equals(other);
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    /// <summary>
    /// Loads the scenes that the host registered with <see cref="RegisterScene(string, Action)"/>. LoadScene loads in the
    /// next frame, as in Unity: it destroys every root object not kept by DontDestroyOnLoad, runs the scene's builder
    /// (objects made there get Awake/OnEnable when it returns), sets the active scene and raises sceneLoaded.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static Scene active;
        private static int nextHandle = 2;
        private static string pendingName;
        private static AsyncOperation pendingOperation;
        internal static float levelLoadTime;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Registers the builder of a scene; its build index is the order of registration (from 0).</summary>
        public static void RegisterScene(string name, Action builder)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index >= 0)
            {
                scenes[index] = new KeyValuePair<string, Action>(name, builder);
            }
            else
            {
                scenes.Add(new KeyValuePair<string, Action>(name, builder));
            }
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Request(sceneName);
        }

        private static void Request(string name)
        {
            if (name == null)
            {
                return;
            }
            if (scenes.FindIndex(s => s.Key == name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingName = name;
        }

        // Called by the loop at the start and at the end of each frame.
        internal static void RunPendingLoad()
        {
            if (pendingName == null)
            {
                return;
            }
            if (pendingOperation != null && !pendingOperation.allowSceneActivation)
            {
                return;
            }
            string name = pendingName;
            AsyncOperation operation = pendingOperation;
            pendingName = null;
            pendingOperation = null;
            LoadNow(name, LoadSceneMode.Single);
            if (operation != null)
            {
                operation.Finish();
            }
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Scene old = active;
            Life.UnloadScene();
            if (old.IsValid() && sceneUnloaded != null)
            {
                sceneUnloaded(old);
            }
            active = new Scene(name, nextHandle++);
            levelLoadTime = Time.time;
            Action builder = scenes[index].Value;
            Life.Build(() =>
            {
                if (builder != null)
                {
                    builder();
                }
            });
            if (activeSceneChanged != null)
            {
                activeSceneChanged(old, active);
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(active, mode);
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = default(Scene);
            pendingName = null;
            pendingOperation = null;
            levelLoadTime = 0f;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
