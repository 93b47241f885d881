/*
 * Places the event map's horizontal scroll content on a level button and animates scrolling
 * between buttons. On Start after a win, it begins at the previous event level, then half a second
 * later scrolls to the newest one and opens its level window. Otherwise it jumps straight to the
 * newest event level, or to the last of the 40 when all are done. A position is the button's local
 * x negated, so the content moves left by that amount.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollManager_Event : MonoBehaviour
{
    private const float defaultScrollTime = 1.5f;
    private const int gameEventLevel_TOTAL = 40;
    [SerializeField]
    private BetterScrollRect scrollRect;
    [SerializeField]
    private AnimationCurve speed;

    [SerializeField]
    private PlayerInfo playerInfo;
    [SerializeField]
    private LevelbuttonsManager_Event levelButtonsManager;
    [SerializeField]
    private LevelStateManager levelStateManager;
    [SerializeField]
    private GameEvent OpenLevelWindowEvent;
    [SerializeField]
    private CurrentWorld currentWorld;


    private void Start()
    {
        // The animated path runs only after a win, while event levels remain and no map tutorial
        // is running.
        if (LevelResultManager.resultState == LevelResultManager.ResultState.Win && playerInfo.EventLevelIndex < gameEventLevel_TOTAL && !MapTutorialManager.IsTutorialRunning)
        {
            // Level 0 has no earlier level to start from, so the view is placed on it directly.
            if (playerInfo.EventLevelIndex == 0)
                SetPosition(playerInfo.EventLevelIndex);
            else
            {
                SetPosition(playerInfo.EventLevelIndex - 1);
                // Invoke calls the method by name, so renaming GoNewestLevel would silently stop
                // this call.
                Invoke("GoNewestLevel", 0.5f);
            }
            return;
        }
        if (playerInfo.EventLevelIndex < gameEventLevel_TOTAL)
            SetPosition(playerInfo.EventLevelIndex);
        else
            SetPosition(gameEventLevel_TOTAL - 1);
    }

    private void GoNewestLevel()
    {
        // Checked again because a tutorial may start during the half-second delay.
        if (MapTutorialManager.IsTutorialRunning)
            return;

        levelButtonsManager.SetLevel(playerInfo.EventLevelIndex, (int)levelStateManager.GetEventLevelState(playerInfo.EventLevelIndex));
        // Does not raise the level window event when another window is already open.
        if (!WindowController.IsWindowOpen)
            OpenLevelWindowEvent.Raise();
        Scroll(playerInfo.EventLevelIndex, null);
    }

    public void Scroll(int levelIndex, Action onReachedDestination)
    {
        StartCoroutine(ScrollCoroutine(levelIndex, onReachedDestination));
    }
    public Transform GetLevelTransform(int levelIndex)
    {
        return levelButtonsManager.LevelButtons[levelIndex].transform;
    }
    /// <summary>
    /// Eases from the current x to the target over 1.5 s, with the curve mapping the elapsed
    /// fraction to progress. Only x is taken from the start position, so y and z go to 0, the same
    /// as GetPosition. The last frame can push the timer past scrollTime, so SetPosition then snaps
    /// exactly to the target before the callback runs.
    /// </summary>
    private IEnumerator ScrollCoroutine(int levelIndex, Action onReachedDestination)
    {
        float scrollTime = defaultScrollTime;
        float timer = 0;
        Vector3 startPosition = Vector3.right * scrollRect.content.localPosition.x;
        Vector3 endPosition = GetPosition(levelIndex);
        while (timer < scrollTime)
        {
            timer += Time.deltaTime;
            scrollRect.content.localPosition = Vector3.Lerp(startPosition, endPosition, speed.Evaluate(timer / scrollTime));
            yield return null;
        }
        SetPosition(levelIndex);
        onReachedDestination?.Invoke();
    }
    /// <summary>
    /// An int argument picks the index overload below, not this float one.
    /// </summary>
    private void SetPosition(float destinationX)
    {
        scrollRect.content.localPosition = Vector3.left * destinationX;
    }
    private void SetPosition(int levelIndex)
    {
        scrollRect.content.localPosition = GetPosition(levelIndex);
    }
    /// <summary>
    /// levelIndex must be a valid index into LevelButtons.
    /// </summary>
    private Vector3 GetPosition(int levelIndex)
    {
        return Vector3.left * levelButtonsManager.LevelButtons[levelIndex].transform.localPosition.x;
    }
}
