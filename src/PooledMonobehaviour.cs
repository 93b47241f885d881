/*
 * Base for pooled components: each Get overload asks Pool for an instance keyed by this prefab,
 * then optionally activates, parents and places it. When an instance is disabled, OnDisable
 * deactivates its GameObject and raises OnDestroyEvent so listeners learn it has left use.
 */
using System;
using UnityEngine;

public class PooledMonobehaviour : MonoBehaviour
{
	[SerializeField]
	private int initialPoolSize = 1;

	public int InitialPoolSize => initialPoolSize;

	public event Action OnDestroyEvent;

	public virtual void OnDisable()
	{
		gameObject.SetActive(false);
		if (OnDestroyEvent != null)
		{
			OnDestroyEvent();
		}
	}

	public T Get<T>(bool enable = true) where T : PooledMonobehaviour
	{
		T pooledObject = Pool.GetPool(this).Get<T>();
		if (enable)
		{
			pooledObject.gameObject.SetActive(true);
		}
		return pooledObject;
	}

	/// <summary>
	/// This overload always activates the instance, since it calls Get&lt;T&gt;() with the default
	/// enable of true.
	/// </summary>
	public T Get<T>(Transform parent, bool resetTransform = false) where T : PooledMonobehaviour
	{
		T pooledObject = Get<T>();
		// With worldPositionStays false the prefab's local position and rotation carry over
		// relative to the new parent.
		pooledObject.transform.SetParent(parent, worldPositionStays: false);
		if (resetTransform)
		{
			pooledObject.transform.localPosition = Vector3.zero;
			pooledObject.transform.localRotation = Quaternion.identity;
		}
		return pooledObject;
	}

	public T Get<T>(Transform parent, Vector3 relativePosition, Quaternion relativeRotation, bool enable = true) where T : PooledMonobehaviour
	{
		// Activation is decided by the caller's flag here, unlike the parent-only overload.
		T pooledObject = Get<T>(enable);
		pooledObject.transform.SetParent(parent, worldPositionStays: false);
		pooledObject.transform.localPosition = relativePosition;
		pooledObject.transform.localRotation = relativeRotation;
		return pooledObject;
	}
}
