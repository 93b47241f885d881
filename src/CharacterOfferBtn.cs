/*
 * Countdown button for a timed character offer. SetData stores the offer, keeps its start date and
 * the span to the active pack's end date, sets the offered character's icon and shows the button.
 * Each fixed update redraws the countdown and hides the button once it reports finished; the close
 * event also hides it. Clicking raises the open event and hands the same offer to the character
 * offer menu and to MenuHelperStat.
 */
using System;
using I2.Loc;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CharacterOfferBtn : HappyTimer
{
    [Header("info")]
    public MenuHelperStat menuHelperStat;

    public GameEvent OpenCharacterOfferWindow;
    public GameEvent CloseCharacterOfferButton;

    public TextMeshProUGUI timerText;
    public DateTime startDate;
    public TimeSpan timeSpan;

    ShoppingItem itemInfo;
    public Image characterIcon;


    void Start()
    {
        // Hides the button at start unless SetData has already supplied an offer.
        gameObject.SetActive(CheckActivation());
    }

    void OnEnable()
    {
        CloseCharacterOfferButton.Register(CloseEvent);
    }

    void OnDisable()
    {
        CloseCharacterOfferButton.UnRegister(CloseEvent);
    }


    void FixedUpdate()
    {
        SetTimer();
    }

    public bool CheckActivation()
    {
        return itemInfo != null;
    }

    public void SetData(ShoppingItem itemInfo)
    {
        this.itemInfo = itemInfo;

        startDate = itemInfo.startDate;
        // The end date is looked up by the pack key built from the item.
        timeSpan = HappyShop.PackActive_EndDate(HappyShop.PackKey_Create(itemInfo)) - itemInfo.startDate;

        // Uses the first purchase of Character type; its info field is the name looked up in the
        // purchasable customer list.
        string characterName = itemInfo.purchases.Find(x => x.type == CurrencyType.Character).info;
        characterIcon.sprite = menuHelperStat.specialOfferInfo.customerList_purchasable.FindCustomer(characterName).GetIcon();

        gameObject.SetActive(true);
    }

    void SetTimer()
    {
        CountDownClass counter = CountDown_StringClock(startDate, timeSpan);
        timerText.text = counter.showString;

        if (counter.isFinished)
        {
            gameObject.SetActive(false);
        }
    }

    public void Button_OpenMenu()
    {
        OpenCharacterOfferWindow.Raise();

        menuHelperStat.allWindowsManager.characterOfferMenu.SetData(itemInfo);
        menuHelperStat.itemInfo_character = itemInfo;
    }


    private void CloseEvent()
    {
        gameObject.SetActive(false);
    }
}
