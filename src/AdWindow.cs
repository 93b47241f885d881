/*
 * Offer window that fills its image and texts from the AdWindowEvent's current data each time it
 * is enabled. On confirm it closes itself and requests the ad through AdManager.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdWindow : MonoBehaviour
{
    [SerializeField] WindowController windowController;
    [SerializeField] Image image;
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI freeCurrencyText;
    [SerializeField] AdWindowEvent adWindowManager;
    [SerializeField] AdManager adManager;


    void OnEnable()
    {
        SetUI(adWindowManager.CurrentAdUIData);
    }

    void SetUI(AdWindowEvent.AdUIData ad)
    {
        image.sprite = ad.Sprite;
        // LocalizedString values are converted implicitly to string when assigned.
        titleText.text = ad.TitleText;
        freeCurrencyText.text = ad.FreeCurrencyText;
    }
    
    public void ShowAd()
    {
        windowController.CloseWindow();
        
        // The analytics name follows the reward type, e.g. "AdWindow_Gem".
        adManager.ShowAd(adWindowManager.AdReward, $"AdWindow_{adWindowManager.AdReward.Type}");
    }
}
