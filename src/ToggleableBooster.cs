using UnityEngine;

/// <summary>
/// A booster that stays on once enabled, e.g. for the level it was picked for. Enabling it uses
/// one from its count; it stays on until Disable, which the level window calls each time it opens.
/// </summary>
[CreateAssetMenu(fileName = "Toggleable Booster", menuName = "Gameplay/Booster/Toggleable", order = 51)]
public class ToggleableBooster : Booster
{
    [System.NonSerialized]
    private bool isEnabled;

    public bool IsEnabled => isEnabled;

    public override void Enable()
    {
        // Locked, empty or already enabled boosters ignore Enable.
        if (!isEnabled && Count > 0 && !IsLocked)
        {
            isEnabled = true;
            Sub(1);
            dailyTaskManager.SetResult("boost", 1);
            if (achievement != null) achievement.Count++;
            OnUsage();
            InvokeBoosterToggledEvent(true);
        }
    }

    /// <summary>
    /// With raiseEvent false the booster is switched off without telling its listeners.
    /// </summary>
    public void Disable(bool raiseEvent = true)
    {
        if (isEnabled)
        {
            isEnabled = false;
            if (raiseEvent)
            {
                InvokeBoosterToggledEvent(false);
            }
        }
    }
}
