/*
 * Shows or hides the free-gems button according to ad readiness and the reward's watch rules, both
 * at Start and on each new day.
 */
using UnityEngine;

public class GemAdButtonController : MonoBehaviour
{
    [SerializeField] GameObject button;
    [SerializeField] AdEvent adEvent;
    [SerializeField] AdReward adReward;

    void Start()
    {
        CheckButtonState();
    }

    void OnEnable()
    {
        GameTimer.NewDayEvent += OnNewDay;

    }
    void OnDisable()
    {
        GameTimer.NewDayEvent -= OnNewDay;
    }

    void OnNewDay(int hours)
    {
        CheckButtonState();
    }

    void CheckButtonState()
    {
        SetButtonState();
        // Rechecked after 5 and 10 seconds, so a button hidden because no ad was ready yet can
        // appear if one becomes ready.
        Invoke("SetButtonState",  5f);
        Invoke("SetButtonState", 10f);
    }

    void SetButtonState()
    {
        button.SetActive(adEvent.IsAdReady && adReward.CanWatch);
    }
}
