/*
 * Remote-config asset that copies the fetched multiplier into the static Multiplier, which stays 1
 * until a fetch callback runs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/UpgradePrice")]
public class UpgradePrice_Remote : RemoteConfigData<UpgradePrice_RemoteData>
{
    public static float Multiplier { get; private set; } = 1f;

    public override void loadData()
    {
        base.loadData();
        dataAfterFetch(OnAfterFetch);
    }

    private void OnAfterFetch(UpgradePrice_RemoteData data)
    {
        Multiplier = data.multiplier;

    }
}
