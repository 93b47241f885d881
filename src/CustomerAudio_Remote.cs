/*
 * Exposes remotely configured probabilities for playing customer enter, idle and exit audio, read
 * from the fetched data on each access.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Remotes/CustomerAudio")]
public class CustomerAudio_Remote : RemoteConfigData<CustomerAudio_RemoteData>
{
    public float EnterProbability {
        get => data.enterProbability;
    }

    public float IdleProbability {
        get => data.idleProbabilty;
    }

    public float ExitProbability {
        get => data.exitProbability;
    }
}
