/*
 * A cupcake window variant of CupcakeView. It shows count and capacity through localization
 * parameters, the storage upgrade price and preview, and enables collecting only when the cooldown
 * is over.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupcakeWindow : CupcakeView
{
    [SerializeField] private Button collectButton;
    [SerializeField] private Button upgradeButton;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI upgradeDescription;
    [SerializeField] private GameObject upgradeDetails;
    [SerializeField] private TextMeshProUGUI storageText_Current;
    [SerializeField] private TextMeshProUGUI storageText_AfterUpgrade;
    [SerializeField] private LocalizationParamsManager countLocalizationParamsManager;
    [SerializeField] private LocalizationParamsManager collectButtonLocalizationParamsManager;
    [SerializeField] private LocalizedString upgradeStorageText;
    [SerializeField] private LocalizedString fullyUpgradedStorageText;
    
    /// <summary>
    /// Replaces the base count text. Because upgrades also call it through OnStorageUpgraded, the
    /// storage section refreshes after each count change or upgrade.
    /// </summary>
    protected override void SetCountText()
    {
        countLocalizationParamsManager.SetParameterValue("CurrentValue", mainMenuCupcake.Cupcake.Count.ToString());
        countLocalizationParamsManager.SetParameterValue("MaxValue", mainMenuCupcake.StorageCapacity.ToString());
        
        SetStorageState();
    }

    protected override void SetCollectText()
    {
        // The count parameter holds free slots, which is capacity minus current count.
        collectButtonLocalizationParamsManager.SetParameterValue("Count",
            (mainMenuCupcake.StorageCapacity - mainMenuCupcake.Cupcake.Count).ToString());
    }

    private void SetStorageState()
    {
        priceText.text = mainMenuCupcake.StorageUpgradeCost().ToString();
        // The upgrade button and details are hidden once capacity reaches the remote maximum.
        upgradeButton.gameObject.SetActive(!mainMenuCupcake.IsMaxStorage);
        upgradeDetails.SetActive(!mainMenuCupcake.IsMaxStorage);
        
        if (!mainMenuCupcake.IsMaxStorage)
        {
            upgradeDescription.text = upgradeStorageText.ToString();
            storageText_Current.text = mainMenuCupcake.StorageCapacity.ToString();
            // The preview adds 5, the same step MainMenuCupcake applies on purchase, so 15 becomes
            // 20.
            storageText_AfterUpgrade.text = (mainMenuCupcake.StorageCapacity + 5).ToString();
        }
        else
        {
            upgradeDescription.text = fullyUpgradedStorageText.ToString();
        }
    }

    protected override void SetCollectableState()
    {
        // Interactable exactly when the cooldown is over; a full storage is handled inside
        // MainMenuCupcake.Collect.
        collectButton.interactable = !mainMenuCupcake.CoolDown.IsCoolingDown;
    }
}
