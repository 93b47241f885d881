/*
 * Shared asset holding the level and sub-level being played. Instance finds a loaded asset, or
 * creates a blank one, and caches it in a static field. The level index lives in a static
 * property, so every holder reads the same value and it is not saved into the asset. The sub-level
 * index is serialized, while isExtraLevel is not.
 */
using NaughtyAttributes;
using UnityEngine;

/// <summary>
/// The CurrentLevelHolder class is a shared asset that stores the level and sub level
/// currently being played, so that they can be accessed from any scene
/// </summary>
[CreateAssetMenu(fileName = "Current Level Holder", menuName = "Gameplay/CurrentLevelHolder", order = 51)]
public class CurrentLevelHolder : ScriptableObject
{
    #region Fields

    [SerializeField] Level level;

    [SerializeField, DropdownAttribute("subLevelIndice")] int selectedSubLevel;

    [System.NonSerialized]
    bool isExtraLevel;

    DropdownList<int> subLevelIndice {
        get {
            // The inspector dropdown offers sub-level indexes 0 through 2.
            var list = new DropdownList<int>();
            for (int i = 0; i < 3; i++) {
                list.Add(i.ToString(), i);
            }

            return list;
        }
    }

    public static CurrentLevelHolder Instance
    {
        get
        {
            if (instance == null)
            {
                // If several holders are loaded, whichever comes first in the search result is
                // used.
                var currentLevelHolders = Resources.FindObjectsOfTypeAll<CurrentLevelHolder>();
                if (currentLevelHolders.Length > 0)
                {
                    instance = currentLevelHolders[0];
                }
                else
                {
                    // The created holder has no Level assigned, so CurrentSubLevel needs Level set
                    // first.
                    instance = CreateInstance<CurrentLevelHolder>();
                }
            }
            return instance;
        }
    }

    public Level Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }

    public static int _LevelIndex { get; set; }

    public int LevelIndex {
        get {
            return _LevelIndex;
        }

        set {
            _LevelIndex = value;
        }
    }

    private static CurrentLevelHolder instance;

    public SubLevel CurrentSubLevel
    {
        get
        {
            return level.GetSubLevel(selectedSubLevel);
        }
    }

    public int SubLevelIndex
    {
        get
        {
            return selectedSubLevel;
        }
        set
        {
            selectedSubLevel = value;
        }
    }

    public bool IsExtraLevel
    {
        get
        {
            return isExtraLevel;
        }
        set
        {
            isExtraLevel = value;
        }
    }

    #endregion
}
