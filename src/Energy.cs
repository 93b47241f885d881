/*
 * An energy pool of five, derived from the recovering cooldown rather than stored. Each use
 * extends recoveringTime by one recovery period, and the count is capacity minus the periods still
 * pending. A separate unlimited cooldown makes use free. Refill buys an end to recovery with
 * internal currency, and unlimited energy is bought through the shop.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/Energy")]
public class Energy : ScriptableObject
{
    public event System.Action OnCountChanged;
    
    private const int storageCapacity = 5;
    
    [SerializeField] private CoolDown recoveringTime;
    [SerializeField] private CoolDown unlimitedTime;
    [SerializeField] private Energy_Remote energy_Remote;
    [SerializeField] private NoticeTextManager noticeTextManager;
    [SerializeField] private InternalShoppingManager internalShoppingManager;
    [SerializeField] private ShoppingManager shoppingManager;
    [SerializeField] private GameEvent OpenEnergyWindowEvent;
    [SerializeField] private GameEvent CloseEnergyWindow;
    [SerializeField] private LocalNotification_RemoteConfigData notif_remote;

    [SerializeField] private LocalizedString fullEnergyNotice;
    [SerializeField] private LocalizedString unlimitedEnergyNotice;
    [SerializeField] private LocalizedString refillEnergyNotice;

    /// <summary>
    /// Example with a 20-minute recovery (1200 s): 1500 s left gives ceil(1500 / 1200) = 2 pending,
    /// so Count is 3; with nothing left, Count is 5.
    /// </summary>
    public int Count => storageCapacity - Mathf.CeilToInt((float)(int)recoveringTime.RemainingTime.TotalSeconds / (energy_Remote.RecoveringTime * 60));
    public bool IsMax => Count == storageCapacity;
    
    public CoolDown RecoveringTime => recoveringTime;
    public CoolDown UnlimitedTime => unlimitedTime;
    public Energy_Remote Energy_Remote => energy_Remote;

    public string GetCountText => $"{Count}/{storageCapacity}";
    
    public ShoppingItem GetShoppingItem => MonetizationTools.Shopping.itemsByType("energy")[0];

    public void Refill()
    {
        if (unlimitedTime.IsCoolingDown)
        {
            noticeTextManager.ShowNotice(unlimitedEnergyNotice.ToString());
            return;
        }
            
        if(IsMax)
        {
            noticeTextManager.ShowNotice(fullEnergyNotice.ToString());
        }
        else
        {
            // RefillCallback is handed to the purchase; ending recovery there brings Count back to
            // 5.
            internalShoppingManager.Purchase(energy_Remote.RefillCost, RefillCallback, "Energy");
        }
    }

    private void RefillCallback()
    {
        recoveringTime.Finish();
        noticeTextManager.ShowNotice(refillEnergyNotice);
        CloseEnergyWindow.Raise();
    }

    public void BuyUnlimitedEnergy()
    {
        if (unlimitedTime.IsCoolingDown)
        {
            noticeTextManager.ShowNotice(unlimitedEnergyNotice.ToString());
        }
        else
        {
            shoppingManager.Purchase(GetShoppingItem);
        }
    }
    
    public void StartUnlimitedEnergy(int minutes)
    {
        if (recoveringTime.IsCoolingDown)
        {
            // Ends recovery first so energy is full when the unlimited period runs out.
            recoveringTime.Finish();
        }
        
        // If unlimited energy is already running, CoolDown.Start extends it by its saved length.
        unlimitedTime.Start(minutes);
    }
    
    public bool Use()
    {
        if(unlimitedTime.IsCoolingDown)
        {
            // Unlimited time costs nothing and leaves recovery untouched.
            return true;
        }
        
        if (Count > 0)
        {
            // Starts or extends recovery by one period, which lowers Count by one.
            recoveringTime.Start(energy_Remote.RecoveringTime);
            return true;
        }

        OpenEnergyWindowEvent.Raise();
        return false;
    }
    
    public void CalculateEnergyTime(out NotifInfoClass info)
    {
        // Notifies five seconds before the last unit has recovered.
        info = new NotifInfoClass("energy", System.DateTime.Now + recoveringTime.RemainingTime - System.TimeSpan.FromSeconds(5));
    }
}
