/*
 * Deactivates the whole GameObject, not only this component.
 */
using UnityEngine;

public class SelfDisabler : MonoBehaviour
{
	public void DisableSelf()
	{
		gameObject.SetActive(false);
	}
}
