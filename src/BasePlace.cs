/*
 * Abstract base for a kitchen spot that holds ingredients or a dish. Subclasses decide emptiness,
 * contents and what may be added. Trashing is reported through this instance's own GameEvent and
 * also through a static event that all listeners share.
 */
using UnityEngine;
using NaughtyAttributes;

public abstract class BasePlace : MonoBehaviour
{
    [SerializeField] private GameEvent TrashedEvent;
    [ShowNonSerializedField]
    protected bool isLocked = false;
    public bool IsLocked
    {
        get => isLocked;
        set => isLocked = value;
    }
    public static event System.Action GlobalTrashedEvent;
    public abstract bool IsEmpty();
    public abstract bool ContainsIngredient(IngredientParameters ingredient);
    public abstract bool AddPrefab(Dish dishPrefab);
    public virtual void AddIngredient2(IngredientParameters ingredient)
    {
        // By default the bool result of AddIngredient is discarded.
        AddIngredient(ingredient);
    }
    public abstract bool AddIngredient(IngredientParameters ingredient);
    protected void RaiseTrashedEvent()
    {
        TrashedEvent.Raise();
        GlobalTrashedEvent?.Invoke();
    }
}
