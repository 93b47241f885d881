/*
 * Saves each level's LevelState as an int in FileBasedPrefs, under "levelState"+index for main
 * levels and "eventLevelState"+index for event levels. A level with nothing saved reads as
 * Disabled. States advance by adding one to the stored int, so the enum's member order is the
 * order of progress. ExtraState switches a main level between Extra and ThreeStars, and the sprite
 * lookup maps a state to its map-button look.
 */
using System;
using UnityEngine;


[CreateAssetMenu(menuName = "MainMenu/LevelStateManager")]
public class LevelStateManager : ScriptableObject
{
    /// <summary>
    /// Map-button sprites, one for each look, set in the inspector.
    /// </summary>
    [Serializable]
    public struct LevelButtonSprite
    {
        [SerializeField]
        private Sprite lockedLevel;
        [SerializeField]
        private Sprite newLevel;
        [SerializeField]
        private Sprite playedLevel;
        [SerializeField]
        private Sprite extraLevel;
        public Sprite LockedLevel { get { return lockedLevel; } }
        public Sprite NewLevel { get { return newLevel; } }
        public Sprite PlayedLevel { get { return playedLevel; } }
        public Sprite ExtraLevel { get { return extraLevel; } }
    }
    [SerializeField]
    private LevelButtonSprite levelButtonSprite;

    /// <summary>
    /// Static reader using the same key as GetState, for callers that have no asset reference.
    /// </summary>
    public static LevelState GetState_Static(int levelIndex)
    {
        return (LevelState)FileBasedPrefs.GetInt("levelState" + levelIndex, (int)LevelState.Disabled);
    }
    public LevelState GetState(int levelIndex)
    {
        return GetState_Static(levelIndex);
    }
    public LevelState GetEventLevelState(int levelIndex)
    {
        return (LevelState)FileBasedPrefs.GetInt("eventLevelState" + levelIndex, (int)LevelState.Disabled);
    }

    /// <summary>
    /// Adds one to the stored value, starting from Disabled when none is saved; this method sets no
    /// upper limit itself.
    /// </summary>
    public void GoNextState(int levelIndex)
    {
        FileBasedPrefs.SetInt("levelState" + levelIndex, FileBasedPrefs.GetInt("levelState" + levelIndex, (int)LevelState.Disabled) + 1);
    }
    public void GoNextEventLevelState(int levelIndex)
    {
        FileBasedPrefs.SetInt("eventLevelState" + levelIndex, FileBasedPrefs.GetInt("eventLevelState" + levelIndex, (int)LevelState.Disabled) + 1);
    }
    /// <summary>
    /// Overwrites the state outright, so passing false sets ThreeStars whatever the level held
    /// before.
    /// </summary>
    public void ExtraState(int levelIndex, bool isExtraState)
    {
        int nextLevelState = (isExtraState) ? (int)LevelState.Extra : (int)LevelState.ThreeStars;
        FileBasedPrefs.SetInt("levelState" + levelIndex, (nextLevelState));
    }
    /// <summary>
    /// Any state not listed, such as Disabled or ThreeStars, gets the played-level sprite.
    /// </summary>
    public Sprite GetLevelButtonSprite(LevelState levelState)
    {
        switch (levelState)
        {
            case LevelState.Locked: return levelButtonSprite.LockedLevel;
            case LevelState.NewLevel: return levelButtonSprite.NewLevel;
            case LevelState.Extra: return levelButtonSprite.ExtraLevel;
            default: return levelButtonSprite.PlayedLevel;
        }
    }
    /// <summary>
    /// Writes a raw int with no checks; PlayerInfo.Init uses it to turn a Locked level into
    /// NewLevel.
    /// </summary>
    public void SetState(int levelIndex, int value)
    {
        FileBasedPrefs.SetInt("levelState" + levelIndex, value);
    }
}
