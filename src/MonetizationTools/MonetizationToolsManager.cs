/*
 * Sets up the monetization tools once the first scene has loaded: a runtime hook gets or creates
 * the one manager object and runs Init. Init starts analytics, loads the settings asset from
 * Resources, then adds the Firebase and Shopping components to the manager's own object and
 * initializes them in that order. Other code reads settings and Initialized statically.
 */
using UnityEngine;
using System;

namespace MonetizationTools
{
    public class MonetizationToolsManager : MonoBehaviour
    {
        private static MonetizationToolsManager _instance;

        public static MonetizationSettings settings;

        private static bool initStarted = false;
        public static bool Initialized { get; private set; } = false;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnAfterSceneLoadRuntimeMethod()
        {
            MTDebug.Log<MonetizationToolsManager>("After first Scene loaded");
            Instance.Init();
        }
        public static MonetizationToolsManager Instance
        {
            get
            {
                // After the manager is destroyed this returns null, so no new manager object is
                // created while the application shuts down.
                if (applicationIsQuitting) 
                {
                    return null;
                }

                lock (_lock)
                {

                    if (_instance == null)
                    {

                        // An existing manager in the loaded scenes is reused; only when none
                        // exists is a new object made and kept across scene loads.
                        _instance = (MonetizationToolsManager)FindObjectOfType(typeof(MonetizationToolsManager));

                        // With more than one manager present, the error is logged and the first
                        // one found is returned without further checks.
                        if (FindObjectsOfType(typeof(MonetizationToolsManager)).Length > 1)
                        {
                            MTDebug.LogError("There should never be more than 1 " + typeof(MonetizationToolsManager));
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<MonetizationToolsManager>();

                            singleton.name = typeof(MonetizationToolsManager).ToString();

                            DontDestroyOnLoad(singleton);

                        }
                        else
                        {
                            MTDebug.Log(_instance.gameObject.name + " instance already created!");
                        }
                    }

                    return _instance;
                }
            }
        }

        private static bool applicationIsQuitting = false;
        private static object _lock = new object();

        public void OnDestroy()
        {
            applicationIsQuitting = true;
        }

        void Init()
        {
            if(initStarted)
            {
                MTDebug.LogError<MonetizationToolsManager>("Init called more than once!!!");
                return;
            }
            // Set before anything can fail, so a second call is always rejected even if this one
            // stopped at missing settings, leaving Initialized false.
            initStarted = true;

            // initialize analytics right away
            GameAnalyticsSDK.GameAnalytics.Initialize();

            settings = Resources.Load<MonetizationSettings>("Monetization Settings");
            if (settings == null)
            {
                MTDebug.LogError<MonetizationToolsManager>("Cannot find Monetization Settings asset!");
                return;
            }


            MTDebug.Log<MonetizationToolsManager>("initializing...");



            
            try
            {
                // Any exception from adding or initializing the Firebase component is swallowed so
                // that Shopping still gets initialized.
                gameObject.AddComponent<MonetizationTools.Firebase>().Init();
            }
            catch (Exception)
            {
            }
            // Shopping's init reads settings through Instance, so it must come after the settings
            // load and after this component is on the manager's object.
            gameObject.AddComponent<Shopping>().Init();

            Initialized = true;
        }
    }


}
