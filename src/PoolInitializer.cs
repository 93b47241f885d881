/*
 * Requests the pool of every listed prefab from Pool during Awake and discards the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolInitializer : MonoBehaviour
{
    [SerializeField]
    private List<PooledMonobehaviour> poolPrefabs;

    private void Awake()
    {
        for (int i = 0; i < poolPrefabs.Count; i++)
        {
            Pool.GetPool(poolPrefabs[i]);
        }
    }
}
