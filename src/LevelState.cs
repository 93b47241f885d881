/// <summary>
/// The saved state of a level button. The values are saved as integers and compared by order:
/// each completion raises a level one step (LevelStateManager.GoNextState), so a disabled level
/// becomes Locked, Locked becomes NewLevel, and NewLevel to ThreeStars count the sub levels won;
/// the value is also the sub level that a click on the button opens.
/// </summary>
public enum LevelState
{
    /// <summary>
    /// Hidden on the map; buttons above it are shown.
    /// </summary>
    NotActive = -2,
    Locked = -1,
    NewLevel = 0,
    OneStar = 1,
    TwoStars = 2,
    ThreeStars = 3,
    Extra = 4,
    Lose = 5,
    /// <summary>
    /// Not unlocked yet, which unsaved levels read; such a level is not shown.
    /// </summary>
    Disabled = NotActive
}
