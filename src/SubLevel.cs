/*
 * Sub-level definition asset holding its kitchen and a primary limit by time or customer count,
 * plus a secondary restriction. It also holds a goal type and amount, a gem reward, customer
 * pacing and patience, and a hidden order list. OrderListCount grows or shrinks the order list at
 * its end, creating the list when needed. UnlockAllNecessaryIngredients collects the distinct dish
 * indices across all orders and looks up each dish's ingredients in the level manager's kitchen
 * database. It then unlocks each distinct ingredient and clears the kitchen's fully-upgraded flag
 * whenever an unlock returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Upgrades;
using System.Collections.ObjectModel;

[CreateAssetMenu(fileName = "New SubLevel", menuName = "Gameplay/SubLevel", order = 51)]
public class SubLevel : ScriptableObject
{
    [SerializeField] private KitchenInfo myKitchenInfo;

    [Header("Limits")]
    [SerializeField] private LimitType myLimitType;
    /// <summary>
    /// The inspector shows the time limit or the customer limit, depending on the limit type.
    /// </summary>
    [SerializeField, ShowIf("HasTimeLimit")] private int timeLimit;
    [SerializeField, ShowIf("HasCustomerLimit")] private int customerLimit;
    [SerializeField] private SecondaryLimitType mySecondaryLimitType;

    [Header("Goal")]
    [SerializeField] private GoalType myGoalType;
    [SerializeField] private int goalAmount;
    [SerializeField] private int gemReward;

    /// <summary>
    /// The slider stores the minimum in x and the maximum in y, both within 0 to 20.
    /// </summary>
    [SerializeField, MinMaxSlider(0f, 20f)] private Vector2 timeBetweenCustomers;
    [SerializeField, Tooltip("Set this to true if you want customers to wait indefinitely")] private bool infinitePatience;
    [SerializeField] private float customerPatience = 30f;

    [HideInInspector, SerializeField] private List<Order> orderList;

    public KitchenInfo MyKitchenInfo => myKitchenInfo;
    public LimitType MyLimitType => myLimitType;
    public int TimeLimit => timeLimit;
    private bool HasTimeLimit() { return MyLimitType == LimitType.time; }
    public int CustomerLimit => customerLimit;
    private bool HasCustomerLimit() { return MyLimitType == LimitType.customerCount; }
    public SecondaryLimitType MySecondaryLimitType => mySecondaryLimitType;
    public GoalType MyGoalType => myGoalType;
    public int GoalAmount => goalAmount;
    public int GemReward { get => gemReward; set => gemReward = value; }
    public Vector2 TimeBetweenCustomers => timeBetweenCustomers;
    public float CustomerPatience => customerPatience;
    public bool InfinitePatience => infinitePatience;
    /// <summary>
    /// A read-only view over the live list, so later resizing shows through it.
    /// </summary>
    public ReadOnlyCollection<Order> OrderList => orderList.AsReadOnly();
    public int OrderListCount { 
        get { 
            if (orderList == null)
                orderList = new List<Order>();

            return orderList.Count; 
        } 
        set { 
            if (orderList == null)
                orderList = new List<Order>();

            int originalCount = orderList.Count;

            // Example: with three orders, setting 5 appends two new orders and setting 1 removes
            // the last two; an equal value changes nothing.
            if (value > originalCount)
            {
                for (int i = 0; i < value - originalCount; i++)
                {
                    orderList.Add(new Order());
                }
            }

            if (value < originalCount)
            {
                for (int i = 0; i < originalCount - value; i++)
                {
                    orderList.RemoveAt(orderList.Count - 1);
                }
            }
        } 
    }

    public enum GoalType { coins, likes, dishes }
    public enum LimitType { time, customerCount }
    public enum SecondaryLimitType { none, noBurn, noTrash, noUnhappyCustomer }

    public void UnlockAllNecessaryIngredients()
    {
        // Without a running LevelManager and its kitchen database nothing is unlocked.
        if (LevelManager.Instance != null && LevelManager.Instance.KitchenDatabase != null)
        {
            List<int> intDishList = new List<int>();

            for (int i = 0; i < orderList.Count; i++)
            {
                for (int j = 0; j < orderList[i].IntDishesCount; j++)
                {
                    // Each dish index is kept once even if several orders share it.
                    if (!intDishList.Contains(orderList[i].intDishes[j]))
                        intDishList.Add(orderList[i].intDishes[j]);
                }
            }

            List<IngredientParameters> necessaryIngredientsList = new List<IngredientParameters>();

            for (int i = 0; i < intDishList.Count; i++)
            {
                // The dish index is turned into an id and then into that dish's ingredient list,
                // copied into a new list.
                List<IngredientParameters> listOfIngredientsFromIntDish = new List<IngredientParameters>(LevelManager.Instance.KitchenDatabase.GetListOfIngredients(LevelManager.Instance.KitchenDatabase.GetIdFromIndex(intDishList[i])));

                for (int j = 0; j < listOfIngredientsFromIntDish.Count; j++)
                {
                    if (!necessaryIngredientsList.Contains(listOfIngredientsFromIntDish[j]))
                    {
                        necessaryIngredientsList.Add(listOfIngredientsFromIntDish[j]);
                    }
                }
            }

            for (int i = 0; i < necessaryIngredientsList.Count; i++)
            {
                // The flag is cleared once for each ingredient whose Unlock returns true, always
                // for this kitchen's index.
                if (necessaryIngredientsList[i].Unlock())
                {
                    KitchenUpgradeInfo.SetFullyUpgraded(myKitchenInfo.Index, false);
                }
            }
        }
    }
}
