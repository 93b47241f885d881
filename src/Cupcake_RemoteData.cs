/*
 * Cupcake payload that Cupcake_Remote exposes unchanged, one property for each field.
 */
using System;

[Serializable]
public class Cupcake_RemoteData
{
    public int cupcakeCoolDown;
    public int maxStorageCapacity;
    public int baseStorageUpgradeCost;
    public int additionalStorageUpgradeCost;
}
