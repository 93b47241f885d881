/*
 * Registers remote-config default values with Firebase Remote Config, fetches the server values
 * and pushes them into the RemoteConfigData holders from the settings. Firebase task continuations
 * may run off Unity's main thread, so the work that touches holders is queued with EnqueueAction
 * and run in Update. Plain holders are handled inside the Firebase continuation chain, while
 * Addressable holders are handled by a coroutine that first waits for the settings to load their
 * references and then for fetchStatus to leave pending. Both paths add to the shared defaults
 * dictionary, so the second SetDefaults call passes the combined set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace MonetizationTools
{
    [DisallowMultipleComponent]
    public class Firebase : MTSingleton<Firebase>
    {
        public bool firebaseInitialized = false;
        /// <summary>
        /// Stays pending until the fetch continuation reports; the Addressable coroutine blocks on
        /// it and only applies fetched values on succeeded.
        /// </summary>
        enum FetchStatus { pending, failed, succeeded }
        [NonSerialized]
        FetchStatus fetchStatus = FetchStatus.pending;

        /// <summary>
        /// The plain path runs first because it starts the dependency check and fetch that the
        /// Addressable coroutine later waits on.
        /// </summary>
        protected override void init()
        {
            Init_NonAddresssables();
            Init_Addressables();
        }
        void Init_NonAddresssables()
            {
                foreach (RemoteConfigData item in monetizationSettings.remoteConfigDataHolder)
                {
                    item.loadData();
                }
                // Inside this continuation only the messaging flag is set directly; all work on
                // holders and Remote Config defaults is handed to the main-thread queue.
                global::Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(fixTask =>
                {
                    if (fixTask.Exception == null)
                    {
                        global::Firebase.Messaging.FirebaseMessaging.TokenRegistrationOnInitEnabled = true;
                        EnqueueAction(() =>
                        {
                            monetizationSettings.remoteConfigDataHolder.ForEach(item =>
                            {
                                item.defaultValues.ToList().ForEach(pair =>
                                {
                                    // Null default values are skipped, so such keys never reach
                                    // SetDefaults.
                                    if (pair.Value != null)
                                        defaults.AddOrUpdate(pair.Key, pair.Value);
                                });
                            });
                            FirebaseRemoteConfig.SetDefaults(defaults);
                            firebaseInitialized = true;

                            // A zero cache expiration asks for fresh server values rather than
                            // values cached by an earlier fetch.
                            FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith((Task fbTask) =>
                            {

                                if (fbTask.Exception == null)
                                {
                                    // Succeeded is set whenever the task has no exception, but
                                    // fetched values are only activated when the task actually ran
                                    // to completion.
                                    fetchStatus = FetchStatus.succeeded;
                                    if (fbTask.Status == TaskStatus.RanToCompletion)
                                    {
                                        FirebaseRemoteConfig.ActivateFetched();
                                    }

                                    // Holders read the activated values on the main thread, one
                                    // frame or more after the fetch ends.
                                    EnqueueAction(() =>
                                    {

                                        monetizationSettings.remoteConfigDataHolder.ForEach(item => { 

                                            item.updateFromFirebase();
                                        });


                                    });
                                }
                                else
                                {
                                    // Failed still releases the Addressable coroutine, which then
                                    // sets its defaults but skips updateFromFirebase.
                                    fetchStatus = FetchStatus.failed;
                                }
                            });
                        });

                    }
                });
            }
            void Init_Addressables() 
            {     
                StartCoroutine(InitializeFromAddressablesCoroutine());
            }
            IEnumerator InitializeFromAddressablesCoroutine()
            {
                Debug.Log("Firebase: Waiting for MonetizationSettings to load Addressable RemoteConfigDatas...");
                yield return new WaitUntil(() => monetizationSettings.HasLoadedRemoteConfigDataRefs);
                Debug.Log("Firebase: loading Addressable RemoteConfigDatas...");

                foreach (RemoteConfigData item in monetizationSettings.remoteConfigDataHolder_Ref)
                {
                    item.loadData();
                }
                Debug.Log("Firebase: waiting for fetch to end...");
                yield return new WaitUntil(() => fetchStatus != FetchStatus.pending);
                Debug.Log("Firebase: fetching has finished! updating Addressable RemoteConfigDatas...");

                monetizationSettings.remoteConfigDataHolder_Ref.ForEach(item =>
                {
                    item.defaultValues.ToList().ForEach(pair =>
                    {
                        if (pair.Value != null)
                            defaults.AddOrUpdate(pair.Key, pair.Value);
                    });
                });
                // Defaults from both paths are in the dictionary by now, so this call covers plain
                // and Addressable keys together.
                FirebaseRemoteConfig.SetDefaults(defaults);
                if (fetchStatus == FetchStatus.succeeded)
                {
                    EnqueueAction(() =>
                    {
                        monetizationSettings.remoteConfigDataHolder_Ref.ForEach(item =>
                        {
                            item.updateFromFirebase();
                        });
                    });
                }
            }

            /// <summary>
            /// Shared between Firebase's continuation threads and the main thread; every access
            /// locks the queue object itself.
            /// </summary>
            Queue<Action> _actionQueue = new Queue<Action>();
            Dictionary<string, object> defaults = new Dictionary<string, object>();

            public void EnqueueAction(Action action)
            {
                lock (_actionQueue)
                {
                    _actionQueue.Enqueue(action);
                }
            }

            /// <summary>
            /// Drains the whole queue each frame; each action runs outside the lock, so an action
            /// that enqueues another neither deadlocks nor waits a frame, since the loop picks it
            /// up.
            /// </summary>
            private void Update()
            {
                while (QueueHasElements())
                {
                    Action action;
                    lock (_actionQueue)
                    {
                        action = _actionQueue.Dequeue();
                    }
                    action();
                }
            }

            private bool QueueHasElements()
            {
                lock (_actionQueue)
                {
                    return _actionQueue.Any();
                }
            }
        } 
}
