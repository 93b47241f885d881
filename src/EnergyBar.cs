/*
 * An energy HUD that shows either the count with a time to the next unit, or the remaining
 * unlimited time with a different sprite. Start picks the initial state and may queue a
 * notification or a loss animation. The cooldown events then switch states, and GameTimer ticks
 * refresh the text until each cooldown ends.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    [SerializeField] private Energy energy;
    [SerializeField] private Animator animator;
    [SerializeField] private Image image;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private TextMeshProUGUI recoveringTimeText;
    [SerializeField] private Sprite sprite;
    [SerializeField] private Sprite unlimitedSprite;
    [SerializeField] private Transform countNormalTransform;
    [SerializeField] private Transform countRecoveringTransform;
    [SerializeField] private LocalNotification_RemoteConfigData notif_remote;
    
    private void Start()
    {
        if(energy.UnlimitedTime.IsCoolingDown)
        {
            StartUnlimitedEnergy();
        }
        else if (energy.RecoveringTime.IsCoolingDown)
        {
            StartRecoveringEnergy();
        }
        else
        {
            SetRecoveringEnergyState(false);
        }

        // Queues the energy notification only when recovery will take at least NotifLimit periods;
        // with NotifLimit 3 and 20-minute periods, that means 60 minutes or more.
        if(!(energy.RecoveringTime.RemainingTime < 
           TimeSpan.FromMinutes(energy.Energy_Remote.NotifLimit * energy.Energy_Remote.RecoveringTime)))
        {
            notif_remote.OptionalNotif_Add(energy.CalculateEnergyTime);
        }

        // After a lost kitchen level, plays the loss animation unless energy is unlimited or
        // already full.
        if (LoadingManager.previousScene == GameScene.Kitchen || LoadingManager.previousScene == GameScene.Kitchen_Event_1)
        {
            if (LevelResultManager.resultState == LevelResultManager.ResultState.Lose)
            {
                if(!energy.UnlimitedTime.IsCoolingDown && energy.Count < 5)
                {
                    animator.gameObject.SetActive(true);
                    animator.Play("Energy_Lose");
                }
            }
        }
    }

    private void OnEnable()
    {
        // Energy.StartUnlimitedEnergy ends recovery first, so OnEnded restores the normal layout
        // before the unlimited sprite is set.
        energy.RecoveringTime.OnStarted += StartRecoveringEnergy;
        energy.RecoveringTime.OnEnded += EndRecoveringEnergy;
        energy.UnlimitedTime.OnStarted += StartUnlimitedEnergy;
        energy.RecoveringTime.OnTimeChanged += UpdateUI;
    }
    
    private void OnDisable()
    {
        energy.RecoveringTime.OnStarted -= StartRecoveringEnergy;
        energy.RecoveringTime.OnEnded -= EndRecoveringEnergy;
        energy.UnlimitedTime.OnStarted -= StartUnlimitedEnergy;
        energy.RecoveringTime.OnTimeChanged -= UpdateUI;
    }
    
    private void StartRecoveringEnergy()
    {
        SetRecoveringEnergyState(true);
        GameTimer.Register(UpdateRecoveringEnergyUI);
    }

    private void UpdateRecoveringEnergyUI()
    {
        if (energy.RecoveringTime.IsCoolingDown)
        {
            // Time to the next unit: with 1200 s periods and 1500.4 s left, (int)1499.4 = 1499,
            // 1499 % 1200 = 299, and adding one gives 300, shown as "05:00". Subtracting one first
            // and adding it back after makes exact multiples show a full period instead of zero.
            var remainingTime = ((int)(energy.RecoveringTime.RemainingTime.TotalSeconds - 1) %
                                 (energy.Energy_Remote.RecoveringTime * 60) + 1);
            
            SetRecoveringTimeText(TimeSpan.FromSeconds(remainingTime).ToString(@"mm\:ss"));

            // Reaching a full period means a unit has just come back, so the count is refreshed
            // and the recover animation is replayed from its start.
            if (((int)(energy.RecoveringTime.RemainingTime.TotalSeconds - 1) %
                (energy.Energy_Remote.RecoveringTime * 60) + 1) == 
                (energy.Energy_Remote.RecoveringTime * 60))
            {
                SetCountText(energy.GetCountText);
                
                animator.gameObject.SetActive(true);
                animator.Play("Energy_Recover", -1, 0);
            }
        }
        else
        {
            // The last unit has recovered: plays the animation once more and leaves the recovering
            // layout.
            animator.gameObject.SetActive(true);
            animator.Play("Energy_Recover", -1, 0);
            EndRecoveringEnergy();
        }
    }

    private void EndRecoveringEnergy()
    {
        GameTimer.UnRegister(UpdateRecoveringEnergyUI);
        SetRecoveringEnergyState(false);
    }

    private void StartUnlimitedEnergy()
    {
        SetSprite(unlimitedSprite);
        GameTimer.Register(UpdateUnlimitedEnergyUI);
    }
    
    private void UpdateUnlimitedEnergyUI()
    {
        if (energy.UnlimitedTime.IsCoolingDown)
        {
            SetCountText(energy.UnlimitedTime.GetText);
        }
        else
        {
            EndUnlimitedEnergy();
        }
    }

    private void EndUnlimitedEnergy()
    {
        GameTimer.UnRegister(UpdateUnlimitedEnergyUI);
        SetSprite(sprite);
        SetCountText(energy.GetCountText);
    }

    private void SetRecoveringEnergyState(bool state)
    {
        recoveringTimeText.gameObject.SetActive(state);

        if (state)
        {
            // The count moves to a second anchor while the recovery timer is visible beside it.
            countText.transform.position = countRecoveringTransform.position;
        }
        else
        {
            countText.transform.position = countNormalTransform.position;
        }
        
        SetCountText(energy.GetCountText);
    }
    
    private void SetCountText(string str)
    {
        countText.text = str;
    }

    public void SetRecoveringTimeText(string str)
    {
        recoveringTimeText.text = str;
    }

    private void SetSprite(Sprite sprite)
    {
        image.sprite = sprite;
    }

    private void UpdateUI()
    {
        SetCountText(energy.GetCountText);
        // Runs on OnTimeChanged, when a use or Decrease moves the end time, so count and timer
        // catch up without waiting for a tick.
        UpdateRecoveringEnergyUI();
    }
}
