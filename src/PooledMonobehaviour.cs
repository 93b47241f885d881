using System;
using UnityEngine;

public class PooledMonobehaviour : MonoBehaviour
{
	[SerializeField]
	private int initialPoolSize = 1;

	public int InitialPoolSize => initialPoolSize;

	public event Action OnDestroyEvent;

	/// <summary>
	/// Deactivating here and then raising OnDestroyEvent is how an instance signals it can be
	/// reused; subscribers run after the object is already inactive.
	/// </summary>
	public virtual void OnDisable()
	{
		gameObject.SetActive(false);
		if (this.OnDestroyEvent != null)
		{
			this.OnDestroyEvent();
		}
	}

	public T Get<T>(bool enable = true) where T : PooledMonobehaviour
	{
		// Pool.GetPool is keyed on this instance, so calling Get on a prefab draws from that
		// prefab's pool.
		T val = Pool.GetPool(this).Get<T>();
		if (enable)
		{
			val.gameObject.SetActive(true);
		}
		return val;
	}

	public T Get<T>(Transform parent, bool resetTransform = false) where T : PooledMonobehaviour
	{
		T val = Get<T>();
		val.transform.SetParent(parent, worldPositionStays: false);
		if (resetTransform)
		{
			val.transform.localPosition = Vector3.zero;
			val.transform.localRotation = Quaternion.identity;
		}
		return val;
	}

	public T Get<T>(Transform parent, Vector3 relativePosition, Quaternion relativeRotation, bool enable = true) where T : PooledMonobehaviour
	{
		T val = Get<T>(enable);
		val.transform.SetParent(parent, worldPositionStays: false);
		val.transform.localPosition = relativePosition;
		val.transform.localRotation = relativeRotation;
		return val;
	}
}
