/*
 * Positions the level map's horizontal scroll when the map starts, choosing by the previous scene
 * and last level result: snap to the player's level, restore a static saved position, or, after a
 * short delay, move on to the next level, a key-card level or a kitchen's first level. A target
 * position comes from the level button's local x, negated and clamped by half the canvas width.
 * Scroll runs at most one coroutine at a time, easing along two curves and snapping exactly at the
 * end. Chest reward and restaurant unlock events trigger delayed scrolls to the player's level.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollManager : MonoBehaviour
{
    [SerializeField]
    private BetterScrollRect scrollRect;

    [SerializeField]
    private AnimationCurve speed;

    [SerializeField]
    private AnimationCurve scrollTimePerDistance;

    [SerializeField]
    private PlayerInfo playerInfo;

    [SerializeField]
    private LevelButtonsManager levelButtonsManager;

    [SerializeField]
    private LevelStateManager levelStateManager;

    [SerializeField]
    private GameEvent OpenLevelWindowEvent;

    [SerializeField]
    private RateUs rateUs;

    [SerializeField]
    private CurrentWorld currentWorld;

    [SerializeField]
    private CurrentLevelHolder currentLevel;

    [SerializeField]
    private LevelFinder levelFinder;

    [SerializeField]
    private GameEvent OnChestRewardCollected;

    [SerializeField]
    private GameEvent OnNewRestaurantUnlocked;

    /// <summary>
    /// Cached once and reused by every scroll for the pause before the final snap.
    /// </summary>
    private WaitForSeconds waitForSeconds = new WaitForSeconds(0.2f);

    private float delay = 0.7f;

    private RectTransform canvasRect;

    /// <summary>
    /// Static so it outlives the scene: OnDisable writes it and SetPreviousPosition reads it when
    /// the map loads again.
    /// </summary>
    private static Vector3 previousPosition;

    private Coroutine scrollCoroutine;

    private void Awake()
    {
        // The canvas width is needed by GetPosition's clamp.
        canvasRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    }

    private void Start()
    {
        // Fresh entries, tutorials and rate-us prompts (opened here at a rate level) snap to the
        // player's level rather than animating.
        if (LoadingManager.previousScene == GameScene.None || LoadingManager.previousScene == GameScene.World || MapTutorialManager.IsTutorialRunning || rateUs.RateUs_IsRateTime(PlayerInfo.LevelIndex + 1))
        {
            SetDefaultPosition();
        }
        else if (LoadingManager.previousScene == GameScene.Upgrade)
        {
            // Returning from the upgrade scene restores the scroll where the player left it.
            SetPreviousPosition();
        }
        else
        {
            // Scenes other than Kitchen leave the scroll where the layout puts it.
            if (LoadingManager.previousScene != GameScene.Kitchen)
            {
                return;
            }
            if (LevelResultManager.resultState == LevelResultManager.ResultState.Win)
            {
                if (currentWorld.CurrentWorldNumber == currentWorld.LastUnlockedWorld)
                {
                    // Levels group in blocks of 40; for example current level 45 and player index
                    // 50 give blocks 1 and 1 (49 / 40), so it continues, while player index 81
                    // gives block 2 and restores the previous position.
                    if (currentLevel.LevelIndex / 40 >= (PlayerInfo.LevelIndex - 1) / 40)
                    {
                        if (PlayerInfo.LevelIndex < playerInfo.ChestLevelIndex)
                        {
                            // Shows the level just finished, then animates to the next one; Invoke
                            // uses the method name as a string, so renaming GoNextLevel breaks
                            // this without a compile error.
                            SetPosition(PlayerInfo.LevelIndex - 1);
                            Invoke("GoNextLevel", delay);
                        }
                        else
                        {
                            SetDefaultPosition();
                            // At or past the chest level, a shortage of keys sends the map toward
                            // a key-card level after the delay.
                            if (playerInfo.Keys < playerInfo.RequiredKeys)
                            {
                                Invoke("GoKeyCardLevel", delay);
                            }
                        }
                    }
                    else
                    {
                        SetPreviousPosition();
                    }
                }
                else
                {
                    SetPreviousPosition();
                    // A win in a world other than the last unlocked one moves to the first level
                    // of the kitchen block of the level just played.
                    Invoke("GoFirstLevelOfKitchen", delay);
                }
            }
            else
            {
                SetPreviousPosition();
            }
        }
    }

    private void OnEnable()
    {
        OnNewRestaurantUnlocked.Register(OnRestaurantUnlocked);
        OnChestRewardCollected.Register(OnChestUnlocked);
    }

    private void OnDisable()
    {
        OnNewRestaurantUnlocked.UnRegister(OnRestaurantUnlocked);
        OnChestRewardCollected.UnRegister(OnChestUnlocked);
        // Saves the scroll for the next time the map scene loads.
        previousPosition = scrollRect.content.localPosition;
    }

    private void OnChestUnlocked()
    {
        // Levels 15 and every multiple of 40 (such as 80) get no automatic move after a chest.
        if (PlayerInfo.LevelIndex != 15 && PlayerInfo.LevelIndex % 40 != 0)
        {
            Invoke("GoNextLevel", 1.4f);
        }
    }

    private void OnRestaurantUnlocked()
    {
        Invoke("GoNextLevel", 1f);
    }

    private void GoNextLevel()
    {
        if (!MapTutorialManager.IsTutorialRunning)
        {
            // Refreshes the player's level button with its current state before showing it.
            levelButtonsManager.SetLevel(PlayerInfo.LevelIndex, (int)levelStateManager.GetState(PlayerInfo.LevelIndex));
            if (!WindowController.IsWindowOpen)
            {
                OpenLevelWindowEvent.Raise();
            }
            Scroll(PlayerInfo.LevelIndex, null);
        }
    }

    private void GoKeyCardLevel()
    {
        if (!MapTutorialManager.IsTutorialRunning)
        {
            levelFinder.FindKeyCardLevel();
        }
    }

    private void GoFirstLevelOfKitchen()
    {
        if (!MapTutorialManager.IsTutorialRunning)
        {
            levelFinder.FindFirstLevelOfKitchen(currentLevel.LevelIndex / 40);
        }
    }

    public void Scroll(int levelIndex, Action onReachedDestination)
    {
        // Stopping the running scroll keeps two coroutines from fighting; the stopped one's
        // callback is then not called.
        if (scrollCoroutine != null)
        {
            StopCoroutine(scrollCoroutine);
        }
        scrollCoroutine = StartCoroutine(ScrollCoroutine(levelIndex, onReachedDestination));
    }

    public Transform GetLevelTransform(int levelIndex)
    {
        // Buttons repeat per world, so the index wraps: with a count of 120, level 250 uses button
        // 10.
        return levelButtonsManager.LevelButtons[levelIndex % LevelList.count].transform;
    }

    private IEnumerator ScrollCoroutine(int levelIndex, Action onReachedDestination)
    {
        // Only x of the content is kept, matching GetPosition, which produces x-only vectors.
        Vector3 startPosition = Vector3.right * scrollRect.content.localPosition.x;
        Vector3 endPosition = GetPosition(levelIndex);
        // The curve maps travel distance to duration; a result of zero or less skips the animation
        // and only snaps after the pause.
        float scrollTime = scrollTimePerDistance.Evaluate(Vector3.Distance(startPosition, endPosition));
        if (scrollTime > 0f)
        {
            float timer = 0f;
            while (timer < scrollTime)
            {
                timer += Time.deltaTime;
                // The timer can run past scrollTime on the last frame, so the exact position comes
                // from SetPosition after the pause.
                scrollRect.content.localPosition = Vector3.Lerp(startPosition, endPosition, speed.Evaluate(timer / scrollTime));
                yield return null;
            }
        }
        yield return waitForSeconds;
        SetPosition(levelIndex);
        onReachedDestination?.Invoke();
    }

    private void SetDefaultPosition()
    {
        // When the player is past this world (e.g. level 250 viewing world 2), it shows the
        // world's last level, 239. World 0, before the first is entered, has none: as uint its
        // bound wraps to the largest, so the player's level is shown.
        if (PlayerInfo.LevelIndex / LevelList.count > (uint)currentWorld.CurrentWorldNumber - 1)
        {
            SetPosition(currentWorld.CurrentWorldNumber * LevelList.count - 1);
        }
        else
        {
            SetPosition(PlayerInfo.LevelIndex);
        }
    }

    private void SetPreviousPosition()
    {
        // Before any OnDisable has run, the static holds a zero vector.
        scrollRect.content.localPosition = previousPosition;
    }

    private void SetPosition(int levelIndex)
    {
        scrollRect.content.localPosition = GetPosition(levelIndex);
    }

    private Vector3 GetPosition(int levelIndex)
    {
        // Negating the button's x brings that button to the content's origin.
        Vector3 position = Vector3.left * levelButtonsManager.LevelButtons[levelIndex % LevelList.count].transform.localPosition.x;
        // Caps x at minus half the canvas width: with a width of 1080, a button at x 200 yields
        // -200, clamped to -540, so early buttons do not scroll the content past that bound.
        position.x = Mathf.Clamp(position.x, float.MinValue, canvasRect.rect.width * -0.5f);
        return position;
    }
}
