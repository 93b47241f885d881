/*
 * Decides when to pop up an ad offer: a coin offer at Start after a lost level, and a gem offer
 * each time the shop closes. Both go through one coroutine that waits, then drops the offer if a
 * tutorial runs, another window is open, no ad is loaded, the reward cannot be watched or a random
 * roll fails.
 */
using System.Collections;
using UnityEngine;

public class AdWindowController : MonoBehaviour
{
    [SerializeField] AdWindowEvent adWindowEvent;
    [SerializeField] GameEvent OnShopClosed;
    [SerializeField] AdReward gemAd;
    [SerializeField] AdReward coinAd;
    [SerializeField] AdEvent adEvent;

    void Start()
    {
        if (LevelResultManager.resultState == LevelResultManager.ResultState.Lose)
        {
            StartCoroutine(OpenAdWindow(coinAd));
        }
    }

    void OnEnable()
    {
        OnShopClosed.Register(OpenGemAdWindow);
    }

    void OnDisable()
    {
        OnShopClosed.UnRegister(OpenGemAdWindow);
    }

    void OpenGemAdWindow()
    {
        StartCoroutine(OpenAdWindow(gemAd));
    }

    IEnumerator OpenAdWindow(AdReward adReward, float delay = 0.5f)
    {
        if (MapTutorialManager.IsTutorialRunning)
        {
            yield break;
        }

        float actionTime = Time.time + delay;

        while (Time.time < actionTime)
        {
            yield return null;
        }

        // Checked again because a tutorial may have started during the wait.
        if (MapTutorialManager.IsTutorialRunning)
        {
            yield break;
        }

        if (WindowController.IsWindowOpen)
        {
            yield break;
        }

        if (!adEvent.IsAdReady)
        {
            yield break;
        }

        if (!adReward.CanWatch)
        {
            yield break;
        }

        // Rolls below 0.4 end here, so roughly 60% of otherwise eligible offers open.
        if (Random.Range(0f, 1f) < 0.4f)
        {
            yield break;
        }

        adWindowEvent.OpenAdWindow(adReward);
    }
}
