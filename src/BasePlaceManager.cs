/*
 * Abstract base for managers that own places, with queries for free places under a move condition
 * and a way to force how many places count as unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BasePlaceManager : MonoBehaviour
{
    protected bool overrideUnlockedCount = false;

    protected int overriddenUnlockedCount = 0;

    public void OverrideUnlockedCount(int newUnlockedCount)
    {
        // The value and the flag are set before SetUnlockState runs, so the subclass sees the
        // override; nothing in this class clears the flag again.
        overriddenUnlockedCount = newUnlockedCount;
        overrideUnlockedCount = true;

        SetUnlockState();
    }

    protected abstract void SetUnlockState();

    public abstract bool HasPlace(out BasePlace place, IngredientParameters.MoveCondition condition);

    public abstract List<BasePlace> AvailablePlaces(IngredientParameters.MoveCondition condition);

    public abstract int AvailablePlacesCount(IngredientParameters.MoveCondition condition);
}
