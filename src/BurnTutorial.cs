/*
 * Tutorial that reacts when any bake place burns. It stays idle if it has already run as a
 * run-once tutorial, if the sublevel forbids burning or trashing, or if the tutorial provider is
 * busy. Otherwise it aims its second action at the burned object, with a circle and a hand, and
 * advances.
 */
using UnityEngine;

public class BurnTutorial : Tutorial
{
    protected override void Awake()
    {
        base.Awake();
        BakePlace.GlobalBurnedEvent += OnBurned;
    }

    /// <summary>
    /// Empty override, so none of the base class's enable work runs and this tutorial starts only
    /// from burn events.
    /// </summary>
    protected override void OnEnable()
    {

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        BakePlace.GlobalBurnedEvent -= OnBurned;
    }

    private void OnBurned(Transform transform)
    {
        if (!runOnce || !HasRun)
        {
            if (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType != SubLevel.SecondaryLimitType.noBurn &&
                LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType != SubLevel.SecondaryLimitType.noTrash &&
                !tutorialProvider.IsOccupied)
            {
                tutorialActions[1].VisibleAreas = new TutorialVisibleArea.Properties[]{
                    new TutorialVisibleArea.Properties(){target = transform, showCircle = true, showHand = true}
                };
                RunNext();
            }
        }
    }

    public void SetForcePause(bool pause)
    {
        if(pause)
        {
            Time.timeScale = 0;
        }
        else
        {
            // Resuming always sets a time scale of 1, not any earlier value.
            Time.timeScale = 1;
        }
    }
}
