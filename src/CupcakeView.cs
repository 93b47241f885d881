/*
 * A base view for cupcake count and cooldown. On enable it renders count, collectable state and
 * time, then subscribes to count changes, storage upgrades and cooldown start. While cooling down
 * it ticks on GameTimer to refresh the time, and it stops when the cooldown ends. Subclasses fill
 * in the collect text and collectable state, which are empty here.
 */
using TMPro;
using UnityEngine;

public class CupcakeView : MonoBehaviour
{
    [SerializeField] protected MainMenuCupcake mainMenuCupcake;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] protected TextMeshProUGUI timeText;
    
    private void OnEnable()
    {
        SetCountText();
        SetCollectableState();
        SetTimeText();
        
        // Resumes ticking for a cooldown that is already running when the view opens, since
        // OnStarted will not fire for it.
        if (mainMenuCupcake.CoolDown.IsCoolingDown)
        {
            StartCoolDown();
        }

        mainMenuCupcake.Cupcake.Register(SetCountText);
        mainMenuCupcake.OnStorageUpgraded += SetCountText;
        mainMenuCupcake.OnStorageUpgraded += SetCollectableState;
        mainMenuCupcake.CoolDown.OnStarted += StartCoolDown;
    }
    
    private void OnDisable()
    {
        mainMenuCupcake.Cupcake.UnRegister(SetCountText);
        mainMenuCupcake.OnStorageUpgraded -= SetCountText;
        mainMenuCupcake.OnStorageUpgraded -= SetCollectableState;
        mainMenuCupcake.CoolDown.OnStarted -= StartCoolDown;
        // Also drops the timer tick in case the view closes mid-cooldown.
        GameTimer.UnRegister(UpdateTimeText);
    }
    
    protected virtual void SetCountText()
    {
        countText.text = mainMenuCupcake.GetCountText;
    }

    private void StartCoolDown()
    {
        SetCollectableState();
        GameTimer.Register(UpdateTimeText);
    }

    private void UpdateTimeText()
    {
        SetTimeText();
        
        if (!mainMenuCupcake.CoolDown.IsCoolingDown)
        {
            EndCoolDown();
        }
    }

    private void EndCoolDown()
    {
        GameTimer.UnRegister(UpdateTimeText);
        SetCollectableState();
    }

    private void SetTimeText()
    {
        if (mainMenuCupcake.CoolDown.IsCoolingDown)
        {
            timeText.text = mainMenuCupcake.CoolDown.GetText;
        }
        else
        {
            SetCollectText();
        }
    }

    protected virtual void SetCollectText()
    {
        
    }

    protected virtual void SetCollectableState()
    {
        
    }
}
