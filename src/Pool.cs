using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable instances of one prefab. A pool belongs to the scene it was made in; the next scene
/// makes a new one on first use. An instance returns to its pool when it is disabled (see
/// PooledMonobehaviour.OnDisable).
/// </summary>
public class Pool : MonoBehaviour
{
    private static Dictionary<PooledMonobehaviour, Pool> pools = new Dictionary<PooledMonobehaviour, Pool>();

    private PooledMonobehaviour prefab;

    private Queue<PooledMonobehaviour> objects = new Queue<PooledMonobehaviour>();

    /// <summary>
    /// A new pool starts with the prefab's InitialPoolSize instances, all inactive.
    /// </summary>
    public static Pool GetPool(PooledMonobehaviour prefab)
    {
        // A pool destroyed with its scene compares equal to null and is replaced.
        if (pools.TryGetValue(prefab, out Pool existingPool) && existingPool != null)
        {
            return existingPool;
        }

        Pool pool = new GameObject("Pool-" + prefab.name).AddComponent<Pool>();
        pool.prefab = prefab;
        pool.GrowPool();
        pools[prefab] = pool;
        return pool;
    }

    /// <summary>
    /// The instance is handed out as it was left: inactive. An empty pool grows by
    /// InitialPoolSize first; instances destroyed since they came back are dropped.
    /// </summary>
    public T Get<T>() where T : PooledMonobehaviour
    {
        PooledMonobehaviour pooledObject = null;
        while (pooledObject == null)
        {
            if (objects.Count == 0)
            {
                GrowPool();
            }
            pooledObject = objects.Dequeue();
        }
        return pooledObject as T;
    }

    private void GrowPool()
    {
        // At least one, so Get always has an instance to hand out.
        int count = Mathf.Max(1, prefab.InitialPoolSize);
        for (int i = 0; i < count; i++)
        {
            PooledMonobehaviour pooledObject = Instantiate(prefab, transform);
            pooledObject.gameObject.name = prefab.name + " " + i;
            pooledObject.OnDestroyEvent += () => AddObjectToAvailable(pooledObject);
            if (pooledObject.gameObject.activeSelf)
            {
                pooledObject.gameObject.SetActive(false);
            }
            else
            {
                AddObjectToAvailable(pooledObject);
            }
        }
    }

    private void AddObjectToAvailable(PooledMonobehaviour pooledObject)
    {
        objects.Enqueue(pooledObject);
    }
}
