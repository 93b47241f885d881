/*
 * Exposes remotely configured integers for the second chance, add customers and add time fail
 * boosters.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/FailBoosters")]
public class FailBoosters_Remote : RemoteConfigData<FailBoosters_RemoteData>
{
    public int SecondChance {
        get => data.secondChance;
    }

    public int AddCustomers {
        get => data.addCustomers;
    }

    public int AddTime {
        get => data.addTime;
    }
}
