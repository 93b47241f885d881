using UnityEngine;

/// <summary>
/// Remote booster prices, one entry per booster currency type.
/// </summary>
[CreateAssetMenu(menuName = "Remotes/Boosters")]
public class Boosters_Remote : RemoteConfigData<Boosters_RemoteData>
{
    /// <summary>
    /// The first entry of the given type; null when the data holds none.
    /// </summary>
    public Booster_RemoteInfo GetBooster(CurrencyType type)
    {
        return data.boosters.Find(x => x.type == type);
    }
}
