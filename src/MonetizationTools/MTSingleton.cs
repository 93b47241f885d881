/*
 * Base for components that sit on the MonetizationToolsManager object: Instance is found lazily
 * with GetComponent on that object, and Init logs and then calls the subclass's init. Subclasses
 * reach the shared settings through the manager's static settings field, which is null until the
 * manager has loaded it.
 */
using UnityEngine;
namespace MonetizationTools
{

    public abstract class MTSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected MonetizationSettings monetizationSettings
        {
            get
            {
                return MonetizationToolsManager.settings;
            }

        }
        protected abstract void init();
        private static T _instance;
        public static T Instance
        {
            get
            {
                // Instance required for the singleton pattern
                if (_instance == null)
                {

                    // If the component has not been added yet, this yields null, the error below
                    // is logged, and the next call looks again.
                    _instance = MonetizationToolsManager.Instance.GetComponent<T>();

                }
                // Return the instance

                if(_instance == null) {
                    MTDebug.LogError<T>("called before MonetizationToolsManager inittialization!");
                }
                return _instance;
            }
        }

        public void Init()
        {
            MTDebug.Log<T>("initializing...");
            init();// not an override of Awake()
        }
    }
}
