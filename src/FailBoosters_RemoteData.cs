/*
 * Serialized remote payload read by FailBoosters_Remote's three properties.
 */
using System;

[Serializable]
public class FailBoosters_RemoteData
{
    public int secondChance;
    public int addCustomers;
    public int addTime;
}
