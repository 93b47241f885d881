/*
 * Detail window of a character offer. SetData fills in the price and the localized title, places
 * the offered character once under characterPlace, and opens the window. While enabled it redraws
 * the offer countdown on each fixed update and listens for the purchase event. A purchase raises
 * the event that hides the offer button, removes the active pack and closes the window. Buying
 * goes through ShoppingManager.
 */
using System;
using UnityEngine;
using TMPro;
using I2.Loc;

public class CharacterOfferMenu : MonoBehaviour
{
    [Header("Info")]
    public MenuHelperStat menuHelperStat;
    public ShoppingManager shoppingManager;

    [Header("UI")]
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI timerText;
    public LocalizedString titleEmpty;
    public TextMeshProUGUI titleText;

    [Header("Other")]
    public GameEvent OnSomthingPurchased;
    public GameEvent CloseCharacterOfferButton;

    public Transform characterPlace;

    [Header("Script")]
    HappyTimer happyTimer = new HappyTimer();
    /// <summary>
    /// Starts as an empty item, so SetTimer has an item to read before SetData runs.
    /// </summary>
    ShoppingItem itemInfo = new ShoppingItem();


    void FixedUpdate()
    {
        SetTimer();
    }

    void OnEnable()
    {
        OnSomthingPurchased.Register(PurchaseEvent);
    }

    void OnDisable()
    {
        OnSomthingPurchased.UnRegister(PurchaseEvent);
    }

    public void SetData(ShoppingItem targetInfo)
    {
        itemInfo = targetInfo;

        priceText.text = targetInfo.priceString();

        TextClass titleEntry = targetInfo.texts.Find(x => x.tag == "title");
        // The title entry's key is looked up under "Shop/"; with no "title" entry the localized
        // fallback is used.
        titleText.text = (titleEntry != null) ? new LocalizedString("Shop/" + titleEntry.key).ToString() : titleEmpty.ToString();

        // The character is spawned only into an empty slot, so reopening the menu never stacks a
        // second model; a later offer keeps the model already there.
        if (characterPlace.childCount == 0)
        {
            string characterName = itemInfo.purchases.Find(x => x.type == CurrencyType.Character).info;
            menuHelperStat.specialOfferInfo.customerList_purchasable.FindCustomer(characterName).GetData(0).Parts.Get<PooledMonobehaviour>(characterPlace, false);
        }

        Menu_Open();
    }

    void SetTimer()
    {
        if (itemInfo == null)
        {
            Debug.LogError(">>> ERROR: info is NULL");
            return;
        }
        
        // The span runs from the pack's start date to its end date, and the countdown is measured
        // from that same start.
        TimeSpan timeSpan = HappyShop.PackActive_EndDate(itemInfo) - HappyShop.PackActive_StartDate(itemInfo);
        timerText.text = happyTimer.CountDown_StringClock(HappyShop.PackActive_StartDate(itemInfo), timeSpan).showString;
    }


    public void Button_Buy()
    {
        shoppingManager.Purchase(itemInfo);
    }

    public void Button_Close()
    {
        Menu_Close();
    }


    public void Menu_Open()
    {
        gameObject.SetActive(true);
    }
    
    void Menu_Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs for any raise of the purchase event while the menu is enabled, not only for this offer.
    /// </summary>
    void PurchaseEvent()
    {
        CloseCharacterOfferButton.Raise();

        HappyShop.PackActive_Remove(itemInfo, true);
        Menu_Close();
    }
}
