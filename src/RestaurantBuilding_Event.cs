/*
 * Runs the same Addressables download flow as RestaurantBuilding for an event restaurant, with no
 * lock or reward. Awake checks the download size, and OnClick starts the download while pending or
 * opens the upgrade scene once finished. DownloadDependencies reports progress and ends in
 * finished or back in pending.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using System.Collections;

public class RestaurantBuilding_Event : MonoBehaviour
{
    [SerializeField] private KitchenInfo kitchenInfo;
    [SerializeField] private UpgradingKitchenHolder upgradingKitchenHolder;
    [SerializeField] private GameObject upgradeObject;
    [SerializeField] private GameObject downloadButton;
    [SerializeField] private Image downloadProgressFill;

    /// <summary>
    /// Reuses RestaurantBuilding's status enum and starts at checking, its first value.
    /// </summary>
    private RestaurantBuilding.DownloadStatus downloadStatus;

    private void Awake()
    {
        upgradeObject.SetActive(false);
        downloadButton.SetActive(false);
        downloadProgressFill.transform.parent.gameObject.SetActive(false);

        // A failed size check leaves the status "checking", so the building stays inactive.
        Addressables.GetDownloadSizeAsync(kitchenInfo.DownloadLabel).Completed += handle =>
        {
            // A size of 0 means the content is already local, so the building is ready at once.
            if (handle.Status == AsyncOperationStatus.Succeeded)
                if (handle.Result == 0)
                    OnDownloadFinished();
                else
                {
                    downloadStatus = RestaurantBuilding.DownloadStatus.pending;
                    downloadButton.SetActive(true);
                }

            Addressables.Release(handle);
        };
    }

    public void OnClick()
    {
        // Clicks while checking or downloading do nothing.
        if (downloadStatus == RestaurantBuilding.DownloadStatus.pending)
        {
            StartCoroutine(DownloadDependencies());
            return;
        }
        if (downloadStatus == RestaurantBuilding.DownloadStatus.finished)
        {
            // Set before loading so the upgrade scene gets this kitchen.
            upgradingKitchenHolder.KitchenInfo = kitchenInfo;
            LoadingManager.LoadScene(GameScene.Upgrade);
        }

    }

    private IEnumerator DownloadDependencies()
    {
        downloadButton.SetActive(false);
        // Leaving pending blocks repeat downloads; the fill is polled each frame.
        downloadStatus = RestaurantBuilding.DownloadStatus.downloading;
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
            // Failure returns to pending and shows the button again for a retry.
            downloadStatus = RestaurantBuilding.DownloadStatus.pending;
            downloadButton.SetActive(true);
            downloadProgressFill.transform.parent.gameObject.SetActive(false);
        }

        // Released after both success and failure, so the handle is not kept.
        Addressables.Release(downloadHandle);
    }

    private void OnDownloadFinished()
    {
        downloadStatus = RestaurantBuilding.DownloadStatus.finished;
        downloadProgressFill.transform.parent.gameObject.SetActive(false);
        upgradeObject.SetActive(true);
    }
}
