/*
 * Draws the tutorial overlay: a tinted background, one positioned message, and a growing pool of
 * visible-area highlights, with RaycastMask deciding whether input passes through. Tint changes
 * animate in unscaled time and drive the visible-area material cutoff along with the background
 * colour. Hiding the message or the areas calls CheckIfActive. When neither the message nor any
 * area is active, it fades the tint to zero and then disables content. Background clicks raise
 * clickedEvent, but ShowMessage blocks them until 0.5 s after the message text animation reports
 * it has finished.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialProvider : MonoBehaviour
{
    [SerializeField] private AnimationCurve tintAnimationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
    [SerializeField] private float tintAnimationDuration = 0.25f;

    [SerializeField] private GameObject messageHolder;
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private TextAnimation messageTextAnimation;
    [SerializeField] private I2.Loc.Localize messageLocalize;

    [SerializeField] private TutorialVisibleArea visibleAreaPrefab;
    [SerializeField] private GameObject content;
    [SerializeField] private Image background;

    [SerializeField] private Material visibleAreaMaterial;
    [SerializeField] private RaycastMask raycastMask;
    [SerializeField] private GameEvent clickedEvent;

    /// <summary>
    /// Pooled highlights, grown on demand and never removed.
    /// </summary>
    private List<TutorialVisibleArea> myVisibleAreas;
    private Coroutine tintAnimationCoroutine;
    private Coroutine onTextAnimationFinishedCoroutine;
    /// <summary>
    /// Cleared by ShowMessage and set again by AllowBackgroundClicksDelayed.
    /// </summary>
    [System.NonSerialized] private bool allowBackgroundClicks = true;

    public GameEvent ClickedEvent => clickedEvent;

    /// <summary>
    /// True while the message or any pooled area is active; CheckIfActive uses it to decide whether
    /// the overlay can close.
    /// </summary>
    public bool IsOccupied
    {
        get
        {
            if (messageHolder.activeSelf == true)
            {
                return true;
            }
            for (int i = 0; i < myVisibleAreas.Count; i++)
            {
                if (myVisibleAreas[i].gameObject.activeSelf)
                {
                    return true;
                }
            }
            return false;
        }
    }

    #region MonoBehaviour

    /// <summary>
    /// Pre-creates three areas, and starts the background transparent so the first tint fades in
    /// from clear.
    /// </summary>
    private void Awake()
    {
        myVisibleAreas = new List<TutorialVisibleArea>();
        AddVisibleAreas(3);
        background.material.color = Color.clear;
    }

    private void OnEnable()
    {
        messageHolder.SetActive(false);
        content.SetActive(false);
        // Paired with the unsubscribe in OnDisable so re-enabling does not stack handlers.
        messageTextAnimation.AnimationFinishedEvent += OnTextAnimationFinished;
    }

    private void AddVisibleAreas(int count)
    {
        for (int i = 0; i < count; i++)
        {
            TutorialVisibleArea visibleArea = Instantiate(visibleAreaPrefab, content.transform, false);
            visibleArea.Hide();
            visibleArea.transform.SetAsLastSibling();
            myVisibleAreas.Add(visibleArea);

            // These are needed for clicking to work on the visible areas
            raycastMask.images.Add(visibleArea.MyImage);
            // images and clickable are added together, keeping each area's image and flag at the
            // same index.
            raycastMask.clickable.Add(true);
        }
    }

    private void CheckIfActive()
    {
        if (!IsOccupied)
        {
            // IsOccupied is checked again in the callback because a message or area may be shown
            // during the fade; content is disabled only if still unused.
            SetBackground(false, 0.0f, delegate
            {
                if (!IsOccupied)
                {
                    content.SetActive(false);
                }
            });
        }
    }

    #endregion

    public void SetBackground(bool blockInput, float backgroundTint = 1f, System.Action OnCompleted = null)
    {
        // Not blocking input means RaycastMask always lets input through.
        raycastMask.alwaysAllowInput = !blockInput;
        SetBackgroundColor(backgroundTint, OnCompleted);
    }

    private void SetBackgroundColor(float backgroundTint, System.Action OnCompleted = null)
    {
        backgroundTint = Mathf.Clamp01(backgroundTint);
        // Only one animation writes the colour at a time. A stopped animation never calls its
        // OnCompleted, so a pending close from CheckIfActive is dropped when a new tint starts.
        if (tintAnimationCoroutine != null)
        {
            StopCoroutine(tintAnimationCoroutine);
        }
        tintAnimationCoroutine = StartCoroutine(AnimateBackgroundColor(backgroundTint, OnCompleted));
        // Areas use this to delay their outer circle while the background is tinted.
        bool backgroundTinted = backgroundTint > 0.0f;
        for (int i = 0; i < myVisibleAreas.Count; i++)
        {
            myVisibleAreas[i].SetBackgroundMode(backgroundTinted);
        }
    }

    private IEnumerator AnimateBackgroundColor(float backgroundTint, System.Action OnCompleted = null)
    {
        float initialTime = Time.unscaledTime;
        Color originalColor = background.material.color;
        // Alpha is 0.67 times the tint. A tint of 0.5 gives alpha 0.335 and a cutoff of 0.665.
        Color finalColor = new Color(0.0f, 0.0f, 0.0f, 0.67f * backgroundTint);
        while (Time.unscaledTime - initialTime <= tintAnimationDuration)
        {
            float normalizedTime = tintAnimationCurve.Evaluate((Time.unscaledTime - initialTime) / tintAnimationDuration);
            // Lerping from the current colour lets an interrupted fade continue from where it
            // stopped.
            Color newColor = Color.Lerp(originalColor, finalColor, normalizedTime);
            background.material.color = newColor;
            visibleAreaMaterial.SetFloat("_Cutoff", 1.0f - newColor.a);
            yield return null;
        }

        // Setting the final value after the loop lands exactly on the target even if the last
        // frame overshot the duration.
        background.material.color = finalColor;
        visibleAreaMaterial.SetFloat("_Cutoff", 1.0f - finalColor.a);
        OnCompleted?.Invoke();
    }

    /// <summary>
    /// The content parameter is the text; this.content is the overlay GameObject.
    /// </summary>
    public void ShowMessage(string content, Transform target)
    {
        allowBackgroundClicks = false;
        if (onTextAnimationFinishedCoroutine != null)
        {
            StopCoroutine(onTextAnimationFinishedCoroutine);
        }
        Debug.Log(content);
        this.content.SetActive(true);
        messageHolder.SetActive(true);
        messageText.text = content;
        messageLocalize.OnLocalize(true);
        messageTextAnimation.Animate();
        // Without a target the message sits at its parent's origin.
        if (target != null)
        {
            messageHolder.transform.position = target.position;
        }
        else
        {
            messageHolder.transform.localPosition = Vector3.zero;
        }
    }

    public void HideMessage()
    {
        messageHolder.SetActive(false);
        CheckIfActive();
    }

    public void OnTextAnimationFinished()
    {
        if (onTextAnimationFinishedCoroutine != null)
        {
            StopCoroutine(onTextAnimationFinishedCoroutine);
        }
        // Restarting the delay means clicks unlock 0.5 s after the most recent finished animation.
        onTextAnimationFinishedCoroutine = StartCoroutine(AllowBackgroundClicksDelayed());
    }

    private IEnumerator AllowBackgroundClicksDelayed()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        allowBackgroundClicks = true;
    }

    public void ShowVisibleAreas(TutorialVisibleArea.Properties[] properties)
    {
        content.SetActive(true);
        // Five properties with three pooled areas adds two. The pool is not shrunk.
        if (myVisibleAreas.Count < properties.Length)
        {
            AddVisibleAreas(properties.Length - myVisibleAreas.Count);
        }
        // Every area is hidden first, then the first properties.Length are shown, so areas left
        // from a previous step disappear.
        for (int i = 0; i < myVisibleAreas.Count; i++)
        {
            myVisibleAreas[i].Hide();
            if (i < properties.Length)
            {
                myVisibleAreas[i].Show(properties[i]);
            }
        }
    }

    public void HideAllVisibleAreas()
    {
        for (int i = 0; i < myVisibleAreas.Count; i++)
        {
            myVisibleAreas[i].Hide();
        }
        CheckIfActive();
    }

    /// <summary>
    /// Raises clickedEvent only when the message delay has passed.
    /// </summary>
    public void OnBackgroundClicked()
    {
        if (allowBackgroundClicks)
        {
            clickedEvent.Raise();
        }
    }

    private void OnDisable()
    {
        messageTextAnimation.AnimationFinishedEvent -= OnTextAnimationFinished;
    }
}
