using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Puts the player into analytics segments (Firebase user properties): app opens, app tag,
/// language, counted actions and optional values such as the world reached.
/// </summary>
public class HappySegment : MonoBehaviour
{
    public static HappySegment instance { get; private set; }

    /// <summary>
    /// Starts made so far, this one included.
    /// </summary>
    public static int appOpenCount
    {
        get => PlayerPrefs.GetInt("HappySegment_AppOpenCount", 0);
        private set => PlayerPrefs.SetInt("HappySegment_AppOpenCount", value);
    }

    /// <summary>
    /// Created before the first scene, so every start is counted.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnBeforeSceneLoad()
    {
        if (instance == null)
            new GameObject(typeof(HappySegment).ToString(), typeof(HappySegment));
    }

    void Awake()
    {
        // Only the first instance survives. Later ones destroy their whole GameObject.
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        appOpenCount++;
        FirebaseAnalytics.SetUserProperty("appOpen", appOpenCount.ToString());
    }

    public void AppTag_Change(AppEnum appTag)
    {
        FirebaseAnalytics.SetUserProperty("appTag", appTag.ToString());
    }

    /// <summary>
    /// Counts the action; the segment holds how often it happened.
    /// </summary>
    public static void SegmentControll(SegmentEnum segment)
    {
        int count = PlayerPrefs.GetInt("HappySegment_" + segment, 0) + 1;
        PlayerPrefs.SetInt("HappySegment_" + segment, count);
        FirebaseAnalytics.SetUserProperty(segment.ToString(), count.ToString());
    }

    public static void Segment_language(string language)
    {
        FirebaseAnalytics.SetUserProperty("language", language);
    }

    public void Segment_Optional(string segmentName, int value)
    {
        FirebaseAnalytics.SetUserProperty(segmentName, value.ToString());
    }
}
