/*
 * Shared asset that the offer controller uses to hand the chosen reward and its display data to
 * the offer window, then raises the event that opens the window.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/AdWindowEvent")]
public class AdWindowEvent : ScriptableObject
{
    [SerializeField] AdUIData gemAd;
    [SerializeField] AdUIData coinAd;
    [SerializeField] GameEvent OpenAdWindowEvent;

    public AdUIData CurrentAdUIData { get; private set; }
    public AdReward AdReward { get; private set; }

    public void OpenAdWindow(AdReward adReward)
    {
        AdReward = adReward;

        // Only Gem and Coin have display data; for any other type, CurrentAdUIData keeps whatever
        // the previous call set.
        switch (adReward.Type)
        {
            case AdType.Gem:
                CurrentAdUIData = gemAd;
                break;
            case AdType.Coin:
                CurrentAdUIData = coinAd;
                break;
        }

        OpenAdWindowEvent.Raise();
    }

    /// <summary>
    /// Serialized display settings for one kind of offer, exposed read-only.
    /// </summary>
    [System.Serializable]
    public struct AdUIData
    {
        [SerializeField] Sprite sprite;
        [SerializeField] LocalizedString titleText;
        [SerializeField] LocalizedString freeCurrencyText;

        public Sprite Sprite=>sprite;
        public LocalizedString TitleText => titleText;
        public LocalizedString FreeCurrencyText =>freeCurrencyText;
    }
}
