/*
 * Asset whose only content is one KitchenInfo reference, readable and writable through its
 * property.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Upgrading Kitchen Holder", menuName = "Upgrade/UpgradingKitchenHolder", order = 51)]
public class UpgradingKitchenHolder : ScriptableObject
{
    [SerializeField] private KitchenInfo kitchenInfo;

    public KitchenInfo KitchenInfo { get => kitchenInfo; set => kitchenInfo = value; }
}
