/*
 * Serves as the shared base for the offer's button and window. On enable it fills the sale and off
 * labels and registers SetTimeText with GameTimer, and on disable it unregisters it. Each tick
 * writes the remaining time. Once less than a second is left, it may roll an early package forward
 * and then calls OnTimeEnded, which shows zero and stops the ticks. Subclasses extend OnEnable,
 * OnDisable and OnTimeEnded and call the base versions, which keep the timer registration
 * balanced.
 */
using System;

using TMPro;

using UnityEngine;

public abstract class SpecialOfferUI : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected TextMeshProUGUI timeText;

    [SerializeField]
    protected SpecialOfferInfo specialOfferInfo;

    [SerializeField]
    protected TextMeshProUGUI saleText;

    [SerializeField]
    protected TextMeshProUGUI offText;

    #endregion Fields

    #region Properties

    protected SpecialOfferInfo SpecialOfferInfo { get => specialOfferInfo; }

    #endregion Properties

    #region Methods

    protected virtual void OnEnable()
    {
        SetSaleTexts();
        StartTimer();
    }

    protected virtual void OnDisable()
    {
        GameTimer.UnRegister(SetTimeText);
    }

    private void StartTimer()
    {
        GameTimer.Register(SetTimeText);
    }

    private void SetTimeText()
    {
        // Uses total hours, so 26 h 5 min 3 s shows as "26:05:03" rather than wrapping at a day.
        timeText.text = ((int)specialOfferInfo.RemainingTime.TotalHours).ToString() + ":" + specialOfferInfo.RemainingTime.ToString("mm\\:ss");

        if (!specialOfferInfo.IsCountingDown)
        {
            // An early offer that ends here advances the early package while early items remain.
            if (specialOfferInfo.Type == SpecialOfferInfo.PackageType.Early && !specialOfferInfo.EarlyPackageInfo.IsPurchased && specialOfferInfo.EarlyPackageInfo.CurrentEarlyPackage <= specialOfferInfo.EarlyPackageInfo.EarlyItems.Count)
            {
                specialOfferInfo.OnEarlyTimeEnded();
            }

            OnTimeEnded();
        }
    }

    protected virtual void OnTimeEnded()
    {
        // Shows "00:00" and drops the registration, so the text stops updating until the next
        // enable.
        timeText.text = TimeSpan.Zero.ToString("mm\\:ss");

        GameTimer.UnRegister(SetTimeText);
    }

    protected virtual void SetSaleTexts()
    {
        saleText.gameObject.SetActive(specialOfferInfo.SaleText != null);
        offText.transform.parent.gameObject.SetActive(specialOfferInfo.OffText != null);

        if (specialOfferInfo.SaleText != null)
        {
            saleText.text = specialOfferInfo.SaleText;
        }

        if (specialOfferInfo.OffText != null)
        {
            offText.text = specialOfferInfo.OffText;
        }
    }

    public abstract void OnClick();

    #endregion Methods
}
