/*
 * On load, shows the daily bonus button only when the player's level allows it and the shop type
 * is 1. When the level allows it, it also registers the bonus time calculation as an optional
 * local notification.
 */
using UnityEngine;

public class DailyBonusButtonController : MonoBehaviour
{
    [SerializeField] GameObject dailyBonusButton;
    [SerializeField] MainInfo_RemoteConfigData mainInfo_Remote;
    [SerializeField] DailyBonusInfo dailyBonusInfo;
    [SerializeField] LocalNotification_RemoteConfigData notif_remote;


    void Awake()
    {
        dailyBonusButton.SetActive(dailyBonusInfo.IsAvailableLevel && mainInfo_Remote.ShopType == 1);

        if (dailyBonusInfo.IsAvailableLevel)
        {
            notif_remote.OptionalNotif_Add(dailyBonusInfo.CalculateDailyBonusTime);
        }
    }
}
