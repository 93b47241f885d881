/*
 * Fills a cupcake collecting dialog from MainMenuCupcake when enabled: count text, fill bar, and
 * the storage and empty-slot numbers passed as localization parameters. Values are read once per
 * enable and are not updated while the dialog is open.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupcakeCollectingWindow : MonoBehaviour
{
    [SerializeField] private MainMenuCupcake mainMenuCupcake;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private Image fillAmountImage;
    [SerializeField] private LocalizationParamsManager descriptionLocalizationParamsManager;
    [SerializeField] private LocalizationParamsManager buttonTextLocalizationParamsManager;
    
    private void OnEnable()
    {
        SetCountText();
        SetFillAmount();
        SetDescriptionText();
        SetCollectButtonText();
    }
    
    private void SetCountText()
    {
        countText.text = mainMenuCupcake.GetCountText;
    }
    
    private void SetFillAmount()
    {
        // The float cast avoids integer division, so 12 of 15 gives 0.8 rather than 0.
        fillAmountImage.fillAmount = (float) mainMenuCupcake.Cupcake.Count / mainMenuCupcake.StorageCapacity;
    }

    private void SetDescriptionText()
    {
        descriptionLocalizationParamsManager.SetParameterValue("CupcakeStorage",
            mainMenuCupcake.StorageCapacity.ToString());
        // Empty slots are capacity minus count, for example 15 - 12 = 3; the button text below
        // uses the same value.
        descriptionLocalizationParamsManager.SetParameterValue("EmptySlots",
            (mainMenuCupcake.StorageCapacity - mainMenuCupcake.Cupcake.Count).ToString());
    }

    private void SetCollectButtonText()
    {
        buttonTextLocalizationParamsManager.SetParameterValue("Value",
            (mainMenuCupcake.StorageCapacity - mainMenuCupcake.Cupcake.Count).ToString());
    }
}
