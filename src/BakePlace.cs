using System.Collections;
using UnityEngine;

/// <summary>
/// Spot that bakes what it is given over its manager's bake time, then burns it if it is left
/// there for the burn time. A single click hands a baked dish on to the next place manager, or
/// serves it when this manager is the last in line; a double click throws the dish away.
/// </summary>
public class BakePlace : Place<BakePlaceManager, BakePlace>
{
    public enum State
    {
        empty, baking, baked, burned
    }

    [SerializeField] private Transform dishHolder;
    [SerializeField] private RadialTimerDisplay radialTimerDisplay;
    [SerializeField] private ToggleableBooster instantCookBooster;
    [SerializeField] private ToggleableBooster noBurnBooster;

    private State myState;
    private Coroutine bakeCoroutine;

    /// <summary>
    /// Raised with the place's transform whenever a dish burns in any bake place.
    /// </summary>
    public static event System.Action<Transform> GlobalBurnedEvent;

    public State MyState => myState;

    /// <summary>
    /// Takes a whole dish only when the spot is empty, and starts baking it.
    /// </summary>
    public override bool AddPrefab(Dish dishPrefab)
    {
        if (isLocked || !IsEmpty())
        {
            return false;
        }

        if (myDish != null && myDish)
        {
            myDish.gameObject.SetActive(false);
        }

        myDish = dishPrefab;
        myDish.transform.SetParent(dishHolder, false);
        myDish.SetContainerVisibility(false);
        myDish.SetDisplayMode(false);
        StartBaking();
        return true;
    }

    /// <summary>
    /// Adds the ingredient to the dish in the spot, making one if there is none, and starts baking
    /// when the spot was not already busy.
    /// </summary>
    public override bool AddIngredient(IngredientParameters ingredient)
    {
        if (isLocked)
            return false;

        if (myDish == null || !myDish)
        {
            myDish = myPlaceManager.MyParams.DishPrefab.GetComponent<MainDish>().Get<MainDish>(dishHolder);
            myDish.SetContainerVisibility(false);
            myDish.SetDisplayMode(false);
        }

        myDish.AddIngredient(ingredient);

        if (myState == State.empty)
            StartBaking();

        return true;
    }

    public override bool ContainsIngredient(IngredientParameters ingredient)
    {
        return !IsEmpty() && myDish.ContainsIngredient(ingredient);
    }

    public override bool IsEmpty()
    {
        return myDish == null || myDish.IsEmpty();
    }

    private void StartBaking()
    {
        bakeCoroutine = StartCoroutine(Bake());
    }

    private IEnumerator Bake()
    {
        myState = State.baking;
        myDish.SetBakedMode(Dish.BakeMode.notBaked);
        myPlaceManager.OnBakeBegin();

        // With no bake time or the instant cook booster on, the dish is baked at once.
        float bakeTime = myPlaceManager.MyParams.BakeTime;
        if (bakeTime > 0 && !instantCookBooster.IsEnabled)
        {
            radialTimerDisplay.SetMode(RadialTimerDisplay.Mode.bake);
            radialTimerDisplay.SetRemainingRatio(0);
            radialTimerDisplay.SetVisibility(true);
            Timer bakeTimer = new Timer(bakeTime, 1f);
            while (!bakeTimer.IsFinished())
            {
                // The bar fills up as the dish bakes.
                radialTimerDisplay.SetRemainingRatio(1 - bakeTimer.GetRemainingRatio());
                yield return null;
            }
        }

        myState = State.baked;
        myDish.SetBakedMode(Dish.BakeMode.baked);
        myPlaceManager.OnBakeEnd();
        myPlaceManager.MyParams.BakedEvent?.Raise();

        if (CanServe())
            CheckAutoServe();

        // The no burn booster keeps a baked dish from burning.
        if (myState != State.baked || noBurnBooster.IsEnabled)
        {
            radialTimerDisplay.SetVisibility(false);
            yield break;
        }

        radialTimerDisplay.SetMode(RadialTimerDisplay.Mode.burn);
        radialTimerDisplay.SetRemainingRatio(1);
        radialTimerDisplay.SetVisibility(true);
        Timer burnTimer = new Timer(myPlaceManager.MyParams.BurnTime, 1f);
        while (!burnTimer.IsFinished())
        {
            // The bar empties as the dish gets closer to burning.
            radialTimerDisplay.SetRemainingRatio(burnTimer.GetRemainingRatio());
            yield return null;
        }
        radialTimerDisplay.SetVisibility(false);

        myState = State.burned;
        myDish.SetBakedMode(Dish.BakeMode.burned);
        myPlaceManager.OnBurn();
        bakeCoroutine = null;
        GlobalBurnedEvent?.Invoke(transform);
    }

    /// <summary>
    /// Stops baking and leaves the spot empty; the dish itself is left to the caller.
    /// </summary>
    private void Clear()
    {
        if (bakeCoroutine != null)
        {
            StopCoroutine(bakeCoroutine);
            bakeCoroutine = null;
        }
        radialTimerDisplay.SetVisibility(false);
        myState = State.empty;
        myPlaceManager.OnClear();
    }

    protected override bool Serve()
    {
        if (base.Serve())
        {
            // The dish left for a customer.
            if (myDish == null)
            {
                Clear();
                myPlaceManager.BaseParams.SuccessfulClickEvent?.Raise();
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hands the baked dish on: as a whole in prefab mode, otherwise its ingredients go into the
    /// first place of the next manager that does not hold them yet.
    /// </summary>
    private void MoveToNextPlace()
    {
        BasePlaceManager nextPlaceManager = myPlaceManager.NextPlaceManager;
        IngredientParameters.MoveCondition condition = new IngredientParameters.MoveCondition();

        if (myPlaceManager.BaseParams.PrefabMode)
        {
            condition.mustBeEmpty = true;
            if (nextPlaceManager.HasPlace(out BasePlace prefabPlace, condition) && prefabPlace.AddPrefab(myDish))
            {
                myDish = null;
                Clear();
                myPlaceManager.BaseParams.SuccessfulClickEvent?.Raise();
            }
            return;
        }

        for (int i = 0; i < myDish.ingredients.Count; i++)
        {
            condition.ingredientsToCheck.Add(new IngredientParameters.MoveCondition.IngredientCondition { ingredient = myDish.ingredients[i], mustExist = false });
        }

        if (nextPlaceManager.HasPlace(out BasePlace place, condition))
        {
            // Only the first ingredient is added with its sound.
            place.AddIngredient(myDish.ingredients[0]);
            for (int i = 1; i < myDish.ingredients.Count; i++)
            {
                place.AddIngredient2(myDish.ingredients[i]);
            }

            myDish.gameObject.SetActive(false);
            myDish = null;
            Clear();
            myPlaceManager.BaseParams.SuccessfulClickEvent?.Raise();
        }
    }

    protected override void OnSingleClick()
    {
        if (myState != State.baked)
            return;

        if (CanServe())
            Serve();
        else
            MoveToNextPlace();
    }

    /// <summary>
    /// Throws away whatever the spot holds, baked, burned or still baking; the dish is kept for
    /// reuse.
    /// </summary>
    protected override void OnDoubleClick()
    {
        if (!IsEmpty())
        {
            myDish.Reset();
            Clear();
            RaiseTrashedEvent();
        }
    }
}
