/*
 * Energy prize: it ignores the spacing rule, and each watch shortens the energy recovery timer
 * instead of granting currency. It has no UI step.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/AdReward/Energy")]
public class AdReward_Energy:AdReward
{
    [SerializeField] Energy energy;

    protected override bool SpacingCondition => true;

    public override void AddReward()
    {
        base.AddReward();
        
        energy.RecoveringTime.Decrease();
    }

    public override void AddRewardUI()
    {
       
    }
}
