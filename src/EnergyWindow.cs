/*
 * An energy dialog that logs an analytics event on open and shows the unlimited energy price.
 * While energy is recovering, it shows the time to the next unit and offers a rewarded ad when one
 * is ready. It ticks on GameTimer only while recovering and falls back to the idle state when the
 * recovering cooldown ends.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class EnergyWindow : MonoBehaviour
{
    [SerializeField] private WindowController windowController;
    [SerializeField] private Energy energy;
    [SerializeField] private TextMeshProUGUI timeText;
    [SerializeField] private GameObject energyAdButton;
    [SerializeField] private LocalizationParamsManager localizationParamsManager;
    [SerializeField] private TextMeshProUGUI unlimitedEnergyPriceText;
    
    [SerializeField] private AdEvent adEvent;
    [SerializeField] private AdManager adManager;
    [SerializeField] private AdReward adReward;

    private void OnEnable()
    {
        if (energy.Count > 0) {
            HappyAnalyticEvents.LogEvent("EnergyMenu:Click","EnergyMenu_Click", "");
        }
        else {
            HappyAnalyticEvents.LogEvent("EnergyMenu:NoEnergy","EnergyMenu_NoEnergy", "");
        }
        energy.RecoveringTime.OnEnded += EndRecoveringEnergy;
        
        // Read before the timer starts so the time text and ad button match the current state.
        SetEnergyState(energy.RecoveringTime.IsCoolingDown);

        unlimitedEnergyPriceText.text = energy.GetShoppingItem.priceString();
        
        if(energy.RecoveringTime.IsCoolingDown)
        {
            GameTimer.Register(UpdateRecoveringEnergyUI);
        }
    }

    private void OnDisable()
    {
        energy.RecoveringTime.OnEnded -= EndRecoveringEnergy;
        GameTimer.UnRegister(UpdateRecoveringEnergyUI);
    }

    private void UpdateRecoveringEnergyUI()
    {
        if (energy.RecoveringTime.IsCoolingDown)
        {
            // Same next-unit formula as EnergyBar: 1500.4 s left with 20-minute periods gives 300
            // s, shown as "05:00".
            var remainingTime = ((int)(energy.RecoveringTime.RemainingTime.TotalSeconds - 1) %
                                 (energy.Energy_Remote.RecoveringTime * 60) + 1);
            var time = System.TimeSpan.FromSeconds(remainingTime).ToString(@"mm\:ss");

            localizationParamsManager.SetParameterValue("Time", time);
        }
        else
        {
            EndRecoveringEnergy();
        }
    }

    private void EndRecoveringEnergy()
    {
        GameTimer.UnRegister(UpdateRecoveringEnergyUI);
        SetEnergyState(false);
    }

    private void SetEnergyState(bool state)
    {
        // The time text appears only in the World scene.
        timeText.gameObject.SetActive(state && LoadingManager.currentScene == GameScene.World);
        
        // The ad button needs recovery in progress, a ready ad and an allowed reward.
        energyAdButton.SetActive(state && adEvent.IsAdReady & adReward.CanWatch);
    }

    public void ShowAd()
    {
        // Closes the dialog before the ad starts.
        windowController.CloseWindow();
        adManager.ShowAd(adReward, "RecoverEnergy");
    }
}
