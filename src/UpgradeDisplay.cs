using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Upgrades;

/// <summary>
/// One upgradable in the Upgrade scene: its current tier's sprite and the price of its next tier.
/// A click buys the next tier with coins, or, while the upgradable is locked, shows where it
/// unlocks.
/// </summary>
public class UpgradeDisplay : MonoBehaviour
{
    [SerializeField] private Currency coins;
    [SerializeField] private GameEvent upgradeAppliedEvent;
    [SerializeField] private Image upgradeImage;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private GameObject lockedObject;
    [SerializeField] private GameObject maxedObject;
    [SerializeField] private GameObject newObject;
    [SerializeField] private AudioEvent upgradeAudio;

    private Upgradable upgradable;

    public Upgradable Upgradable => upgradable;
    public bool IsLocked => upgradable.IsLocked;

    /// <summary>
    /// The next tier's price with the remote multiplier applied, or -1 when no tier is left.
    /// </summary>
    public int CurrentPrice
    {
        get
        {
            UpgradeInfo nextUpgradeInfo = upgradable.NextUpgradeInfo();
            if (nextUpgradeInfo == null)
            {
                return -1;
            }
            return Mathf.RoundToInt(nextUpgradeInfo.Price * UpgradePrice_Remote.Multiplier);
        }
    }

    public Vector3 pricePosition => priceText.transform.position;

    public void SetUpgradable(Upgradable newUpgradable)
    {
        upgradable = newUpgradable;
        UpdateAppearance();
    }

    private void UpdateAppearance()
    {
        upgradeImage.sprite = upgradable.CurrentUpgradeSprite();
        lockedObject.SetActive(IsLocked);
        newObject.SetActive(!IsLocked && upgradable.IsRecentlyUnlocked);

        int price = CurrentPrice;
        maxedObject.SetActive(!IsLocked && price == -1);
        priceText.gameObject.SetActive(!IsLocked && price != -1);
        priceText.text = price.ToString();
    }

    public void OnClick()
    {
        if (IsLocked)
        {
            // Unlock level and sub level are shown one-based.
            LockedUpgradableMenu.Instance.Open(upgradable.UnlockLevel + 1, upgradable.UnlockSublevel + 1);
            return;
        }

        // Seen once clicked, so it is no longer shown as new.
        upgradable.IsRecentlyUnlocked = false;
        BuyNextUpgrade();
    }

    /// <summary>
    /// Does nothing when no tier is left or the coins do not cover the price.
    /// </summary>
    private void BuyNextUpgrade()
    {
        int price = CurrentPrice;
        if (price != -1 && coins.Count >= price)
        {
            coins.Sub(price);
            upgradable.ApplyUpgrade();
            upgradeAudio?.Play();
            upgradeAppliedEvent.Raise();
        }

        UpdateAppearance();
    }
}
