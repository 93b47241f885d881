using UnityEngine;

/// <summary>
/// Remote cupcake settings: collecting cooldown in minutes and the storage upgrade costs.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/Cupcake")]
public class Cupcake_Remote : RemoteConfigData<Cupcake_RemoteData>
{
    public int CupcakeCoolDown => data.cupcakeCoolDown;
    public int MaxStorageCapacity => data.maxStorageCapacity;
    public int BaseStorageUpgradeCost => data.baseStorageUpgradeCost;
    public int AdditionalStorageUpgradeCost => data.additionalStorageUpgradeCost;
}
