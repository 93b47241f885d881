/*
 * Starts loading a remote WorldItemInfoList through Addressables in Awake. Each request returns
 * the remote list once that load has finished successfully, and the local list otherwise. The
 * handle is released on destroy.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class WorldItemInfoListProvider : MonoBehaviour
{
    [SerializeField] private WorldItemInfoList worldItemInfoList_Local = default;

    [SerializeField] private AssetReferenceWorldItemInfoList worldItemInfoList_Remote_Ref = default;

    private ManagedHandle<WorldItemInfoList> worldItemInfoListHandle = new ManagedHandle<WorldItemInfoList>();

    private void Awake()
    {
        worldItemInfoListHandle.Handle = worldItemInfoList_Remote_Ref.LoadAssetAsync<WorldItemInfoList>();
    }

    public WorldItemInfoList GetWorldItemInfoList()
    {
        // A call made before the load completes gets the local list, even if the remote one
        // arrives later.
        if (worldItemInfoListHandle.Handle.IsDone)
        {
            if (worldItemInfoListHandle.Handle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                Debug.Log("WorldItemInfoListProvider: returning remote");
                return worldItemInfoListHandle.Handle.Result;
            }
        }

        Debug.Log("WorldItemInfoListProvider: returning local");
        return worldItemInfoList_Local;
    }

    private void OnDestroy()
    {
        worldItemInfoListHandle.Release();
    }
}
