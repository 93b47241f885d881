/*
 * Base for tap-driven ingredient dispensers; a subclass supplies the parameters through MyParams.
 * State goes from empty to preparing to ready and back to empty. A tap on a ready dispenser hands
 * out ingredients. A tap on an empty one with manual preparation starts the Prepare coroutine.
 * Prepare waits out the cooldown while filling a radial timer, skips the wait if the instant-cook
 * booster is on or the cooldown is not positive, then either dispenses at once (auto dispense) or
 * waits for the next tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public abstract class Dispenser : MonoBehaviour, IPointerDownHandler {
    [SerializeField]
    protected BasePlaceManager nextPlaceManager;
    [SerializeField]
    protected RadialTimerDisplay radialTimerDisplay;
    [SerializeField]
    private ToggleableBooster instantCookBooster;

    public enum State {
        empty, preparing, ready
    }

    protected State myState;

    private Animation myAnimation;
    private Image myImage;

    public State MyState {
        get {
            return myState;
        }
    }

    public BasePlaceManager NextPlaceManager {
        get { return nextPlaceManager; }
    }

    /// <summary>
    /// Passed to the next place manager, so only places that meet the ingredient's move rule
    /// receive it.
    /// </summary>
    public IngredientParameters.MoveCondition DispenseCondition{
        get { return MyParams().BaseIngredientToInstantiate.MoveFromDispenserCondition; }
    }

    protected abstract DispenserParameters MyParams();

    protected Animation MyAnimation {
        get {
            if (myAnimation == null) {
                myAnimation = GetComponent<Animation>();
            }
            return myAnimation;
        }
    }

    protected Image MyImage {
        get {
            if (myImage == null) {
                myImage = GetComponent<Image>();
            }
            return myImage;
        }
    }

    protected virtual void Awake() {
        // In Unity UI the last sibling is drawn on top, so the timer stays visible over the
        // dispenser's other children.
        radialTimerDisplay.transform.SetAsLastSibling();
    }

    public virtual void OnPointerDown(PointerEventData eventData) {
        // The click sound plays even when the ingredient is locked or the level is not in play.
        MyParams().ClickAudio?.Play();
        if (MyParams().BaseIngredientToInstantiate.IsLocked || LevelManager.Instance.MyLevelState != LevelManager.LevelState.playing) {
            return;
        }

        MyAnimation.Play("ToolOnClick");
        // A tap while preparing does nothing. A dispenser whose preparation type is not manual
        // never starts Prepare from a tap.
        if (MyState == State.ready) {
            ProvideIngredients();
        }
        else if (MyParams().MyPreparationType == DispenserParameters.OperationType.manual && MyState == State.empty) {
            StartCoroutine(Prepare());
        }
    }

    /// <summary>
    /// Single fill gives the ingredient to one place found by HasPlace; otherwise every available
    /// place gets one. The success event is raised before any place is looked up, and the state
    /// returns to empty whether or not a place was found.
    /// </summary>
    protected virtual void ProvideIngredients(){
        if (MyParams().BaseIngredientToInstantiate.IsLocked) {
            return;
        }

        MyParams().SuccessfulDispenseEvent?.Raise();
        if (MyParams().MyFillType == DispenserParameters.FillType.single) {
            if (nextPlaceManager.HasPlace(out BasePlace place, DispenseCondition)) {
                place.AddIngredient(MyParams().BaseIngredientToInstantiate);
            }
        }
        else {
            List<BasePlace> places = nextPlaceManager.AvailablePlaces(DispenseCondition);
            if (places.Count > 0) {
                foreach (BasePlace place in places) {
                    place.AddIngredient(MyParams().BaseIngredientToInstantiate);
                }
            }
        }

        myState = State.empty;
        radialTimerDisplay.SetVisibility(false);
    }


    protected virtual IEnumerator Prepare(){

        if (MyParams().BaseIngredientToInstantiate.IsLocked) {
            yield break;
        }
        if (MyParams().CooldownTime > 0 && !instantCookBooster.IsEnabled) {
            radialTimerDisplay.SetMode(RadialTimerDisplay.Mode.bake);
            radialTimerDisplay.SetRemainingRatio(0);
            radialTimerDisplay.SetVisibility(true);
            myState = State.preparing;
            // The bar is given 1 minus the remaining ratio, so it fills up as time runs out. A
            // remaining ratio of 0.75 shows as 0.25.
            var myTimer = new Timer(MyParams().CooldownTime, 1f);
            while (!myTimer.IsFinished()) {
                radialTimerDisplay.SetRemainingRatio(1 - myTimer.GetRemainingRatio());
                yield return null;
            }
            // Set to full after the loop because the last frame's value can stop short of 1.
            radialTimerDisplay.SetRemainingRatio(1);
        }
        // Reached at once when the cooldown was skipped. With manual dispense the dispenser now
        // waits for a tap.
        myState = State.ready;
        if (MyParams().MyDispenseType == DispenserParameters.OperationType.auto) {
            ProvideIngredients();
        }
    }
}
