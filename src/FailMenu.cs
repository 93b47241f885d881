/*
 * Failure popup offering a way to continue: a booster (used from stock or bought with gems) or a
 * rewarded video ad. Open fills the texts for the failure type, resets the daily ad counts,
 * decides whether the ad group shows and sizes the background to match. Using a booster or
 * finishing an ad continues the level and closes through base.Close, which skips the loss report.
 * The Close override reports the level as lost. Out-of-customers, out-of-time and all other
 * failures each keep their own ad count in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class FailMenu : PopupMenu {

    [SerializeField]
    private TextMeshProUGUI headerText;

    [Header("Booster Group"), SerializeField]
    private TextMeshProUGUI promptText_booster;
    [SerializeField]
    private Image boosterImage;
    [SerializeField]
    private GameObject boosterCount;    
    [SerializeField]
    private TextMeshProUGUI boosterCountText;
    [SerializeField]
    private GameObject boosterPrice;
    [SerializeField]
    private TextMeshProUGUI boosterPriceText;
    [SerializeField]
    private Button useBoosterButton;
    [SerializeField]
    private Currency gem;

    [Header("Ad Group"), SerializeField]
    private GameObject adGroup;
    [SerializeField]
    private TextMeshProUGUI promptText_ad;
    [SerializeField]
    private Image adImage;
    [SerializeField]
    private Sprite customer_ad_sprite, time_ad_sprite;
    [SerializeField]
    private VideoAd videoAd;


    [Header("Boosters")]
    [SerializeField]
    private ConsumableBooster secondChanceBooster;
    [SerializeField]
    private ConsumableBooster  addCustomersBooster, addTimeBooster;

    [Header("Localized strings")]
    [SerializeField]
    private LocalizedString header_burn;
    [SerializeField]
    private LocalizedString header_trash, header_noCustomer, header_noTime, header_unhappyCustomer;
    [SerializeField]
    private LocalizedString prompt_secondChance, prompt_customer, prompt_customer_ad, prompt_time, prompt_time_ad;

    [Header("Other crap")]
    [SerializeField]
    private RectTransform menuBackground;
    [SerializeField]
    private float withAdWidth, withoutAdWidth;
    [SerializeField]
    private InternalShoppingManager internalShoppingManager;

    [SerializeField]
    private FailBoosters_Remote priceRemote;
    [SerializeField]
    private Ad_Remote adRemote;

    public enum PromptType{
        burned, trashed, outOfTime, outOfCustomers, unhappyCustomer
    }

    /// <summary>
    /// Set by Open; the booster, purchase and ad handlers all read these, so Open must run first.
    /// </summary>
    PromptType currentPromptType;
    int currentPrice;

    // Revive ad watch counts
    int WatchCount_AC
    {
        get
        {
            // Kept in PlayerPrefs so the count survives restarts; it defaults to 0 when the key is
            // absent.
            return PlayerPrefs.GetInt("ReviveWatchCount_AC", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ReviveWatchCount_AC", value);
        }
    }

    int WatchCount_AT
    {
        get
        {
            // Count of out-of-time revive ads watched.
            return PlayerPrefs.GetInt("ReviveWatchCount_AT", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ReviveWatchCount_AT", value);
        }
    }

    int WatchCount_SC
    {
        get
        {
            // Count of second-chance revive ads, shared by the burned, trashed and
            // unhappy-customer failures.
            return PlayerPrefs.GetInt("ReviveWatchCount_SC", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ReviveWatchCount_SC", value);
        }
    }

    public void Open(PromptType type){
        currentPromptType = type;
        switch (type) {
            case PromptType.burned:
                headerText.text = header_burn.ToString();
                promptText_booster.text = prompt_secondChance.ToString();
                promptText_ad.text = prompt_secondChance.ToString();
                // The three second-chance failures share one prompt for both groups and use the
                // booster's own sprite on the ad.
                adImage.sprite = secondChanceBooster.Sprite;

                break;
            case PromptType.trashed:
                headerText.text = header_trash.ToString();
                promptText_booster.text = prompt_secondChance.ToString();
                promptText_ad.text = prompt_secondChance.ToString();
                adImage.sprite = secondChanceBooster.Sprite;

                break;
            case PromptType.outOfCustomers:
                headerText.text = header_noCustomer.ToString();
                promptText_booster.text = prompt_customer.ToString();
                promptText_ad.text = prompt_customer_ad.ToString();
                adImage.sprite = customer_ad_sprite;
                break;
            case PromptType.outOfTime:
                headerText.text = header_noTime.ToString();
                promptText_booster.text = prompt_time.ToString();
                promptText_ad.text = prompt_time_ad.ToString();
                adImage.sprite = time_ad_sprite;
                break;
            case PromptType.unhappyCustomer:
                headerText.text = header_unhappyCustomer.ToString();
                promptText_booster.text = prompt_secondChance.ToString();
                promptText_ad.text = prompt_secondChance.ToString();
                adImage.sprite = secondChanceBooster.Sprite;
                break;
            default:
                break;
        }
        // The price is worked out even when a booster is owned, so OnUseBooster can buy one later
        // without recomputing it.
        currentPrice = GetBoosterPrice(type);
        Booster boosterWeHave = GetCorrespondingBoosterType(type);

        boosterImage.sprite = boosterWeHave.Sprite;
        // A positive count shows the owned amount; at zero the gem price shows instead.
        if (boosterWeHave.Count > 0) {
            boosterCount.SetActive(true);
            boosterPrice.SetActive(false);
            boosterCountText.text = boosterWeHave.Count.ToString();
        }
        else {
            boosterCount.SetActive(false);
            boosterPrice.SetActive(true);
            boosterPriceText.text = currentPrice.ToString();
        }

        // Once the current time is past GameTimer.NextDay, all three ad counts go back to zero.
        if (System.DateTime.Now > GameTimer.NextDay)
        {
            WatchCount_AC = 0;
            WatchCount_AT = 0;
            WatchCount_SC = 0;
        }

        // Each type is held to its own daily limit; the other failures count as second chances.
        bool showAd = videoAd.isReadyToShow && PlayerInfo.LevelIndex + 1 >= adRemote.StartLevel && 
                        ((type == PromptType.outOfCustomers && WatchCount_AC < adRemote.ReviveAdLimit_AC) ||
                        (type == PromptType.outOfTime && WatchCount_AT < adRemote.ReviveAdLimit_AT) ||
                        (type != PromptType.outOfCustomers && type != PromptType.outOfTime && WatchCount_SC < adRemote.ReviveAdLimit_SC));

        // The level check adds one to the index: with StartLevel 3, the ad is first offered when
        // LevelIndex is 2. The ad must also be ready, and the count for this failure type must be
        // below its limit.
        adGroup.SetActive(showAd);
        Vector2 backgroundSize = menuBackground.sizeDelta;
        // The background narrows when the ad group is hidden.
        backgroundSize.x = showAd ? withAdWidth : withoutAdWidth;
        menuBackground.sizeDelta = backgroundSize;

        // Opened only after all texts and sizes are set.
        base.Open();
    }

    public void OnUseBooster(){
        // Ignored unless the menu is showing. With no booster in stock it goes through a gem
        // purchase, and OnPurchased finishes the job.
        if (!isShown) {
            return;
        }
        if (GetCorrespondingBoosterType(currentPromptType).Count <= 0) {
            internalShoppingManager.Purchase(currentPrice, OnPurchased, "Fail");
        }
        else {
            ApplyBooster();
        }
    }

    private void OnPurchased(){
        // One booster is added, then used straight away by ApplyBooster.
        GetCorrespondingBoosterType(currentPromptType).Add(1, true);
        ApplyBooster();
    }

    /// <summary>
    /// Refuses to run with an empty stock; otherwise it turns the booster on, reports the gameplay
    /// result and closes.
    /// </summary>
    private void ApplyBooster(){
        Booster booster = GetCorrespondingBoosterType(currentPromptType);
        if (booster.Count <= 0) {
            Debug.LogError("This function should not be called when there isn't any booster!");
            return;
        }
        booster.Enable();
        HappyAnalyticEvents.GameplayResult(false, true);
        // base.Close is used, not the override, so the level is not reported as lost.
        base.Close();
    }

    public void OnWatchAd(){
        // Sent before the ad with the remaining count as it is now.
        AdEvent.SendAnalyticEvent(GetAdEventName(), false, GetRemainingAdCount());
        videoAd.showVideoAd();
    }

    public void OnVideoAdShowEvent(AdEventArgs adEventArgs){
        // Only a completed ad continues the level; failures, timeouts and connection problems
        // leave the menu open so the player can choose again.
        switch (adEventArgs) {
            case AdEventArgs.VideoAdCompleted:

                // Sent before the count goes up: with a limit of 3 and 1 watched, it reports 2
                // remaining.
                AdEvent.SendAnalyticEvent(GetAdEventName(), true, GetRemainingAdCount());
                if (currentPromptType == PromptType.outOfCustomers) {
                    WatchCount_AC = WatchCount_AC + 1;
                    LevelManager.Instance.AddCustomers_Ad();
                }
                else if (currentPromptType == PromptType.outOfTime) {
                    WatchCount_AT = WatchCount_AT + 1;
                    LevelManager.Instance.AddTime_Ad();
                }
                else {
                    WatchCount_SC = WatchCount_SC + 1;
                    LevelManager.Instance.SecondChance_Ad();
                }

                HappyAnalyticEvents.GameplayResult(false, true);
                base.Close();
                break;
            case AdEventArgs.VideoAdFailed:
            case AdEventArgs.VideoAdLoadTimeOut:
            case AdEventArgs.VideoAdTryingToShow:
            case AdEventArgs.ConnectionProblem:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds "revive_" plus a suffix for the failure type; burned, trashed and unhappy customer
    /// all give "revive_SC".
    /// </summary>
    private string GetAdEventName()
    {
        string itemName = "revive_";
        if (currentPromptType == PromptType.outOfCustomers)
        {
            itemName += "AC";
        }
        else if (currentPromptType == PromptType.outOfTime)
        {
            itemName += "AT";
        }
        else
        {
            itemName += "SC";
        }
        return itemName;
    }

    /// <summary>
    /// Limit minus watched count for the current failure type, from the same settings that decide
    /// whether the ad shows.
    /// </summary>
    private int GetRemainingAdCount()
    {
        if (currentPromptType == PromptType.outOfCustomers)
        {
            return adRemote.ReviveAdLimit_AC - WatchCount_AC;
        }
        else if (currentPromptType == PromptType.outOfTime)
        {
            return adRemote.ReviveAdLimit_AT - WatchCount_AT;
        }
        return adRemote.ReviveAdLimit_SC - WatchCount_SC;
    }
    public override void Close(){
        // Passes true for burned, trashed and unhappy customer, and false for running out of time
        // or customers.
        LevelManager.Instance.LevelLost(currentPromptType != PromptType.outOfCustomers && currentPromptType != PromptType.outOfTime);
        base.Close();
    }

    private int GetBoosterPrice(PromptType promptType){
        // The three second-chance failures share one price.
        switch (promptType) {
            case PromptType.burned:
            case PromptType.trashed:
            case PromptType.unhappyCustomer:
                return priceRemote.SecondChance;
            case PromptType.outOfTime:
                return priceRemote.AddTime;
            case PromptType.outOfCustomers:
                return priceRemote.AddCustomers;            
            default:
                return 67;
        }
    }

    private Booster GetCorrespondingBoosterType(PromptType promptType){
        switch (promptType) {
            case PromptType.burned:
            case PromptType.trashed:
            case PromptType.unhappyCustomer:
                return secondChanceBooster;
            case PromptType.outOfTime:
                return addTimeBooster;
            case PromptType.outOfCustomers:
                return addCustomersBooster;
            default:
                // Thrown for any value outside the five prompt types, so Open and the booster
                // handlers cannot continue without a booster.
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
