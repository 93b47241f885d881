using System;
using UnityEngine.AddressableAssets;

/// <summary>
/// An Addressables reference that only takes an AchievementList.
/// </summary>
[Serializable]
public class AssetReferenceAchievementList : AssetReferenceT<AchievementList>
{
    public AssetReferenceAchievementList(string guid) : base(guid)
    {
    }
}
