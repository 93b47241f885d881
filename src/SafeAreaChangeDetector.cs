/*
 * Raises OnSafeAreaChanged whenever Screen.safeArea differs from the value last seen, checking
 * once per frame. A detector GameObject is created automatically after the first scene loads and
 * is kept across scene loads. Any extra instance destroys its own GameObject in Awake.
 */
using UnityEngine;

public class SafeAreaChangeDetector : MonoBehaviour
{
    public static event System.Action OnSafeAreaChanged;

    Rect lastSafeArea;
    static SafeAreaChangeDetector instance = null;

    // Create detector at runtime so users don't necessarily have to add it manually
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void OnAfterSceneLoad()
    {
        GameObject detector = new GameObject("SafeAreaChangeDetector");
        detector.AddComponent<SafeAreaChangeDetector>();
        DontDestroyOnLoad(detector);
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Recording the starting value in Awake means Update fires only on an actual change, not
        // on the first frame.
        lastSafeArea = Screen.safeArea;
    }

    void Update()
    {
        if (Screen.safeArea != lastSafeArea)
        {
            lastSafeArea = Screen.safeArea;
            OnSafeAreaChanged?.Invoke();
        }
    }
}
