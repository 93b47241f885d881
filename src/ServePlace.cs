/*
 * Keeps at most one dish under DishHolder and serves or trashes it on click. A dish arrives in one
 * of two ways: AddPrefab takes an existing one, or the first ingredient obtains a MainDish from
 * the manager's dish prefab. Every ingredient goes through _AddIngredient, which respects the
 * lock, optionally plays the add sound, creates the dish if needed and checks auto-serve once the
 * dish is baked. A single click serves a non-empty dish, and a double click resets it when the
 * manager's parameters allow trashing.
 */
using UnityEngine;

public class ServePlace : Place<ServePlaceManager, ServePlace>
{
    [SerializeField] private Transform DishHolder;

    private Animation myAnimation;

    protected override void Start()
    {
        base.Start();
        myAnimation = GetComponent<Animation>();
    }

    public override bool AddPrefab(Dish dishPrefab)
    {
        // Only an empty spot accepts a dish; otherwise false is returned and the caller keeps it.
        // SetParent with false keeps the dish's local transform values relative to the holder.
        if (myDish == null)
        {
            myDish = dishPrefab;
            myDish.transform.SetParent(DishHolder, false);
            myDish.SetContainerVisibility(false);
            myDish.SetDisplayMode(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public override bool AddIngredient(IngredientParameters ingredient)
    {
        // The public path plays the add sound and reports success; AddIngredient2 does the same
        // work silently and drops the result.
        return _AddIngredient(ingredient, true);
    }

    public override void AddIngredient2(IngredientParameters ingredient)
    {
        _AddIngredient(ingredient, false);
    }

    private bool _AddIngredient(IngredientParameters ingredient, bool playAudio)
    {
        if (isLocked)
            return false;

        if(playAudio)
            myPlaceManager.MyParams.IngredientAddAudio?.Play();

        // A missing or destroyed dish is replaced by a fresh one, which is hidden-container,
        // non-display and marked baked.
        if (myDish == null || !myDish)
        {
            myDish = myPlaceManager.MyParams.DishPrefab.GetComponent<MainDish>().Get<MainDish>(DishHolder);
            myDish.SetContainerVisibility(false);
            myDish.SetDisplayMode(false);
            myDish.SetBakedMode(Dish.BakeMode.baked);
        }

        myDish.AddIngredient(ingredient);

        // Only baked dishes trigger the auto-serve check; a dish created here is always baked,
        // while one handed in through AddPrefab keeps its own bake mode.
        if (myDish.MyBakeMode == Dish.BakeMode.baked)
            CheckAutoServe();

        return true;
    }

    public override bool ContainsIngredient(IngredientParameters ingredient)
    {
        // IsEmpty is checked first so a null dish is never dereferenced.
        return !IsEmpty() && myDish.ContainsIngredient(ingredient);
    }

    public override bool IsEmpty()
    {
        return myDish == null || myDish.IsEmpty();
    }

    protected override bool Serve()
    {
        if (base.Serve())
        {
            // The success event fires only when the base serve succeeds.
            myPlaceManager.BaseParams.SuccessfulClickEvent?.Raise();
            return true;
        }

        return false;
    }

    protected override void OnSingleClick()
    {
        myAnimation.Play("ToolOnClick");

        if (!IsEmpty())
            Serve();
    }

    protected override void OnDoubleClick()
    {
        myAnimation.Play("ToolOnClick");

        if (!IsEmpty() && myPlaceManager.MyParams.TrashingAllowed)
        {
            // Trashing resets the dish in place instead of removing it, so the spot keeps the same
            // object and emptiness then comes from the dish itself.
            myDish.Reset();
            RaiseTrashedEvent();
        }
    }

    protected override bool CanServe()
    {
        return true;
    }
}
