/*
 * Holds inspector-set data for a map tutorial: a level index, whether to open the level window,
 * and an ordered array of actions. Each TutorialAction bundles an optional localized message, the
 * transform it points at, the screen areas left visible and the GameEvent tied to moving on. All
 * of this is exposed read-only.
 */
using UnityEngine;

public class MapTutorial : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private int levelIndex;

    [SerializeField]
    private bool openLevelWindow;

    [SerializeField]
    private TutorialAction[] tutorialActions;

    #endregion Fields

    #region Properties

    public int LevelIndex { get => levelIndex; }
    public bool OpenLevelWindow { get => openLevelWindow; }
    public TutorialAction[] TutorialActions { get => tutorialActions; }

    #endregion Properties

    #region Structs

    /// <summary>
    /// Marked serializable so Unity stores the actions array inside the MapTutorial component and
    /// shows it in the inspector.
    /// </summary>
    [System.Serializable]
    public class TutorialAction
    {
        #region Fields

        [SerializeField]
        private bool hasMessage;

        [SerializeField]
        private I2.Loc.LocalizedString localizedMessageContent;

        [SerializeField]
        private Transform messageTarget;

        [SerializeField]
        private TutorialVisibleArea.Properties[] visibleAreas;

        [SerializeField]
        private GameEvent goNextTutorialAction;

        #endregion Fields

        #region Properties

        public bool HasMessage { get => hasMessage; }
        public I2.Loc.LocalizedString LocalizedMessageContent { get => localizedMessageContent; }
        public Transform MessageTarget { get => messageTarget; }
        public TutorialVisibleArea.Properties[] VisibleAreas { get => visibleAreas; }
        public GameEvent GoNextTutorialAction { get => goNextTutorialAction; }

        #endregion Properties
    }

    #endregion Structs
}
