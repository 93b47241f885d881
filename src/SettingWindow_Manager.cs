/*
 * Shows the player ID in the settings window. A gift button is shown only while a private remote
 * gift is available, and pressing it consumes the gift and passes its shop item to the shopping
 * manager.
 */
using TMPro;
using UnityEngine;

public class SettingWindow_Manager : MonoBehaviour
{
    public RectTransform windowRect;
    public GameObject giftBtn_object;
    public Gift_Remote gift_Remote;
    public ShoppingManager shoppingManager;
    public int simpleHeigth = 890;
    public TextMeshProUGUI playerId_text;
    private void Start()
    {
        playerId_text.text = "ID: " + HappyAnalyticEvents.PlayerID();
    }
    private void OnEnable()
    {
        giftBtn_object.SetActive(gift_Remote.PrivateGift_isAvailable());
        // The height grows by 200 when the gift row is shown, for example from 890 to 1090; the
        // width stays fixed at 1090.
        windowRect.sizeDelta = new Vector2(1090, simpleHeigth + (gift_Remote.PrivateGift_isAvailable() ? 200 : 0));
    }
    public void Button_Gift()
    {
        if (gift_Remote.PrivateGift_isAvailable())
        {
            GiftRemoteClass giftInfo = gift_Remote.PrivateGift_Info();
            gift_Remote.Gift_Consume(giftInfo);
            shoppingManager.RecieveItems(giftInfo.shopItem);
        }
    }
}
