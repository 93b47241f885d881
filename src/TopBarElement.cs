/*
 * Shows a currency count in the top bar and animates increases. When the count rises outside the
 * Kitchen scene, it waits, plays the bar animation and an optional sound, then counts up from the
 * last settled value. Any other change is written at once.
 */
using System.Collections;

using TMPro;

using UnityEngine;

public class TopBarElement : MonoBehaviour
{

    #region Fields

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Currency currency;

    [SerializeField]
    private TextMeshProUGUI countText;

    [SerializeField]
    private AnimationCurve animationCurve;

    [SerializeField]
    private SimpleAudioEvent addCurrencyAudio;

    /// <summary>
    /// Holds the last value written by SetCountText. The count-up starts here, so a restarted
    /// animation begins at the last settled number rather than a partly counted one.
    /// </summary>
    private int previousCount;
    private int displayCount;

    #endregion Fields

    #region Methods

    #region Unity Functions

    private void OnEnable()
    {
        SetCountText();
        currency.Register(OnCurrencyCountChanged);
    }

    private void OnDisable()
    {
        currency.UnRegister(OnCurrencyCountChanged);
    }

    #endregion Unity Functions

    private void OnCurrencyCountChanged()
    {
        if (currency.Count > previousCount && LoadingManager.currentScene != GameScene.Kitchen)
        {
            // A count still running is stopped, so one count writes the text at a time.
            StopAllCoroutines();
            StartCoroutine(this.SetCountTextCoroutine());
        }
        else
        {
            SetCountText();
        }
    }

    private void SetCountText()
    {
        previousCount = currency.Count;
        countText.text = currency.Count.ToString();
    }

    private IEnumerator SetCountTextCoroutine()
    {
        float timer = 0f;
        float duration = 1.2f;

        yield return new WaitForSeconds(1.8f);

        animator.Play("TopBarElement", -1, 0);

        if (addCurrencyAudio != null)
        {
            addCurrencyAudio.Play();
        }

        while (timer <= duration)
        {
            // For example, going from 100 to 150 with the curve at 0.5 shows 125. The loop runs
            // about 1.2 s after the 1.8 s wait, and SetCountText then writes the exact count.
            displayCount = (int)Mathf.Lerp(previousCount, currency.Count, animationCurve.Evaluate(timer / duration));
            countText.text = displayCount.ToString();
            timer += Time.deltaTime;
            yield return null;
        }

        SetCountText();
    }

    #endregion Methods
}
