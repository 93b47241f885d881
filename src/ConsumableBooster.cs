/*
 * Booster asset that is used up one unit at a time. Enabling needs stock and an unlocked state,
 * and it announces the toggle. The booster then either spends a unit at once or waits for the
 * configured consume event to spend it.
 */
using UnityEngine;
using NaughtyAttributes;

[CreateAssetMenu(fileName = "Consumable Booster", menuName = "Gameplay/Booster/Consumable", order = 51)]
public class ConsumableBooster : Booster
{
    [SerializeField] private bool consumeOnEnable;
    [SerializeField, HideIf("consumeOnEnable")] private GameEvent consumeEvent;

    private void OnEnable()
    {
        // Only the deferred mode listens; in the other mode Enable spends the unit itself.
        if (!consumeOnEnable)
        {
            consumeEvent?.Register(GetConsumed);
        }
    }

    public override void Enable()
    {
        if (Count > 0 && !IsLocked)
        {
            InvokeBoosterToggledEvent(true);

            if (consumeOnEnable)
            {
                GetConsumed();
            }
        }
    }

    private void GetConsumed()
    {
        // Stock is checked again because the consume event can arrive when none is left. Each use
        // also adds to the daily "boost" task, except for cupcakes, and to the achievement.
        if (Count > 0)
        {
            Sub(1);
            if (type != CurrencyType.Cupcake) dailyTaskManager.SetResult("boost", 1);
            if (achievement != null) achievement.Count++;
            OnUsage();
        }
    }

    private void OnDestroy()
    {
        consumeEvent?.UnRegister(GetConsumed);
    }

    public void Add(int count)
    {
        Add(count, true);
    }
}
