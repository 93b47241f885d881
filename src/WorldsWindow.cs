using System.Collections.Generic;
using UnityEngine;

public class WorldsWindow : MonoBehaviour
{
    [SerializeField] private PlayerInfo playerInfo = default;

    [SerializeField] private WorldItemInfoListProvider worldItemInfoListProvider = default;

    [SerializeField] private WorldItem worldItemPrefab = default;

    [SerializeField] private Transform worldItemParent = default;

    private List<WorldItem> worldItems = new List<WorldItem>();

    /// <summary>
    /// Items are only ever added. Reopening after the list grows spawns just the difference, and
    /// items beyond the list are hidden.
    /// </summary>
    private void OnEnable()
    {
        WorldItemInfoList worldItemInfoList = worldItemInfoListProvider.GetWorldItemInfoList();

        // Create items
        for (int i = 0, length = worldItemInfoList.WorldItemInfos.Length - worldItems.Count; i < length; i++)
        {
            WorldItem spawnedItem = Instantiate(worldItemPrefab, worldItemParent);
            spawnedItem.transform.SetAsLastSibling();
            worldItems.Add(spawnedItem);
        }

        // Set items
        for (int i = 0; i < worldItems.Count; i++)
        {
            if (i < worldItemInfoList.WorldItemInfos.Length)
            {
                // A passed world shows full stars. A world not yet reached shows 0 and is locked
                // unless LevelIndex is exactly its first level. The current world shows AllKeys
                // modulo LevelList.count, e.g. 135 keys at 120 per world gives 15.
                if (PlayerInfo.LevelIndex >= (i + 1) * LevelList.count)
                {
                    worldItems[i].SetUI(worldItemInfoList.WorldItemInfos[i].ItemSprite, LevelList.count, false);
                }
                else if (PlayerInfo.LevelIndex <= i * LevelList.count)
                {
                    worldItems[i].SetUI(worldItemInfoList.WorldItemInfos[i].ItemSprite, 0, PlayerInfo.LevelIndex == i * LevelList.count ? false : true);
                }
                else
                {
                    worldItems[i].SetUI(worldItemInfoList.WorldItemInfos[i].ItemSprite, playerInfo.AllKeys % LevelList.count, false);
                }
            }
            else
            {
                worldItems[i].gameObject.SetActive(false);
            }
        }
    }
}
