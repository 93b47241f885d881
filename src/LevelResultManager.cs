/*
 * Applies the outcome of a finished level. Coins are always awarded. A win also grants gems, calls
 * the energy recovery Decrease, advances level state and key cards, and updates daily tasks. Main
 * levels, with a kitchen index above -1, advance LevelStateManager and PlayerInfo. Extra levels
 * rotate their kitchen's extra job instead, and event levels advance event-level states. The
 * outcome is stored in the static resultState, which ScrollManager_Event reads.
 */
using UnityEngine;
using GameAnalyticsSDK;

[CreateAssetMenu(menuName = "MainMenu/LevelResultManager")]
public class LevelResultManager : ScriptableObject
{
    public enum ResultState { NoResult, Win, Lose }
    [SerializeField]
    private Currency coins;
    [SerializeField]
    private Currency gems; 
    [SerializeField]
    private Energy energy; 
    [SerializeField]
    private PlayerInfo playerInfo;
    [SerializeField]
    private CurrentLevelHolder currentLevel;
    [SerializeField]
    private CurrentWorld currentWorld;
    [SerializeField]
    private LevelStateManager levelStateManager;
    [SerializeField]
    private ExtraJobManager extraJobManager;
    [SerializeField]
    private DailyTaskManager dailyTaskManager;
    /// <summary>
    /// Static, so every instance shares it. It stays NoResult, the enum's zero value, until
    /// SetResult first runs.
    /// </summary>
    public static ResultState resultState { get; private set; }
    /// <summary>
    /// Matches the condition SetResult uses before AddKeyCard: a won, non-extra level whose
    /// sub-level is the level's ticket sub-level.
    /// </summary>
    public bool HasKeyCard { get { return (resultState == ResultState.Win) && (currentLevel.Level.TicketSubLevelIndex == currentLevel.SubLevelIndex) && (currentLevel.IsExtraLevel == false); } }
    private void OnEnable()
    {
        // Stops Unity from unloading this asset as unused when nothing references it.
        hideFlags = HideFlags.DontUnloadUnusedAsset;
    }
    public void SetResult(bool isCompleted, int rewardCoins)
    {
        // Coins and the coin daily task are credited on losses as well as wins.
        coins.Add(rewardCoins, true);
        dailyTaskManager.SetResult("coin", rewardCoins);
        if (isCompleted)
        {
            if (currentLevel.IsExtraLevel == false)
                gems.Add(currentLevel.CurrentSubLevel.GemReward, true);
            energy.RecoveringTime.Decrease();
            // A kitchen index of -1 or lower marks an event level, which the else branch handles.
            if (currentLevel.CurrentSubLevel.MyKitchenInfo.Index > -1)
            {
                if (currentLevel.IsExtraLevel == false)
                {
                    if (currentLevel.Level.TicketSubLevelIndex == currentLevel.SubLevelIndex)
                    {
                        playerInfo.AddKeyCard();
                    }
                    // Raises the played level's saved state by one on every win.
                    levelStateManager.GoNextState(currentLevel.LevelIndex);
                    // Progress is unlocked only when the newest level is the one played. AddLevel
                    // increments LevelIndex, and the following level is moved up a state unless it
                    // has reached the chest level.
                    if (currentLevel.LevelIndex == PlayerInfo.LevelIndex)
                    {
                        playerInfo.AddLevel();
                        if (PlayerInfo.LevelIndex < playerInfo.ChestLevelIndex)
                        {
                            levelStateManager.GoNextState(PlayerInfo.LevelIndex);
                        }
                    }
                }
                else
                {
                    // Dividing by 40 gives the kitchen, matching ExtraJobManager's block size; for
                    // example, level 85 is kitchen 2.
                    extraJobManager.SetNextExtraJob(currentLevel.LevelIndex / 40);
                    extraJobManager.PlayedCount++;
                    extraJobManager.SendAnalyticEvent(currentLevel.LevelIndex + 1);
                }
            }
            else// if is event level
            {
                // An event level is advanced only while it is below ThreeStars.
                if (levelStateManager.GetEventLevelState(currentLevel.LevelIndex) < LevelState.ThreeStars)
                    levelStateManager.GoNextEventLevelState(currentLevel.LevelIndex);
                // After AddEventLevel, both the new newest event level and the one after it move
                // up a state. The bounds keep both indexes inside 0–39. For example, finishing
                // event level 5 advances levels 6 and 7.
                if (currentLevel.LevelIndex == playerInfo.EventLevelIndex)//if you play most recent level
                {
                    playerInfo.AddEventLevel();
                    if (playerInfo.EventLevelIndex < 40)
                        levelStateManager.GoNextEventLevelState(playerInfo.EventLevelIndex);
                    if (playerInfo.EventLevelIndex < 39)
                        levelStateManager.GoNextEventLevelState(playerInfo.EventLevelIndex + 1);
                }
            }

            dailyTaskManager.SetResult("pass", 1);
            // Reads the state after the updates above, so a win that just reached ThreeStars
            // counts toward the threestar task.
            if ((currentLevel.CurrentSubLevel.MyKitchenInfo.Index > -1 ? levelStateManager.GetState(currentLevel.LevelIndex) : levelStateManager.GetEventLevelState(currentLevel.LevelIndex)) == LevelState.ThreeStars)
                dailyTaskManager.SetResult("threestar", 1);
            resultState = ResultState.Win;
            SendLevelProgressionEvent(GAProgressionStatus.Complete);
        }
        else
        {
            resultState = ResultState.Lose;
            SendLevelProgressionEvent(GAProgressionStatus.Fail);
        }
    }
    /// <summary>
    /// The world segment is sent for every result when HappySegment.instance exists. Progression
    /// events are skipped for extra and event levels. The stage name is one-based: level index 4
    /// with sub-level 1 gives "5_2".
    /// </summary>
    private void SendLevelProgressionEvent(GAProgressionStatus progressionStatus)
    {
        if (HappySegment.instance != null)
            HappySegment.instance.Segment_Optional("world", currentWorld.LastUnlockedWorld);
        if (currentLevel.IsExtraLevel == true)
            return;
        if (currentLevel.CurrentSubLevel.MyKitchenInfo.Index <= -1)
            return;
        int levelNumber = currentLevel.LevelIndex + 1;
        int stageIndex = currentLevel.SubLevelIndex + 1;
        string stageName = (levelNumber).ToString() + "_" + stageIndex.ToString();
        HappyAnalyticEvents.ProgressionEvent(progressionStatus, stageName);
        HappyAnalyticEvents.GameplayResult(progressionStatus == GAProgressionStatus.Complete, false);
    }
}
