/*
 * Cupcake storage and collection, backed by a Currency and a CoolDown. Collect adds a fixed five
 * cupcakes at a time with a cooldown between collections. Capacity is saved in FileBasedPrefs,
 * starts at 15 and grows by 5 per purchased upgrade, with a cost that rises each step.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/MainMenuCupcake")]
public class MainMenuCupcake : ScriptableObject
{
    public event System.Action OnStorageUpgraded;
    
    private const string storageSaveName = "CupcakeStorageCapacity";
    private const int defaultStorageCapacity = 15;
    private const int collectCount = 5;
    
    [SerializeField] private Currency cupcake;
    [SerializeField] private CoolDown coolDown;
    
    [SerializeField] private NoticeTextManager noticeTextManager;
    [SerializeField] private Cupcake_Remote cupcake_Remote;
    [SerializeField] private InternalShoppingManager internalShoppingManager;
    
    [SerializeField] private GameEvent OpenCollectingWindowEvent;
    
    [SerializeField] private I2.Loc.LocalizedString cupcakeStorageLimitNotice;
    
    public Currency Cupcake => cupcake;
    public CoolDown CoolDown => coolDown;

    public int StorageCapacity {
        get => FileBasedPrefs.GetInt(storageSaveName, defaultStorageCapacity);
        set => FileBasedPrefs.SetInt(storageSaveName, value);
    }

    public bool IsMax => cupcake.Count >= StorageCapacity;
    public bool IsMaxStorage => StorageCapacity >= cupcake_Remote.MaxStorageCapacity;

    public string GetCountText => $"{cupcake.Count}/{StorageCapacity}";

    public void Collect()
    {
        if (!coolDown.IsCoolingDown)
        {
            // When storage is full, a notice is shown; nothing is added and no cooldown starts.
            if (cupcake.Count >= StorageCapacity)
            {
                noticeTextManager.ShowNotice(cupcakeStorageLimitNotice.ToString());
                return;
            }
            
            // If adding five would overflow, for example 12 of 15, the collecting window opens
            // instead of adding a partial amount.
            if (cupcake.Count + collectCount > StorageCapacity)
            {
                OpenCollectingWindowEvent.Raise();
                return;
            }

            cupcake.Add(collectCount);
            // Collect starts the cooldown only after adding cupcakes; calling Collect while it
            // runs does nothing.
            coolDown.Start(cupcake_Remote.CupcakeCoolDown);
        }
    }
    
    public void FillStorage()
    {
        cupcake.SetCount(StorageCapacity);
    }

    public void AddCupcake(int value)
    {
        cupcake.Add(value);
    }

    public void UpgradeStorage()
    {
        if (!IsMaxStorage)
        {
            internalShoppingManager.Purchase(StorageUpgradeCost(), OnPurchased, "Cupcake");   
        }
    }

    private void OnPurchased()
    {
        StorageCapacity += 5;
        OnStorageUpgraded?.Invoke();
    }

    public int StorageUpgradeCost()
    {
        int currentCost = cupcake_Remote.BaseStorageUpgradeCost;
        int additionalCost = cupcake_Remote.AdditionalStorageUpgradeCost;
        
        // One step per 5 of capacity above 15, each adding the base cost plus a growing extra.
        // With base 100 and extra 20: capacity 15 costs 100, 20 costs 100 + 120 = 220, and 25
        // costs 220 + 140 = 360.
        for(int i = defaultStorageCapacity; i < StorageCapacity; i += 5)
        {
            currentCost += cupcake_Remote.BaseStorageUpgradeCost + additionalCost;
            additionalCost += cupcake_Remote.AdditionalStorageUpgradeCost;
        }
        
        return currentCost;
    }
}
