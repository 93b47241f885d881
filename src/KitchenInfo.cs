using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kitchen (restaurant): its index, negative for an event kitchen, the label of its
/// downloadable content, and the upgradables that the Upgrade scene lists for it.
/// </summary>
[CreateAssetMenu(fileName = "New Kitchen Info", menuName = "Gameplay/KitchenInfo", order = 51)]
public class KitchenInfo : ScriptableObject
{
    [SerializeField] private int index;
    [SerializeField] private string downloadLabel;
    [SerializeField] private List<Upgradable> upgradables;

    public int Index => index;
    public string DownloadLabel => downloadLabel;
    public List<Upgradable> Upgradables => upgradables;
}
