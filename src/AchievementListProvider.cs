/*
 * A persistent singleton that serves the achievement list. It prefers a copy loaded through
 * Addressables and falls back to an instantiated local copy. Loading starts in Awake and retries
 * by itself up to MAX_ATTEMPT times on failure. After that, each call to GetAchievementList made
 * while the load is finished but failed starts another load. Until a load succeeds, every caller
 * receives the local copy.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AchievementListProvider : MonoBehaviour
{
    public static AchievementListProvider Instance { get; private set; }
    ManagedHandle<AchievementList> achievementListHandle = new ManagedHandle<AchievementList>();

    [SerializeField] private AchievementList achievementList_Local;
    [SerializeField] private AssetReferenceAchievementList achievementList_Remote_Ref = null;

    private const int MAX_ATTEMPT = 3;
    [System.NonSerialized] private int attemptCount;

    private void Awake()
    {
        // A duplicate destroys only its component and returns before any load starts.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Debug.LogError("There are two instances of AchievementListProvider!");
            Destroy(this);
            return;
        }

        // Instantiating a ScriptableObject makes a copy, so runtime state such as
        // IsRecentlyUnlocked is set on the copy rather than on the project asset.
        achievementList_Local = Instantiate(achievementList_Local);
        DontDestroyOnLoad(gameObject);

        TryLoad();
    }

    private void TryLoad()
    {
        // Counts every load started, including those started from GetAchievementList.
        attemptCount++;

        achievementListHandle.Handle = Addressables.LoadAssetAsync<AchievementList>(achievementList_Remote_Ref);
        achievementListHandle.Handle.Completed += OnCompleted;
    }

    private void OnCompleted(AsyncOperationHandle<AchievementList> handle)
    {
        if (handle.Status == AsyncOperationStatus.Succeeded)
            return;

        // With MAX_ATTEMPT at 3, the first load plus two automatic retries run, and then retrying
        // stops.
        if (attemptCount < MAX_ATTEMPT)
            TryLoad();
    }

    public AchievementList GetAchievementList()
    {
        if (achievementListHandle.Handle.IsDone)
        {
            if (achievementListHandle.Handle.Status == AsyncOperationStatus.Succeeded)
            {
                Debug.Log("AchievementListProvider: returning remote");
                return achievementListHandle.Handle.Result;
            }
            else if(attemptCount >= MAX_ATTEMPT)
                TryLoad();
        }                
        
        Debug.Log("AchievementListProvider: returning local");
        return achievementList_Local;
    }


    private void OnDestroy()
    {
        achievementListHandle.Release();
    }
}
