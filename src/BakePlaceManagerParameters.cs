/*
 * Configures a baking place manager with a burn time, a done event, audio and an upgrade chain.
 * When upgrades are disabled or upgradeState is below 0, the base BakePlaceManager applies.
 * Otherwise upgradeState indexes the upgrades list. BakeTime and NextUpgradeInfo both pick the
 * current step this way.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Upgrades;

[CreateAssetMenu(fileName="New BakePlaceManagerParameters",menuName="Gameplay/Objects/PlaceManagers/BakePlaceManagerParameters", order = 51)]
public class BakePlaceManagerParameters : PlaceManagerParameters {
    [SerializeField]
    float burnTime;
    [SerializeField]
    private GameEvent bakedEvent; //aka done event

    [SerializeField]
    private BakePlaceManager baseUpgrade;
    [ShowIf("canBeUpgraded"), SerializeField]
    private List<BakePlaceManager> upgrades;
    /// <summary>
    /// The key includes the main ingredient name, so stations for different ingredients get
    /// separate keys.
    /// </summary>
    protected override string playerPrefsKey { get { return "UpgradeState_" + mainIngredient.ingredientName + "BakePlaceManager"; } }

    [SerializeField]
    private AudioEvent beginBakeAudio;
    [SerializeField]
    private AudioClip bakeAudio;
    [SerializeField]
    private AudioEvent endBakeAudio;
    [SerializeField]
    private AudioEvent burnAudio;

    public GameEvent BakedEvent { get { return bakedEvent; } }
    public AudioEvent BeginBakeAudio { get { return beginBakeAudio; } }
    public AudioClip BakeAudio { get { return bakeAudio; } }
    public AudioEvent EndBakeAudio { get { return endBakeAudio; } }
    public AudioEvent BurnAudio { get { return burnAudio; } }

    public override BasePlaceManager BaseUpgrade()
    {
        return baseUpgrade;
    }

    public override List<BasePlaceManager> MyUpgrades()
    {
        // Builds a new list with each upgrade typed as BasePlaceManager.
        return upgrades.ConvertAll(x => x as BasePlaceManager);
    }

    public float BurnTime
    {
        get
        {
            return burnTime;
        }
    }

    public float BakeTime
    {
        get
        {
            if (!canBeUpgraded || upgradeState < 0)
            {
                return baseUpgrade.BakeTime;
            }
            return upgrades[upgradeState].BakeTime;
        }
    }

    public override UpgradeInfo NextUpgradeInfo()
    {
        if (HasUpgradesLeft)
        {
            BakePlaceManager current;
            // With state -1 the current step is the base and next is upgrades[0]; with state 1 it
            // compares upgrades[1] with upgrades[2].
            if (upgradeState < 0)
            {
                current = baseUpgrade;
            }
            else
            {
                current = upgrades[upgradeState];
            }
            BakePlaceManager next = upgrades[upgradeState + 1];
            return BakePlaceManager.GetUpgradeInfo(current, next);
        }
        else
        {
            // Null means no further upgrade exists.
            return null;
        }
    }
}
