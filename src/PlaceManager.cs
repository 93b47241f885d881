/*
 * Owns a list of places of one type, wires each place to itself, decides which are locked and
 * answers where an ingredient move may go. Awake gives every place this manager and its lock
 * state. Start deactivates the manager and its places while the main ingredient is locked.
 * HasPlace, AvailablePlaces and AvailablePlacesCount apply one filter over unlocked places and
 * return the first match, every match or the number of matches.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// Base class for all PlaceManagers.
/// </summary>
public abstract class PlaceManager<TManager, TPlace> : BasePlaceManager where TManager : PlaceManager<TManager, TPlace> where TPlace : Place<TManager, TPlace>
{
    /// <summary>
    /// Order matters, because a place's index decides whether it is unlocked and which match
    /// HasPlace returns first.
    /// </summary>
    [SerializeField]
    protected List<TPlace> places;
    /// <summary>
    /// Null marks this manager as the end of the chain, which is what lets its places serve
    /// customers.
    /// </summary>
    [SerializeField, Tooltip("You can leave this field empty if this is an [Intermediate/Bake]PlaceManager in PrefabMode and you want to be able to directly serve from this PlaceManager"), ShowIf("ShowNextPlaceManagerInInspector")]
    protected BasePlaceManager nextPlaceManager;

    public abstract PlaceManagerParameters BaseParams
    {
        get;
    }
    /// <summary>
    /// Named as the ShowIf condition, so it only controls whether nextPlaceManager appears in the
    /// inspector.
    /// </summary>
    protected abstract bool ShowNextPlaceManagerInInspector();
    public BasePlaceManager NextPlaceManager
    {
        get
        {
            return nextPlaceManager;
        }
    }

    protected virtual void Awake()
    {
        for (int i = 0; i < places.Count; i++)
        {
            // The cast holds only when the subclass passes its own type as TManager; otherwise it
            // throws.
            places[i].SetPlaceManager((TManager)this);
            // The first N places are unlocked, where N is the overridden count when the override
            // is on and BaseParams.UnlockedCount otherwise. E.g. N = 2 over four places unlocks
            // indices 0 and 1 and locks 2 and 3.
            places[i].IsLocked = i >= (overrideUnlockedCount ? overriddenUnlockedCount : BaseParams.UnlockedCount);
        }
    }

    private void Start()
    {
        // With the main ingredient locked, every place is deactivated first and then this manager.
        if (BaseParams.MainIngredient.IsLocked)
        {
            for (int i = 0; i < places.Count; i++)
            {
                places[i].gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the Awake rule again, so places follow a changed unlocked count.
    /// </summary>
    protected override void SetUnlockState()
    {
        for (int i = 0; i < places.Count; i++)
        {
            places[i].IsLocked = i >= (overrideUnlockedCount ? overriddenUnlockedCount : BaseParams.UnlockedCount);
        }
    }

    /// <summary>
    /// Returns the first unlocked place in list order that passes the condition, or null and false.
    /// With mustBeEmpty only emptiness counts and the ingredient list is ignored. Otherwise each
    /// listed ingredient must be present exactly when mustExist is true, and an empty list accepts
    /// any unlocked place.
    /// </summary>
    public override bool HasPlace(out BasePlace place, IngredientParameters.MoveCondition condition)
    {
        BasePlace tempPlace;

        foreach (TPlace p in places)
        {
            tempPlace = p;

            if (!tempPlace.IsLocked)
            {
                if (condition.mustBeEmpty)
                {
                    if (tempPlace.IsEmpty())
                    {
                        place = tempPlace;
                        return true;
                    }
                }
                else
                {
                    bool canPlaceInTarget = true;

                    // Stops at the first failed check, since one mismatch rules the place out.
                    foreach (IngredientParameters.MoveCondition.IngredientCondition ic in condition.ingredientsToCheck)
                    {
                        if (tempPlace.ContainsIngredient(ic.ingredient) != ic.mustExist)
                        {
                            canPlaceInTarget = false;
                            break;
                        }
                    }

                    if (canPlaceInTarget)
                    {
                        place = tempPlace;
                        return true;
                    }
                }
            }
        }

        place = null;
        return false;
    }

    /// <summary>
    /// Uses the same filter as HasPlace but collects every match in list order; an empty list means
    /// there is no match.
    /// </summary>
    public override List<BasePlace> AvailablePlaces(IngredientParameters.MoveCondition condition)
    {
        List<BasePlace> res = new List<BasePlace>();
        BasePlace tempPlace;

        foreach (TPlace p in places)
        {
            tempPlace = p;

            if (!tempPlace.IsLocked)
            {
                if (condition.mustBeEmpty)
                {
                    if (tempPlace.IsEmpty())
                    {
                        res.Add(tempPlace);                        
                    }
                }
                else
                {
                    bool canPlaceInTarget = true;

                    foreach (IngredientParameters.MoveCondition.IngredientCondition ic in condition.ingredientsToCheck)
                    {
                        if (tempPlace.ContainsIngredient(ic.ingredient) != ic.mustExist)
                        {
                            canPlaceInTarget = false;
                            break;
                        }
                    }

                    if (canPlaceInTarget)
                    {
                        res.Add(tempPlace);
                    }
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Uses the same filter again and counts the matches without building a list; when one of the
    /// three filters changes, the other two must change with it.
    /// </summary>
    public override int AvailablePlacesCount(IngredientParameters.MoveCondition condition)
    {
        int count = 0;
        BasePlace tempPlace;

        foreach (TPlace p in places)
        {
            tempPlace = p;

            if (!tempPlace.IsLocked)
            {
                if (condition.mustBeEmpty)
                {
                    if (tempPlace.IsEmpty())
                    {
                        count++;
                    }
                }
                else
                {
                    bool canPlaceInTarget = true;

                    foreach (IngredientParameters.MoveCondition.IngredientCondition ic in condition.ingredientsToCheck)
                    {
                        if (tempPlace.ContainsIngredient(ic.ingredient) != ic.mustExist)
                        {
                            canPlaceInTarget = false;
                            break;
                        }
                    }

                    if (canPlaceInTarget)
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }
}
