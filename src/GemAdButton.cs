/*
 * Free-gems button that requests the gem ad on click. After every counted watch it hides itself
 * once the reward can no longer be watched, and hiding also unregisters its listener.
 */
using UnityEngine;

public class GemAdButton : MonoBehaviour
{
    [SerializeField] AdManager adManager;
    [SerializeField] AdReward adReward;

    void OnEnable()
    {
        adReward.Register(DisableButton);
    }

    void OnDisable()
    {
        adReward.Unregister(DisableButton);
    }

    public void OnClick()
    {
        adManager.ShowAd(adReward, "FreeGemsButton");
    }

    public void DisableButton()
    {
        if (!adReward.CanWatch)
        {
            gameObject.SetActive(false);
        }
    }
}
