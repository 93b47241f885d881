/*
 * Reveals text letter by letter by making every visible character transparent and then restoring
 * each one's color after a realtime wait, so it runs even with the time scale at zero.
 * Right-to-left languages reveal each line from its last character back to its first. Animate
 * restarts the reveal, and AnimationFinishedEvent fires once all characters are back.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TextAnimation : MonoBehaviour
{
	[SerializeField]
	private float timeBetweenChars;

	private TMP_Text textComponent;

	private bool isAfterStart;

	private WaitForSecondsRealtime wait;

	public event System.Action AnimationFinishedEvent;

	private void Awake()
	{
		textComponent = GetComponent<TMP_Text>();
		// The wait is built once from timeBetweenChars, so changing that field later has no
		// effect.
		wait = new WaitForSecondsRealtime(timeBetweenChars);
	}

	private void Start()
	{
		isAfterStart = true;
	}

	public void Animate()
	{
		// Stops a reveal in progress so two loops do not write the same colors.
		StopAllCoroutines();
		StartCoroutine(AnimateVertexColors());
	}

	private IEnumerator AnimateVertexColors()
	{
		// Animate called before Start has run waits here until Start flags it.
		while (!isAfterStart)
		{
			yield return null;
		}
		// Rebuilds textInfo so the character count and vertex colors match the current text.
		textComponent.ForceMeshUpdate();
		TMP_TextInfo textInfo = textComponent.textInfo;
		int charCount = textInfo.characterCount;
		Color32[] originalColors = new Color32[charCount];
		Color32 color = new Color32(0, 0, 0, 0);
		for (int i = 0; i < charCount; i++)
		{
			// Invisible characters such as spaces are stored as transparent, since they have no
			// quad to color.
			originalColors[i] = GetCharColor(textInfo, i);
			SetCharColor(textInfo, i, color);
		}
		textComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
		// One frame passes with everything hidden before the first letter returns.
		yield return null;
		int j;
		if (I2.Loc.LocalizationManager.IsRight2Left)
		{
			// Lines are taken top to bottom, characters within a line from lastCharacterIndex down
			// to firstCharacterIndex.
			for (j = 0; j < textInfo.lineCount; j++)
			{
				int k = textInfo.lineInfo[j].lastCharacterIndex;
				while (k >= textInfo.lineInfo[j].firstCharacterIndex)
				{
					SetCharColor(textInfo, k, originalColors[k]);
					textComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
					yield return wait;
					k--;
				}
			}
		}
		else
		{
			for (j = 0; j < charCount; j++)
			{
				SetCharColor(textInfo, j, originalColors[j]);
				textComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
				yield return wait;
			}
		}
		this.AnimationFinishedEvent?.Invoke();
	}

	private Color32 GetCharColor(TMP_TextInfo textInfo, int characterIndex)
	{
		int materialReferenceIndex = textInfo.characterInfo[characterIndex].materialReferenceIndex;
		int vertexIndex = textInfo.characterInfo[characterIndex].vertexIndex;
		Color32[] colors = textInfo.meshInfo[materialReferenceIndex].colors32;
		if (textInfo.characterInfo[characterIndex].isVisible)
		{
			// The first corner's color stands for the whole character when it is restored.
			return colors[vertexIndex];
		}
		return new Color32(0, 0, 0, 0);
	}

	private void SetCharColor(TMP_TextInfo textInfo, int characterIndex, Color32 color)
	{
		int materialReferenceIndex = textInfo.characterInfo[characterIndex].materialReferenceIndex;
		Color32[] colors = textInfo.meshInfo[materialReferenceIndex].colors32;
		int vertexIndex = textInfo.characterInfo[characterIndex].vertexIndex;
		// Each visible character is a quad of four vertices starting at vertexIndex, all set to
		// one color.
		if (textInfo.characterInfo[characterIndex].isVisible)
		{
			colors[vertexIndex] = color;
			colors[vertexIndex + 1] = color;
			colors[vertexIndex + 2] = color;
			colors[vertexIndex + 3] = color;
		}
	}
}
