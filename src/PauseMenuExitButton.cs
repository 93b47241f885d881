/*
 * Picks one of two inspector events on click, according to the energy state.
 */
using UnityEngine;
using UnityEngine.Events;

public class PauseMenuExitButton : MonoBehaviour
{
    [SerializeField]
    private Energy energy;
    [SerializeField]
    private UnityEvent OnUnlimitedEnergy;
    [SerializeField]
    private UnityEvent OnLimitedEnergy;

    public void OnClick()
    {
        // Energy counts as unlimited when the unlimited timer is active or the count is at least
        // 5.
        if(energy.UnlimitedTime.IsCoolingDown || energy.Count >= 5)
        {
            OnUnlimitedEnergy.Invoke();
        }
        else
        {
            OnLimitedEnergy.Invoke();
        }
    }
}
