/*
 * Tutorial step driven by a timer. StartTimerEvent restarts the wait and CancelTimerEvent stops
 * it. After waitTime, the step polls once a second until the tutorial provider is free, then
 * advances with RunNext.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class DummyTutorial : Tutorial {
    [SerializeField]
    private GameEvent StartTimerEvent, CancelTimerEvent;
    [SerializeField]
    private float waitTime;

    private WaitForSeconds wait, shortWait;
    private IngredientParameters.MoveCondition moveCondition;


    protected override void Awake(){
        base.Awake();
        wait = new WaitForSeconds(waitTime);
        shortWait = new WaitForSeconds(1);

        moveCondition = new IngredientParameters.MoveCondition();
        moveCondition.mustBeEmpty = true;
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so events are only heard while enabled.
    /// </summary>
    protected override void OnEnable() {
        StartTimerEvent.Register(OnStartTimer);
        CancelTimerEvent.Register(OnCancelTimer);
    }

    private void OnDisable() {
        StartTimerEvent.UnRegister(OnStartTimer);
        CancelTimerEvent.UnRegister(OnCancelTimer);
    }

    private void OnStartTimer(){
        // Stopping first means a repeated start restarts the wait instead of running two timers.
        StopAllCoroutines();
        StartCoroutine(Timer());
    }

    
    private void OnCancelTimer(){
        StopAllCoroutines();
    }

    private IEnumerator Timer(){
        yield return wait;
        while (tutorialProvider.IsOccupied) {
            yield return shortWait;
        }
        RunNext();
    }
}
