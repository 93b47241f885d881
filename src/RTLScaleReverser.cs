/*
 * Mirrors the object horizontally while the active language is right-to-left, rechecking on each
 * localization event. isReversed records the current mirroring, so the XOR flips the scale only
 * when language direction and state disagree and repeated events do not toggle it twice.
 */
using I2.Loc;
using NaughtyAttributes;
using UnityEngine;

[DisallowMultipleComponent]
public class RTLScaleReverser : MonoBehaviour
{
	private bool isReversed;

	private void OnEnable()
	{
		LocalizationManager.OnLocalizeEvent += OnLocalize;
		OnLocalize();
	}

	private void OnDisable()
	{
		LocalizationManager.OnLocalizeEvent -= OnLocalize;
	}

	private void OnLocalize()
	{
		if (LocalizationManager.IsRight2Left ^ isReversed)
		{
			isReversed = !isReversed;
			Vector3 scale = transform.localScale;
			// Only x is negated, mirroring horizontally.
			scale.x *= -1f;
			transform.localScale = scale;
		}
	}

	[Button]
	private void AddToChildren()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.GetComponent<RTLScaleReverser>() == null)
			{
				transform.GetChild(i).gameObject.AddComponent<RTLScaleReverser>();
			}
		}
	}
}
