/*
 * Tutorial shown when a level fails on a secondary limit. It listens to
 * LevelManager.RunFailTutorial and, when allowed to run, sets the first action's message for the
 * limit broken. It points that action's visible area at the given transform and starts the steps.
 * When it may not run, or the limit type is none, it invokes the caller's callback at once.
 * OnRunFinished passes the end back to the caller.
 */
using I2.Loc;
using UnityEngine;

public class FailTutorial : Tutorial
{
    [SerializeField]
    LocalizedString burnString, trashString, unhappyCustomerString;

    System.Action onRunFinished;
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        // Subscribed in Start, not OnEnable; the empty OnEnable override does nothing in its
        // place.
        LevelManager.Instance.RunFailTutorial += OnRunFailTutorial;
    }

    protected override void OnDestroy(){
        // LevelManager may already be gone during teardown, so the unsubscribe is skipped then.
        if (LevelManager.Instance != null) {
            LevelManager.Instance.RunFailTutorial -= OnRunFailTutorial;
        }
    }

    protected override void OnEnable() {
    }

    void OnRunFailTutorial(Transform transform, System.Action onRunFinished, SubLevel.SecondaryLimitType type){
        // Stored before any branch, so every path, including an immediate finish, reaches the
        // caller.
        this.onRunFinished = onRunFinished;
        // Runs unless runOnce is set and the tutorial has already run.
        if (!runOnce || !HasRun) {

            switch (type) {
                // No secondary limit means nothing to explain, so the caller continues at once.
                case SubLevel.SecondaryLimitType.none:
                    OnRunFinished();
                    return;
                case SubLevel.SecondaryLimitType.noBurn:
                    tutorialActions[0].LocalizedMessageContent = burnString;
                    break;
                case SubLevel.SecondaryLimitType.noTrash:
                    tutorialActions[0].LocalizedMessageContent = trashString;
                    break;
                case SubLevel.SecondaryLimitType.noUnhappyCustomer:
                    tutorialActions[0].LocalizedMessageContent = unhappyCustomerString;
                    break;
            }

            tutorialActions[0].VisibleAreas[0].target = transform;
            currentIndex = -1;
            RunNext();
        }
        else {
            OnRunFinished();
        }
    }

    public void OnRunFinished(){
        onRunFinished?.Invoke();
    }
}
