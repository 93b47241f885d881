using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the Upgrade scene with a display for each upgradable of the kitchen being upgraded, then
/// raises the upgradables-loaded event. It keeps the kitchen's fully-upgraded flag up to date.
/// </summary>
public class UpgradePopulator : MonoBehaviour
{
    [SerializeField] private UpgradingKitchenHolder upgradingKitchenHolder;
    [SerializeField] private UpgradeDisplay upgradeDisplayPrefab;
    [SerializeField] private Transform displayParent;
    [SerializeField] private GameEvent upgradablesLoadedEvent;
    [SerializeField] private GameEvent upgradeAppliedEvent;

    private List<UpgradeDisplay> upgradeDisplays = new List<UpgradeDisplay>();

    public List<UpgradeDisplay> UpgradeDisplays => upgradeDisplays;

    private void Awake()
    {
        upgradeAppliedEvent.Register(UpdateFullyUpgraded);
    }

    private void OnDestroy()
    {
        upgradeAppliedEvent.UnRegister(UpdateFullyUpgraded);
    }

    private void Start()
    {
        List<Upgradable> upgradables = upgradingKitchenHolder.KitchenInfo.Upgradables;
        for (int i = 0; i < upgradables.Count; i++)
        {
            UpgradeDisplay display = Instantiate(upgradeDisplayPrefab, displayParent);
            display.SetUpgradable(upgradables[i]);
            upgradeDisplays.Add(display);
        }

        UpdateFullyUpgraded();
        upgradablesLoadedEvent.Raise();
    }

    /// <summary>
    /// Locked upgradables do not count; unlocking a new ingredient clears the flag again.
    /// </summary>
    private void UpdateFullyUpgraded()
    {
        bool isFullyUpgraded = upgradeDisplays.TrueForAll(x => x.IsLocked || !x.Upgradable.HasUpgradesLeft);
        KitchenUpgradeInfo.SetFullyUpgraded(upgradingKitchenHolder.KitchenInfo.Index, isFullyUpgraded);
    }
}
