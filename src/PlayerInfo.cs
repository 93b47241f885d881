/*
 * Rebuilds player progress from saved level states. Init finds the chest level, which is the first
 * Disabled level, then the newest event level and the previous chest level. It then sets
 * LevelIndex to the block start plus the number of levels played in the block. Levels are grouped
 * into blocks from PreviousChestLevelIndex to ChestLevelIndex, in which key cards are counted, and
 * UnlockChest moves on to the next block. LevelIndex is static and is saved to both PlayerPrefs
 * and FileBasedPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/PlayerInfo")]
public class PlayerInfo : ScriptableObject
{
    public LevelStateManager levelStateManager;

    /// <summary>
    /// Chest boundaries below 30; from 30 onward, blocks are 10 levels long.
    /// </summary>
    [NonSerialized]
    public int[] earlyChestsLevels = { 0, 2, 7, 15, 22, 30 };

    public static int LevelIndex { get; private set; }
    public int EventLevelIndex { get; private set; }
    public int ChestLevelIndex { get; private set; }
    public int PreviousChestLevelIndex { get; private set; }
    public int Keys { get; private set; }
    public int AllKeys { get { return PreviousChestLevelIndex + Keys; } }
    /// <summary>
    /// Key cards needed to open the current block; for example, the block from 15 to 22 needs 7.
    /// </summary>
    public int RequiredKeys { get { return ChestLevelIndex - PreviousChestLevelIndex; } }
    public void Init()
    {
        // Scans up to ten levels past the saved index. If none is Disabled, the chest sits ten
        // levels past it. For example, a saved index of 12 with level 15 the first Disabled level
        // gives 15.
        ChestLevelIndex = BackedUpLevelIndex + 10;
        for (int i = 0; i < BackedUpLevelIndex + 10; i++)
        {
            if (levelStateManager.GetState(i) == LevelState.Disabled)
            {
                ChestLevelIndex = i;
                break;
            }
        }

        // Takes the first event level at NewLevel or lower. If none of the 40 matches,
        // EventLevelIndex keeps whatever value it already had.
        for (int i = 0; i < 40; i++)
        {
            if ((int)(levelStateManager.GetEventLevelState(i)) <= (int)LevelState.NewLevel)
            {
                EventLevelIndex = i;
                break;
            }
        }

        // Above 30, the previous chest is ten levels back. Otherwise it is the largest early entry
        // below the chest: a chest at 22 gives 15, a chest at 30 gives 22, and a chest at 0 gives
        // 0.
        if (ChestLevelIndex > 30)
        {
            PreviousChestLevelIndex = ChestLevelIndex - 10;
        }
        else
        {
            PreviousChestLevelIndex = 0;
            for (int i = earlyChestsLevels.Length - 1; i >= 0; i--)
            {
                if (earlyChestsLevels[i] < ChestLevelIndex)
                {
                    PreviousChestLevelIndex = earlyChestsLevels[i];
                    break;
                }
            }
        }

        // Marks the block's first Locked level as NewLevel, unless a NewLevel level comes before
        // it.
        for (int i = PreviousChestLevelIndex; i < ChestLevelIndex; i++)
        {
            if (levelStateManager.GetState(i) == LevelState.NewLevel)
                break;

            if (levelStateManager.GetState(i) == LevelState.Locked)
            {
                levelStateManager.SetState(i, (int)LevelState.NewLevel);
                break;
            }
        }

        // For example, a block from 15 to 22 with three levels past NewLevel gives LevelIndex 18.
        LevelIndex = PreviousChestLevelIndex;
        for (int i = PreviousChestLevelIndex; i < ChestLevelIndex; i++)
        {
            if (levelStateManager.GetState(i) > LevelState.NewLevel)
                LevelIndex++;
        }
    }
    /// <summary>
    /// keyLevels is indexed from offset, so it must cover PreviousChestLevelIndex-offset through
    /// ChestLevelIndex-offset-1. A key counts wherever the level's state value is above its listed
    /// threshold.
    /// </summary>
    public void InitKeyCards(List<int> keyLevels, int offset)
    {
        Keys = 0;

        for (int i = PreviousChestLevelIndex; i < ChestLevelIndex; i++)
        {
            if ((int)(levelStateManager.GetState(i)) > keyLevels[i - offset])
                Keys++;
        }
    }
    public void AddLevel()
    {
        LevelIndex++;
        SaveLevelIndex();
    }
    /// <summary>
    /// Not saved here; Init works it out again from the event level states.
    /// </summary>
    public void AddEventLevel()
    {
        EventLevelIndex++;
    }
    public void AddKeyCard()
    {
        Keys++;
        OnKeyCardsChanged?.Invoke();
    }
    /// <summary>
    /// From 30 onward the chest moves in steps of ten. Below 30 it moves to the next early entry,
    /// for example from 15 to 22. Keys are reset for the new block.
    /// </summary>
    public void UnlockChest()
    {
        PreviousChestLevelIndex = ChestLevelIndex;
        if (ChestLevelIndex >= 30)
        {
            ChestLevelIndex += 10;
        }
        else
        {
            for (int i = 0; i < earlyChestsLevels.Length; i++)
            {
                if (earlyChestsLevels[i] > ChestLevelIndex)
                {
                    ChestLevelIndex = earlyChestsLevels[i];
                    break;
                }
            }
        }
        Keys = 0;
        OnKeyCardsChanged?.Invoke();
    }
    /// <summary>
    /// Writes both stores; BackedUpLevelIndex then reads the larger of the two.
    /// </summary>
    private void SaveLevelIndex()
    {
        PlayerPrefs.SetInt("PlayerLevelIndex", LevelIndex);
        FileBasedPrefs.SetInt("PlayerLevelIndex", LevelIndex);
    }
    /// <summary>
    /// Takes the larger of the two saved copies, so a missing or lower value in one store does not
    /// lower the result.
    /// </summary>
    public int BackedUpLevelIndex
    {
        get
        {
            int levelIndexOld = PlayerPrefs.GetInt("PlayerLevelIndex", 0);
            int levelIndex = FileBasedPrefs.GetInt("PlayerLevelIndex", 0);
            return Mathf.Max(new int[] { levelIndexOld, levelIndex });
        }
    }

    public event Action OnKeyCardsChanged;

    /// <summary>
    /// Kept only in PlayerPrefs, not in FileBasedPrefs.
    /// </summary>
    public static int lifetimeCoin
    {
        get
        {
            return PlayerPrefs.GetInt("lifetimeCoin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("lifetimeCoin", value);
        }
    }
    /// <summary>
    /// For example, lifetimeCoin 500 gives "_lifetimeCoin.500"; any other term gives "_" + term
    /// name + ".Null".
    /// </summary>
    public static string HappyTermString(PlayerInfoKeyEnum termType, string moreInfo = "")
    {
        string result = "_" + termType + ".";
        switch (termType)
        {
            case PlayerInfoKeyEnum.lifetimeCoin:
                result += lifetimeCoin;
                break;
            default:
                result += "Null";
                break;
        }
        return result;
    }
}
