/*
 * Asset shared by the booster windows. Each Open method stores what the window needs before
 * raising that window's event, so a window enabled by the event reads current values. Purchases
 * also store the reason string, and OpenLockedWindow stores only the booster's unlock level index.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/BoosterWindowsManager")]
public class BoosterWindowsManager : ScriptableObject
{
    [SerializeField] GameEvent OpenDescriptionWindowEvent;
    [SerializeField] GameEvent OpenPurchaseWindowEvent;
    [SerializeField] GameEvent OpenLockedWindowEvent;

    public Booster Booster { get; private set; }
    public int UnlockLevelIndex { get; private set; }
    public string reason { get; private set; }

    public void OpenDescriptionWindow(Booster booster)
    {
        Booster = booster;
        OpenDescriptionWindowEvent.Raise();
    }

    public void OpenPurchaseWindow(Booster booster, string reason)
    {
        this.reason = reason;
        Booster = booster;
        OpenPurchaseWindowEvent.Raise();
    }

    public void OpenLockedWindow(Booster booster)
    {
        UnlockLevelIndex = booster.UnlockLevelIndex;
        OpenLockedWindowEvent.Raise();
    }
}
