/*
 * Runs an ordered list of tutorial steps through a TutorialProvider, each step setting input
 * blocking, tint, message and highlighted areas. It starts either from Start when runOnStart is
 * set, or by registering RunNext on a start event in OnEnable. Either way it needs the optional
 * sublevel to match and, for runOnce tutorials, the saved finished flag to be unset. currentIndex
 * begins at -1 so the first RunNext shows step 0. The GoToNextEvent field is then swapped to each
 * step's own advance event. Going past the last step hides the provider's message and areas.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Serialized description of one step; RunTutorialAction turns it into provider calls.
    /// </summary>
    [System.Serializable]
    public class TutorialAction
    {
        [SerializeField] private bool blockInput;
        [SerializeField] private bool tintBackground;
        [SerializeField, Range(0.0f, 1.0f), FormerlySerializedAs("tintBackground")] private float backgroundTint;
        [SerializeField] private TutorialModifier messageMode;
        /// <summary>
        /// Turned into text with ToString only when the step runs with show mode.
        /// </summary>
        [SerializeField] private I2.Loc.LocalizedString localizedMessageContent;
        [SerializeField] private Transform messageTarget;
        /// <summary>
        /// Null or empty hides every visible area for this step.
        /// </summary>
        [SerializeField] private TutorialVisibleArea.Properties[] visibleAreas;
        /// <summary>
        /// The event that moves past this step; null leaves no event registered to advance from it.
        /// </summary>
        [SerializeField] private GameEvent goToNextEvent;
        [SerializeField] private UnityEvent onRun;

        public bool BlockInput => blockInput;
        public bool TintBackground => tintBackground;
        public float BackgroundTint => backgroundTint;
        public TutorialModifier MessageMode => messageMode;

        public I2.Loc.LocalizedString LocalizedMessageContent
        {
            get => localizedMessageContent;
            set => localizedMessageContent = value;
        }
        public Transform MessageTarget => messageTarget;
        public TutorialVisibleArea.Properties[] VisibleAreas
        {
            get => visibleAreas;
            set => visibleAreas = value;
        }
        public GameEvent GoToNextEvent => goToNextEvent;
        public UnityEvent OnRun => onRun;
    }

    /// <summary>
    /// hide removes the message, show replaces it, doNothing leaves whatever message is on screen.
    /// </summary>
    public enum TutorialModifier
    {
        hide,
        doNothing,
        show
    }

    [SerializeField] protected TutorialProvider tutorialProvider;

    [Tooltip("Set this field if you want this tutorial to appear only on a specific sublevel")]
    [SerializeField] private SubLevel correspondingSublevel;
    [SerializeField] private bool runOnStart;
    /// <summary>
    /// Starts as the trigger for the first step and is reassigned by RunNext to the current step's
    /// advance event.
    /// </summary>
    [Tooltip("The event that triggers this tutorial to start"), SerializeField, HideIf(nameof(runOnStart))]
    private GameEvent GoToNextEvent;
    [SerializeField]
    protected bool runOnce;
    [SerializeField]
    private bool sendAnalyticsEvent;
    [SerializeField, ShowIf(EConditionOperator.Or, nameof(runOnce), nameof(sendAnalyticsEvent))]
    private string key;

    [SerializeField] protected List<TutorialAction> tutorialActions;

    /// <summary>
    /// -1 before the first step, then the index of the step on screen; a value past the last step
    /// means the tutorial ended.
    /// </summary>
    protected int currentIndex;

    private static string keyPrefix = "tutorial_isFinished_";

    /// <summary>
    /// Saved through FileBasedPrefs under keyPrefix plus key and read as false when absent, so
    /// runOnce tutorials stay done across sessions.
    /// </summary>
    protected bool HasRun
    {
        get => FileBasedPrefs.GetBool(keyPrefix + key, false);
        set => FileBasedPrefs.SetBool(keyPrefix + key, value);
    }

    protected virtual void Awake() {
        currentIndex = -1;
    }
    protected virtual void OnEnable()
    {
        // Same gate as Start, but for event-started tutorials it only subscribes; the first step
        // runs when the event fires.
        if(!runOnStart && (!runOnce || !HasRun) && (correspondingSublevel == null || CurrentLevelHolder.Instance.CurrentSubLevel == correspondingSublevel)){
            // Taken off first, so enabling again does not add a second handler.
            GoToNextEvent.UnRegister(RunNext);
            GoToNextEvent.Register(RunNext);
        }
    }
    protected virtual void Start()
    {
        if (runOnStart && (!runOnce || !HasRun) && (correspondingSublevel == null || CurrentLevelHolder.Instance.CurrentSubLevel == correspondingSublevel))
        {
            RunNext();
        }
    }

    protected void RunNext()
    {
        // Only the first call sends the start event. A key of "intro-shop" becomes
        // "Tutorial:Gameplay:intro_shop_Start".
        if (currentIndex == -1 && sendAnalyticsEvent)
        {
            string keyModified = key.Replace('-', '_') + "_Start";
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:Gameplay:" + keyModified);
        }
        ++currentIndex;
        if (currentIndex < tutorialActions.Count)
        {
            RunTutorialAction(tutorialActions[currentIndex]);
            // Swaps registration only when the event changes, so consecutive steps sharing one
            // event keep a single handler.
            if (GoToNextEvent != tutorialActions[currentIndex].GoToNextEvent)
            {
                if (GoToNextEvent != null)
                {
                    GoToNextEvent.UnRegister(RunNext);
                }
                GoToNextEvent = tutorialActions[currentIndex].GoToNextEvent;
                if (GoToNextEvent != null)
                {
                    GoToNextEvent.Register(RunNext);
                }
            }
            // The finished flag and end analytics are set when the last step is shown, not when it
            // is dismissed.
            if (currentIndex == tutorialActions.Count - 1)
            {
                if (runOnce)
                {
                    HasRun = true;
                }
                if (sendAnalyticsEvent)
                {
                    string keyModified = key.Replace('-', '_');
                    HappyAnalyticEvents.LogEvent("Tutorial:Gameplay:" + keyModified, "Tutorial_Gameplay_" + keyModified, "");
                }
            }
        }
        else
        {
            // Past the end: stop listening and clear the overlay.
            GoToNextEvent?.UnRegister(RunNext);
            tutorialProvider.HideMessage();
            tutorialProvider.HideAllVisibleAreas();
        }
    }

    protected virtual void OnDestroy()
    {
        GoToNextEvent?.UnRegister(RunNext);
    }
	
	/// <summary>
	/// Does nothing when no provider is set. previewMode only skips OnRun, and every call here uses
	/// the default.
	/// </summary>
	private void RunTutorialAction(TutorialAction tutorialAction, bool previewMode = false)
    {
        if (tutorialProvider != null)
        {
            tutorialProvider.SetBackground(tutorialAction.BlockInput, tutorialAction.BackgroundTint, null);
            bool hideMessage = false;
            switch (tutorialAction.MessageMode)
            {
                case TutorialModifier.hide:
                    hideMessage = true;
                    break;

                case TutorialModifier.show:
                    tutorialProvider.ShowMessage(tutorialAction.LocalizedMessageContent.ToString(), tutorialAction.MessageTarget);
                    break;

                default:
                    break;
            }
            // Areas are updated before the message is hidden because HideMessage checks
            // IsOccupied. Hiding last lets areas shown by this step stop the overlay fading out.
            if (tutorialAction.VisibleAreas != null && tutorialAction.VisibleAreas.Length > 0)
            {
                tutorialProvider.ShowVisibleAreas(tutorialAction.VisibleAreas);
            }
            else
            {
                tutorialProvider.HideAllVisibleAreas();
            }
            if (hideMessage)
            {
                tutorialProvider.HideMessage();
            }
            if (!previewMode)
            {
                tutorialAction.OnRun?.Invoke();
            }
        }
    }
}
