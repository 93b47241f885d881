/*
 * AdMob engine that reads its video zones and active flag from the shared settings; since it
 * overrides none of the hooks, init falls back to the base, which only logs the missing-package
 * error.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Monetization/AdEngine/AdMob")]
public class AdMobEngine : AdEngine
{
    public override List<string> VideoAdZones
    {
        get
        {
            return settings.adMob_videoAds;
        }
    }

    public override bool isActive
    {
        get
        {
            return settings.adMobEngine;
        }
    }
}
