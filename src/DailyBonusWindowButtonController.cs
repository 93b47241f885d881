/*
 * Sets the daily bonus window's buttons. The claim button reads the OK string once today is
 * claimed and the claim string before. The ad button appears only when it pays more than a plain
 * claim. Both refresh on enable and on every claim event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusWindowButtonController : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI claimButtonText;
    [SerializeField] I2.Loc.LocalizationParamsManager adButtonParam;
    [SerializeField] Button adButton;
    [SerializeField] GameEvent OnDailyBonusClaimed;
    [SerializeField] DailyBonusInfo dailyBonusInfo;
    [SerializeField] Ad_Remote ad_Remote;
    [SerializeField] I2.Loc.LocalizedString okString;
    [SerializeField] I2.Loc.LocalizedString claimString;
    [SerializeField] AdEvent adEvent;

    void OnEnable()
    {
        OnDailyBonusClaimed.Register(SetButtonText);

        SetAdButtonState();
        SetButtonText();
    }

    void OnDisable()
    {
        OnDailyBonusClaimed.UnRegister(SetButtonText);
    }

    public void SetButtonText()
    {
        claimButtonText.text = dailyBonusInfo.HasClaimed ? okString.ToString() : claimString.ToString();

        SetAdButtonState();
        // The multiplier fills the ad button text's "Value" parameter.
        adButtonParam.SetParameterValue("Value", ad_Remote.DailyBonusMultiplier.ToString(), true);
    }

    void SetAdButtonState()
    {
        // The ad button needs a ready ad, an unclaimed day, a multiplier above 1, a network
        // connection and no running map tutorial.
        adButton.gameObject.SetActive(adEvent.IsAdReady && !dailyBonusInfo.HasClaimed && ad_Remote.DailyBonusMultiplier > 1 &&
        Application.internetReachability != NetworkReachability.NotReachable && !MapTutorialManager.IsTutorialRunning);
    }
}
