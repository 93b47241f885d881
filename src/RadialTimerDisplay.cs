/*
 * Draws a circular timer whose look switches between a bake sprite set and a burn sprite set.
 * Showing turns the content on at once. Hiding plays a hide animation and leaves the deactivation
 * to OnTimerHidden. A mode change on visible content also goes through that animation, so the
 * sprites are swapped while the content is hidden and it reappears in the new mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialTimerDisplay : MonoBehaviour
{
    public enum Mode { bake, burn }

    [SerializeField]
    private GameObject content;
    [SerializeField]
    private Animation contentAnimation;
    [SerializeField]
    private GameObject breathingMask;

    [Header("Images")]
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private Image fillBarImage;
    [SerializeField]
    private Image foregroundImage;

    [Header("Bake Sprites")]
    [SerializeField]
    private Sprite bakeBackgroundSprite;
    [SerializeField]
    private Sprite bakeFillBarSprite;
    [SerializeField]
    private Sprite bakeForegroundSprite;

    [Header("Burn Sprites")]
    [SerializeField]
    private Sprite burnBackgroundSprite;
    [SerializeField]
    private Sprite burnFillBarSprite;
    [SerializeField]
    private Sprite burnForegroundSprite;

    private bool isVisible;
    private Mode mode;
    private System.Action _OnTimerHidden;

    // Start is called before the first frame update
    void Start()
    {
        RectTransform myRectTransorm = GetComponent<RectTransform>();

        Vector3 myScale = transform.lossyScale;
        Vector3 parentScale = transform.root.localScale;

        // Sets the local scale to the root's scale divided by the current world scale. With a
        // local scale of 1, the timer then ends up at the root's scale. E.g. a root scale of 1 and
        // a world scale of 2 give a local scale of 0.5.
        myScale.x = parentScale.x / myScale.x;
        myScale.y = parentScale.y / myScale.y;
        myScale.z = parentScale.z / myScale.z;

        transform.localScale = myScale;
    }

    public void SetVisibility(bool value)
    {
        if (value != isVisible)
        {
            // Content being hidden is not deactivated here; OnTimerHidden does that.
            if (value)
            {
                content.SetActive(true);
            }
            else
            {
                contentAnimation.Play("RadialTimerHide");
            }

            isVisible = value;
        }
    }

    public void SetMode(Mode mode)
    {
        if(mode != this.mode)
        {
            // Visible content hides first and picks up the new mode in OnTimerHidden. Active
            // content that is already hiding needs nothing more, since OnTimerHidden reads the
            // stored mode. Inactive content swaps sprites straight away.
            if(content.activeSelf)
            {
                if(isVisible)
                {
                    contentAnimation.Play("RadialTimerHide");
                }
            }
            else
            {
                SetUIMode(mode);
            }

            this.mode = mode;
        }
    }

    /// <summary>
    /// Applies the stored mode while the content is inactive and turns it back on only if it is
    /// still meant to be visible. A mode change therefore reappears, and a plain hide stays hidden.
    /// </summary>
    public void OnTimerHidden()
    {
        content.SetActive(false);
        SetUIMode(mode);

        if(isVisible)
        {
            content.SetActive(true);
        }

        _OnTimerHidden?.Invoke();
    }

    private void SetUIMode(Mode mode)
    {
        switch (mode)
        {
            case Mode.bake:
                backgroundImage.sprite = bakeBackgroundSprite;
                fillBarImage.sprite = bakeFillBarSprite;
                foregroundImage.sprite = bakeForegroundSprite;
                breathingMask.SetActive(false);
                break;
            case Mode.burn:
                backgroundImage.sprite = burnBackgroundSprite;
                fillBarImage.sprite = burnFillBarSprite;
                foregroundImage.sprite = burnForegroundSprite;
                // Only burn mode shows the breathing mask.
                breathingMask.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Sets the fill of the timer bar to the given ratio of remaining time.
    /// </summary>
    public void SetRemainingRatio(float remainingRatio)
    {
        // Unity's Image clamps fillAmount to 0..1; e.g. 0.25 shows a quarter of the bar.
        fillBarImage.fillAmount = remainingRatio;
    }
}
