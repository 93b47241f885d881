/*
 * Serialized remote payload behind CustomerAudio_Remote's three audio probabilities.
 */
using System;

[Serializable]
public class CustomerAudio_RemoteData
{
    public float enterProbability;
    public float idleProbabilty;
    public float exitProbability;
}
