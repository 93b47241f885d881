/*
 * Finds remote gifts meant for the current player and records which ones were claimed.
 * PrivateGift_Info returns the first gift whose player id matches the analytics player id and
 * whose gift id is not in the consumed list. Gift_Consume appends a gift id to that list, which is
 * kept in PlayerPrefsX.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/Gift")]
public class Gift_Remote : RemoteConfigData<Gift_RemoteData>
{
    List<string> giftConsumed_List { get => PlayerPrefsX.GetStringArray("GiftConsumed").ToList(); set => PlayerPrefsX.SetStringArray("GiftConsumed", value.ToArray()); }

    public bool PrivateGift_isAvailable()
    {
        return PrivateGift_Info() != null;
    }

    public GiftRemoteClass PrivateGift_Info() {

        for(int i = 0; i< data.gifts.Count; i++)
        {
            Debug.LogError(">>> Gift i:" + i + " player: "  + data.gifts[i].player_id   + " gift: "   + data.gifts[i].gift_id  + " purchase: " +   data.gifts[i].shopItem.purchases[0].amount);
        }
        
        return data.gifts.Find(x => x.player_id == HappyAnalyticEvents.PlayerID() && giftConsumed_List.Find( y=> y == x.gift_id) == null);
    }

    public void Gift_Consume(GiftRemoteClass giftInfo)
    {
        var giftConsumed = giftConsumed_List;
        giftConsumed.Add(giftInfo.gift_id);
        // The getter returns a fresh copy, so the new id is kept only after the list is written
        // back.
        giftConsumed_List = giftConsumed;

        Debug.Log(">>> Consume Done . gift_id: " + giftInfo.gift_id);
        
    }
}

public class GiftRemoteClass
{
    public string player_id;
    public string gift_id;
    public ShoppingItem shopItem;
}
