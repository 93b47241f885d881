using System;
using UnityEngine.AddressableAssets;

/// <summary>
/// An Addressables reference that only takes a WorldItemInfoList.
/// </summary>
[Serializable]
public class AssetReferenceWorldItemInfoList : AssetReferenceT<WorldItemInfoList>
{
    public AssetReferenceWorldItemInfoList(string guid) : base(guid)
    {
    }
}
