/*
 * Asset holding the ordered WorldItemInfo array, exposed through a getter without a setter.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/WorldItem/WorldItemInfoList")]
public class WorldItemInfoList : ScriptableObject
{
    [SerializeField] private WorldItemInfo[] worldItemInfos = default;

    public WorldItemInfo[] WorldItemInfos => worldItemInfos;

}
