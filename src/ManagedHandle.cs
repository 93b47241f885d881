/*
 * Holds one Addressables operation handle and releases it when replaced or when Release is called;
 * the release only happens while the handle is valid.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;

/// <summary>
/// Capsules the process of releasing an operation handle
/// </summary>
public class ManagedHandle<TObject>
{
    AsyncOperationHandle<TObject> handle;
    public AsyncOperationHandle<TObject> Handle
    {
        get { return handle; }
        // Assigning a new handle first releases the current one.
        set { Release(); handle = value; }
    }

    public void Release()
    {
        if (handle.IsValid())
        {
            Addressables.Release<TObject>(handle);
        }
    }
}
