/*
 * Remote-config asset that exposes the tip value from its fetched data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/Tip")]
public class Tip_Remote : RemoteConfigData<Tip_RemoteData>
{
    public float tip => data.tip;
}
