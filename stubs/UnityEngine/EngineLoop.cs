// Stands in for the Unity engine: the player loop, driven by the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop, which the host drives instead of Unity's player:
    /// <list type="bullet">
    /// <item>Register scenes with <see cref="SceneManager.RegisterScene(string, Action)"/> and assets with
    /// <see cref="AssetTable.Register(string, Object)"/>, then call <see cref="Start"/>: it runs the
    /// [RuntimeInitializeOnLoadMethod] methods (BeforeSceneLoad, then loads <see cref="FirstScene"/>, then AfterSceneLoad).</item>
    /// <item><see cref="Step"/> advances one frame of simulated time: Start of new behaviours, due Invokes, FixedUpdate, Update, coroutines,
    /// LateUpdate, end of frame, deferred Destroy, a pending scene load and finished asynchronous operations.</item>
    /// <item><see cref="Build"/> runs code that makes objects and sets their fields before Awake/OnEnable, as a scene load does.</item>
    /// <item><see cref="CreatePrefab"/> makes a prefab asset: an object outside every scene that only Instantiate brings to life.</item>
    /// <item><see cref="Reset"/> destroys everything and clears the engine's state, for a fresh start in the same process.</item>
    /// </list>
    /// Exceptions thrown by the game's messages are logged and kept in <see cref="Exceptions"/>, and the loop goes on, as in Unity.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>The scene that <see cref="Start"/> loads; null or empty loads none.</summary>
        public static string FirstScene { get; set; }

        /// <summary>The exceptions that the game's code threw inside messages, coroutines and callbacks since the last Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        internal static void ReportException(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        public static void Start()
        {
            List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> methods = FindInitializers();
            foreach (RuntimeInitializeLoadType phase in new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded, RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad })
            {
                RunInitializers(methods, phase);
            }
            if (!string.IsNullOrEmpty(FirstScene))
            {
                SceneManager.LoadNow(FirstScene, LoadSceneMode.Single);
            }
            RunInitializers(methods, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        private static List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> FindInitializers()
        {
            List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> result = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
            string engine = typeof(EngineLoop).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only scripts, as in Unity: the assemblies built against the engine.
                if (!Array.Exists(assembly.GetReferencedAssemblies(), r => r.Name == engine))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type type in types)
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a != null && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                        {
                            result.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, a.loadType));
                        }
                    }
                }
            }
            return result;
        }

        private static void RunInitializers(List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> methods, RuntimeInitializeLoadType phase)
        {
            foreach (KeyValuePair<MethodInfo, RuntimeInitializeLoadType> m in methods)
            {
                if (m.Value == phase)
                {
                    Messages.Call(null, m.Key, null);
                }
            }
        }

        /// <summary>Advances one frame of the given simulated (unscaled) seconds.</summary>
        public static void Step(float seconds)
        {
            SceneManager.RunPendingLoad();
            Time.Advance(seconds);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Life.behaviours.ToArray())
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            Invokes.Run();
            Send("FixedUpdate");
            Send("Update");
            Coroutines.Run(false);
            Send("LateUpdate");
            Coroutines.Run(true);
            Life.RunPendingDestroys();
            Input.Reset();
            SceneManager.RunPendingLoad();
            AsyncOperations.Run();
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour mb in Life.behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, message);
                }
            }
        }

        /// <summary>Advances frames of frameDelta seconds until the given simulated seconds have passed.</summary>
        public static void Run(float seconds, float frameDelta = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameDelta));
            for (int i = 0; i < frames; i++)
            {
                Step(frameDelta);
            }
        }

        /// <summary>Advances frames until the condition holds (checked before each frame); false if maxSeconds passed first.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float frameDelta = 1f / 30f)
        {
            float passed = 0f;
            while (!condition())
            {
                if (passed >= maxSeconds)
                {
                    return false;
                }
                Step(frameDelta);
                passed += frameDelta;
            }
            return true;
        }

        /// <summary>Runs code that makes objects; their Awake and OnEnable run when it returns, after it has set their fields.</summary>
        public static void Build(Action build)
        {
            Life.Build(build);
        }

        /// <summary>Makes a prefab asset: it is in no scene, gets no messages and is not found; Instantiate makes live copies.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour, as when the app goes to or returns from the background.</summary>
        public static void SetPaused(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationFocus(focused) to every live behaviour.</summary>
        public static void SetFocus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
        }

        internal static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour mb in Life.behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, message, argument);
                }
            }
        }

        /// <summary>Destroys every object and clears scenes, assets, PlayerPrefs in memory, time, input and the engine's events.</summary>
        public static void Reset()
        {
            Life.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            AsyncOperations.Reset();
            SceneManager.Reset();
            AssetTable.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            Screen.Reset();
            Input.Reset();
            Time.Reset();
            Random.InitState(0);
            EventSystems.EventSystem.current = null;
            exceptions.Clear();
            FirstScene = null;
        }
    }

    /// <summary>The simulated clock that EngineLoop.Step advances.</summary>
    public static class Time
    {
        private static float scale = 1f;
        private static double scaledTotal;
        private static double unscaledTotal;

        public static float time
        {
            get { return (float)scaledTotal; }
        }

        public static float deltaTime { get; private set; }

        public static float unscaledTime
        {
            get { return (float)unscaledTotal; }
        }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTotal; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - SceneManager.levelLoadTime; }
        }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0f)
                {
                    throw new ArgumentException("Time.timeScale can't be negative");
                }
                scale = value;
            }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTotal += seconds;
            deltaTime = seconds * scale;
            scaledTotal += (double)seconds * scale;
        }

        internal static void Reset()
        {
            scale = 1f;
            scaledTotal = 0d;
            unscaledTotal = 0d;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
