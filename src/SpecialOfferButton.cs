/*
 * Drives the map button for the special offer on top of the shared countdown in SpecialOfferUI. It
 * refreshes its labels whenever the offer-ended event fires. When its own timer runs out, it hides
 * itself and raises that event. A click opens the offer window unless a map tutorial is running.
 */
using TMPro;

using UnityEngine;

public class SpecialOfferButton : SpecialOfferUI
{
    #region Fields

    [SerializeField]
    private GameEvent OpenSpecialOfferWindowEvent;

    [SerializeField]
    protected GameEvent OnSpecialOfferEnded;

    #endregion Fields

    #region Methods

    protected override void OnEnable()
    {
        base.OnEnable();
        OnSpecialOfferEnded.Register(SetSaleTexts);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        OnSpecialOfferEnded.UnRegister(SetSaleTexts);
    }

    protected override void OnTimeEnded()
    {
        base.OnTimeEnded();
        gameObject.SetActive(false);
        OnSpecialOfferEnded.Raise();
    }

    protected override void SetSaleTexts()
    {
        // The sale label is only shown or hidden here; only the off text gets new content.
        saleText.gameObject.SetActive(specialOfferInfo.SaleText != null);
        offText.transform.parent.gameObject.SetActive(specialOfferInfo.OffText != null);

        if (specialOfferInfo.OffText != null)
        {
            offText.text = specialOfferInfo.OffText;
        }
    }

    public override void OnClick()
    {
        if (MapTutorialManager.IsTutorialRunning)
        {
            return;
        }

        OpenSpecialOfferWindowEvent.Raise();
        // Marks the offer as seen, so SpecialOfferManager.CanOpenWindow returns false afterwards.
        specialOfferInfo.ShownOnce = true;
    }

    #endregion Methods
}
