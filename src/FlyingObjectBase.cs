using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the pooled objects that fly from a start position to a target (dishes to customers,
/// coins and goal icons to the HUD). Flights use unscaled time, so they also run while the game is
/// paused, and StateChangedEvent reports each flight's start (true) and end (false).
/// </summary>
public abstract class FlyingObjectBase : PooledMonobehaviour
{
    [SerializeField] private float flightTime = 0.5f;

    public static event Action<bool> StateChangedEvent;

    /// <summary>
    /// Takes an object from this prefab's pool under parent, at startPosition, and flies it to
    /// target. onArrive runs on arrival, before the object goes back to its pool.
    /// </summary>
    protected T Launch<T>(Transform parent, Vector3 startPosition, Transform target, Action onArrive) where T : FlyingObjectBase
    {
        T flyingObject = Get<T>(parent);
        flyingObject.transform.position = startPosition;
        flyingObject.StartCoroutine(flyingObject.Fly(startPosition, target, onArrive));
        return flyingObject;
    }

    private IEnumerator Fly(Vector3 startPosition, Transform target, Action onArrive)
    {
        StateChangedEvent?.Invoke(true);

        float elapsed = 0f;
        while (elapsed < flightTime)
        {
            elapsed += Time.unscaledDeltaTime;
            transform.position = Vector3.Lerp(startPosition, target.position, elapsed / flightTime);
            yield return null;
        }
        transform.position = target.position;

        onArrive?.Invoke();
        StateChangedEvent?.Invoke(false);
        gameObject.SetActive(false);
    }
}
