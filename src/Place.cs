/*
 * Generic base for a clickable slot that holds one dish, tied to the manager type that owns it.
 * The PlaceManager hands itself in through SetPlaceManager. Start then picks the sprite from the
 * lock and upgrade state. When the manager has no next manager, Start also subscribes to the
 * waiter booster, level state and customer waiting events. Presses are split into single and
 * double clicks for subclasses, and the waiter path serves a baked dish by flying a copy of it to
 * a waiting customer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using NaughtyAttributes;

/// <summary>
/// Base class for all Places.
/// </summary>
public abstract class Place<TManager, TPlace> : BasePlace, IPointerDownHandler where TManager : PlaceManager<TManager, TPlace> where TPlace : Place<TManager, TPlace>
{
    [SerializeField]
    private float doubleClickTime = 0.3f;

    /// <summary>
    /// Must be set through SetPlaceManager before Start runs, because Start and CanServe both read
    /// it.
    /// </summary>
    protected TManager myPlaceManager;
    protected Dish myDish;
    [SerializeField]
    protected Sprite lockedSprite;
    [SerializeField]
    protected Sprite unlockedSprite;
    [SerializeField]
    private bool changeSpriteBasedOnUpgradeState;
    [SerializeField, ShowIf("changeSpriteBasedOnUpgradeState")]
    private List<Sprite> unlockedSprites;
    [SerializeField]
    protected FlyingObject FlyingDishPrefab;
    [SerializeField]
    protected ToggleableBooster waiterBooster;

    /// <summary>
    /// Unscaled time of the press that opened the current double-click window.
    /// </summary>
    private float lastClickTime;

    protected abstract void OnSingleClick();
    protected abstract void OnDoubleClick();

    /// <summary>
    /// Only places whose manager ends the chain take part in auto serving. Start and OnDestroy both
    /// use this test, so subscribing and unsubscribing stay paired.
    /// </summary>
    protected virtual bool CanServe()
    {
        //This place should only have a waiter booster if it's last in line.
        return myPlaceManager.NextPlaceManager == null;
    }

    protected virtual void Start()
    {
        Image image = GetComponent<Image>();

        if (isLocked)
        {
            image.sprite = lockedSprite;
        }
        else
        {
            image.sprite = unlockedSprite;

            // Walks down from the upgrade state to the nearest level that has a sprite. E.g.
            // upgradeState 3 with entries [a, null]: 3 and 2 are out of range and 1 is null, so a
            // is used; if nothing matches, unlockedSprite stays. The list is read whatever
            // changeSpriteBasedOnUpgradeState holds, since that flag only drives the inspector.
            for (int i = myPlaceManager.BaseParams.upgradeState; i >= 0; i--)
            {
                if (i < unlockedSprites.Count && unlockedSprites[i] != null)
                {
                    image.sprite = unlockedSprites[i];
                    break;
                }
            }
        }

        // The Image is switched off when no sprite was found, instead of drawing an empty image.
        image.enabled = image.sprite != null;

        if (CanServe())
        {
            waiterBooster.BoosterToggledEvent += OnWaiterToggled;
            LevelManager.Instance.LevelStateChangedEvent += OnLevelStateChanged;
            Customer.WaitingEvent += CheckAutoServe;
        }
    }

    protected virtual void OnDestroy()
    {
        if (CanServe())
        {
            waiterBooster.BoosterToggledEvent -= OnWaiterToggled;
            Customer.WaitingEvent -= CheckAutoServe;

            // LevelManager.Instance is checked first because the level manager may already be gone
            // at teardown.
            if (LevelManager.Instance != null)
            {
                LevelManager.Instance.LevelStateChangedEvent -= OnLevelStateChanged;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        bool isFirstClick = true;

        // lastClickTime moves only on a single click, so every press within doubleClickTime of
        // that click counts as a double. With 0.3 s, presses at 0, 0.2 and 0.25 give single,
        // double, double, and a press at 0.4 is single again. The timing is recorded even when the
        // level is not playing.
        if (Time.unscaledTime - lastClickTime <= doubleClickTime)
        {
            isFirstClick = false;
        }
        else
        {
            lastClickTime = Time.unscaledTime;
        }

        if (LevelManager.Instance.MyLevelState == LevelManager.LevelState.playing)
        {
            if(isFirstClick)
            {
                myPlaceManager.BaseParams.ClickAudio?.Play();
                OnSingleClick();
            }
            else
            {
                OnDoubleClick();
            }
        }
    }

    #region Waiter
    protected void OnWaiterToggled(bool state)
    {
        if (state)
        {
            CheckAutoServe();
        }
    }

    protected void OnLevelStateChanged(LevelManager.LevelState levelState)
    {
        CheckAutoServe();
    }

    /// <summary>
    /// Reached when the booster turns on, when the level state changes or when a customer starts
    /// waiting; it serves only if all three conditions hold.
    /// </summary>
    protected void CheckAutoServe()
    {
        if (waiterBooster.IsEnabled && LevelManager.Instance.MyLevelState == LevelManager.LevelState.playing && !IsEmpty())
        {
            Serve();
        }
    }

    /// <summary>
    /// Serves the food in this place to a random waiting customer if any.
    /// </summary>
    protected virtual bool Serve()
    {
        // HasCustomer looks for a waiting customer that wants this dish's ID and gives the
        // position to fly to; unbaked dishes are never served.
        if (myDish.MyBakeMode == Dish.BakeMode.baked && LevelManager.Instance.HasCustomer(out Customer targetCustomer, out Transform initialPosition, myDish.GetID()))
        {
            // The method returns true once such a customer is found, whether or not
            // SetOrderToReceiving accepts here.
            if (targetCustomer.SetOrderToReceiving(myDish.GetID()))
            {
                for (int i = 0; i < myDish.ingredients.Count; i++)
                {
                    myDish.ingredients[i].OnServe();
                }

                // A pooled display copy is built from the manager's dish prefab, with the same
                // ingredients and the baked look. The place's own dish is then hidden and its
                // reference cleared, which leaves the place empty.
                MainDish movingMainDish = myPlaceManager.BaseParams.DishPrefab.GetComponent<MainDish>().Get<MainDish>(transform, true);
                movingMainDish.ingredients = new List<IngredientParameters>(myDish.ingredients);
                movingMainDish.UpdateIngredientDisplays();
                movingMainDish.SetDisplayMode(true);
                movingMainDish.SetContainerVisibility(true);
                movingMainDish.SetBakedMode(Dish.BakeMode.baked);
                // The ID is read before myDish is cleared, because the arrival callback runs
                // later.
                string dishId = myDish.GetID();

                myDish.gameObject.SetActive(false);
                myDish = null;

                // The flight starts at this place and ends at the customer's position; the order
                // is only handed over on arrival.
                FlyingObject flyingDish = FlyingDishPrefab.Create(transform.root, transform.position, initialPosition, ()=>
                {
                    targetCustomer.ReceiveOrder(dishId);
                });

                movingMainDish.transform.SetParent(flyingDish.transform, false);
            }
            
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Only the first assignment is kept; later calls log an error and leave the manager unchanged.
    /// </summary>
    public void SetPlaceManager(TManager newPlaceManager)
    {
        if(myPlaceManager == null)
        {
            myPlaceManager = newPlaceManager;
        }
        else
        {
            Debug.LogError("THIS PLACE ALREADY HAS A PLACEMANAGER ASSIGNED!");
        }
    }
}
