/*
 * Exposes the remotely fetched array of rate levels as is.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/RateUs")]
public class RateUs_Remote : RemoteConfigData<RateUs_RemoteData>
{
    public int[] RateLevels => data.rateLevels;
}
