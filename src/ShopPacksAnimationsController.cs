/*
 * On each enable, waits 0.06 seconds of unscaled time, then plays ShopPack on each animator in
 * turn with the same delay. An empty list is filled from the children.
 */
using System.Collections;
using UnityEngine;

public class ShopPacksAnimationsController : MonoBehaviour
{
	[SerializeField] Animator[] animators;

	void OnEnable()
	{
		StartCoroutine(Animate());
	}

	IEnumerator Animate()
	{
		WaitForSecondsRealtime waitForSeconds = new WaitForSecondsRealtime(0.06f);

		yield return waitForSeconds;

		if (animators.Length == 0)
			animators = GetComponentsInChildren<Animator>();

		for (int i = 0; i < animators.Length; i++)
		{
			animators[i].Play("ShopPack");
			yield return waitForSeconds;
		}
	}
}
