/*
 * Gives read-only access to the fetched main-info payload, with each property returning the
 * matching field of data, so a new remote field needs both a payload field and a property here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RemoteConfig/MainInfo")]
public class MainInfo_RemoteConfigData : RemoteConfigData<MainInfo_Remote>
{
    public int SpecialStartLevel => data.specialStartLevel;

    public int SpecialAppOpen => data.specialAppOpen;

    public int EarlyLimit_RD => data.earlyLimit_RD;

    public int EarlyLimit_SC => data.earlyLimit_SC;
    
    public bool LowGemSpecial => data.lowGemSpecial;

    public int ShopType => data.shopType;

    /// <summary>
    /// ShopType 0 is the full shop; any other value the panel version.
    /// </summary>
    public static class ShopTypes
    {
        public const int Default = 0;
    }

    public bool ShopButtonParticle => data.shopButtonParticle;
    public bool ShopButtonMark => data.shopButtonMark;

}
