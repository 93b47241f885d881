using System.Collections.Generic;
using UnityEngine;
using Upgrades;

/// <summary>
/// Settings of a serve place manager, whose places collect ingredients into a dish that is served
/// from there. Serve places have no upgrade tiers.
/// </summary>
[CreateAssetMenu(fileName = "New ServePlaceManagerParameters", menuName = "Gameplay/Objects/PlaceManagers/ServePlaceManagerParameters", order = 51)]
public class ServePlaceManagerParameters : PlaceManagerParameters
{
    [SerializeField] private AudioEvent ingredientAddAudio;
    [SerializeField, Tooltip("Enable this if a double click on a place may throw its dish away")] private bool trashingAllowed;

    protected override string playerPrefsKey => "UpgradeState_" + mainIngredient.ingredientName + "ServePlaceManager";

    public AudioEvent IngredientAddAudio => ingredientAddAudio;
    public bool TrashingAllowed => trashingAllowed;

    public override BasePlaceManager BaseUpgrade()
    {
        return null;
    }

    public override List<BasePlaceManager> MyUpgrades()
    {
        return new List<BasePlaceManager>();
    }

    public override UpgradeInfo NextUpgradeInfo()
    {
        return null;
    }
}
