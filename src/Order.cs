/*
 * Holds an order as a list of dish entries, with a copy constructor and a count property that
 * grows or shrinks the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class Order
{
    [FormerlySerializedAs("newDishes")]
    public List<int> intDishes;

    /// <summary>
    /// previousOrder must not be null; its list is copied into a new list, so later edits to one
    /// order leave the other alone.
    /// </summary>
    public Order(Order previousOrder)
    {
        intDishes = new List<int>(previousOrder.intDishes);
    }

    public Order()
    {
        intDishes = new List<int>();
    }

    public int IntDishesCount
    {
        get
        {
            return intDishes.Count;
        }

        // Growing pads the end with -1 and shrinking removes from the end: 2 to 4 appends two -1
        // entries, and 4 to 1 drops the last three.
        set
        { 
            int oldCount = intDishes.Count;
            if(value > oldCount)
            {
                for (int i = 0; i < value - oldCount; i++)
                {
                    intDishes.Add(-1);
                }
            }
            if (value < oldCount)
            {
                for (int i = 0; i < oldCount - value; i++)
                {
                    intDishes.RemoveAt(intDishes.Count - 1);
                }
            }
        }
    }
}
