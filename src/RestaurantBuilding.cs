/*
 * Drives one map building. Its sibling position sets the key-card threshold, and the Addressables
 * label in its KitchenInfo decides whether content must be downloaded first. downloadStatus goes
 * from checking to pending or finished in Awake, and from pending through downloading to finished
 * or back to pending in DownloadDependencies. OnClick acts only in pending and finished, opening
 * the locked window or the upgrade scene. The first building also triggers the new-restaurant
 * popup through the chest-reward path.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class RestaurantBuilding : MonoBehaviour
{
    public enum DownloadStatus { checking, pending, downloading, finished }

    private int index;
    private int requiredKeyCards;
    /// <summary>
    /// The lock compares the reached level index, not a key count, with the threshold.
    /// </summary>
    private bool IsLocked => PlayerInfo.LevelIndex < requiredKeyCards;
    private DownloadStatus downloadStatus;

    [SerializeField] private Sprite sprite;
    [SerializeField] private Sprite restSprite_arabic;

    private Sprite RestSprite 
    {
        get 
        {
            if(LanguageInfo.isArabicLanguage  &&  restSprite_arabic!=null  &&  restSprite_arabic!=default(Sprite))
            {
                return restSprite_arabic;
            }
            return sprite;
        }
    }

    /// <summary>
    /// One key is shared by all buildings, not one per building.
    /// </summary>
    private bool HasGotNewWorldRestaurantReward
    {
        get => FileBasedPrefs.GetBool("HasGotNewWorldRestaurantReward", false);
        set => FileBasedPrefs.SetBool("HasGotNewWorldRestaurantReward", value);
    }

    [SerializeField] private GameObject upgradeObject;
    [SerializeField] private GameObject downloadButton;
    [SerializeField] private Image downloadProgressFill;
    [SerializeField] private TextMeshProUGUI requiredKeyCardsText;
    [SerializeField] private KitchenInfo kitchenInfo;
    [SerializeField] private UpgradingKitchenHolder upgradingKitchenHolder;
    [SerializeField] private PlayerInfo playerInfo;
    [SerializeField] private RestaurantWindowManager restaurantWindowManager;
    [SerializeField] private GameEvent OnChestRewardCollectedEvent;
    [SerializeField] private NewRestaurantWindowManager newRestaurantWindowManager;
    [SerializeField] private CurrentWorld currentWorld;

    private void Awake()
    {
        upgradeObject.SetActive(false);
        downloadButton.SetActive(false);
        downloadProgressFill.transform.parent.gameObject.SetActive(false);
        requiredKeyCardsText.transform.parent.gameObject.SetActive(false);

        // In world 1, sibling 1 needs 15 and any other sibling (index-1)*40, so 0 gives -40, 2
        // gives 40 and 3 gives 80. Later worlds add (world-1)*LevelList.count, so world 3, sibling
        // 2 needs 2*LevelList.count+80.
        index = transform.GetSiblingIndex();
        if (currentWorld.CurrentWorldNumber == 1)
            if (index == 1)
                requiredKeyCards = 15;
            else
                requiredKeyCards = (index - 1) * 40;
        else
            requiredKeyCards = (currentWorld.CurrentWorldNumber - 1) * LevelList.count + index * 40;

        if (index == 0)
        {
            // Fires once when the level index sits on the current world's first level. The flag is
            // cleared when this building wakes with the index one past a multiple of
            // LevelList.count, so the next world's start can fire again.
            if (!HasGotNewWorldRestaurantReward && PlayerInfo.LevelIndex == LevelList.count * (currentWorld.CurrentWorldNumber - 1))
            {
                OnChestRewardCollected();
                HasGotNewWorldRestaurantReward = true;
            }
            if (PlayerInfo.LevelIndex % LevelList.count == 1)
                HasGotNewWorldRestaurantReward = false;
        }

        Addressables.GetDownloadSizeAsync(kitchenInfo.DownloadLabel).Completed += handle => 
        {
            // Result 0 means nothing is left to download. A failed check leaves the status at
            // checking, so nothing is shown and clicks are ignored.
            if (handle.Status == AsyncOperationStatus.Succeeded)
                    if (handle.Result == 0)
                        OnDownloadFinished();
                    else
                    {
                        downloadStatus = DownloadStatus.pending;
                        downloadButton.SetActive(true);
                    }

            Addressables.Release(handle);
        };
    }

    private void OnEnable()
    {
        // Paired with OnDisable so a disabled building gets no reward callbacks and re-enabling
        // adds no second registration.
        OnChestRewardCollectedEvent.Register(OnChestRewardCollected);
    }

    private void OnDisable()
    {
        OnChestRewardCollectedEvent.UnRegister(OnChestRewardCollected);
    }

    public void OnClick()
    {
        // Clicks while checking or downloading match neither branch and do nothing.
        if (downloadStatus == DownloadStatus.pending)
        {
            StartCoroutine(DownloadDependencies());
            return;
        }
        if (downloadStatus == DownloadStatus.finished)
        {
            if (MapTutorialManager.IsTutorialRunning)
                return;

            if (IsLocked)
            {
                restaurantWindowManager.OpenRestaurantWindow(requiredKeyCards, RestSprite);
            }

            else
            {
                // The holder must carry this kitchen before the upgrade scene loads.
                upgradingKitchenHolder.KitchenInfo = kitchenInfo;
                LoadingManager.LoadScene(GameScene.Upgrade);
            }
        }
        
    }

    private IEnumerator DownloadDependencies()
    {
        downloadButton.SetActive(false);
        // Leaving pending first makes further clicks do nothing while the download runs; progress
        // is polled once per frame.
        downloadStatus = DownloadStatus.downloading;
        downloadProgressFill.fillAmount = 0;
        downloadProgressFill.transform.parent.gameObject.SetActive(true);

        var downloadHandle = Addressables.DownloadDependenciesAsync(kitchenInfo.DownloadLabel);
        while (!downloadHandle.IsDone)
        {
            downloadProgressFill.fillAmount = downloadHandle.GetDownloadStatus().Percent;
            yield return null;
        }
        if (downloadHandle.Status == AsyncOperationStatus.Succeeded)
            OnDownloadFinished();
        else
        {
            // A failed download returns to pending, so the button allows a retry.
            downloadStatus = DownloadStatus.pending;
            downloadButton.SetActive(true);
            downloadProgressFill.transform.parent.gameObject.SetActive(false);
        }
            
        Addressables.Release(downloadHandle);
    }

    private void OnDownloadFinished()
    {
        downloadStatus = DownloadStatus.finished;
        downloadProgressFill.transform.parent.gameObject.SetActive(false);
        requiredKeyCardsText.text = playerInfo.AllKeys + "/" + requiredKeyCards;
        requiredKeyCardsText.transform.parent.gameObject.SetActive(IsLocked);
        // Exactly one of the lock panel and the upgrade object becomes visible.
        upgradeObject.SetActive(!IsLocked);
    }

    private void OnChestRewardCollected()
    {
        // For sibling 0 in world 2 or later, the threshold equals the world's first level index,
        // so reaching it schedules the popup 1.4 seconds later. Invoke finds the method by name,
        // so renaming it breaks this.
        if (PlayerInfo.LevelIndex == requiredKeyCards)
            Invoke("OpenNewRestaurantWindow", 1.4f);
    }

    private void OpenNewRestaurantWindow()
    {
        newRestaurantWindowManager.OpenNewRestaurantWindow(RestSprite);
    }
}
