/*
 * Remote ad setup that gives each zone name an ordered list of engine names.
 */
using System.Collections.Generic;

[System.Serializable]
public class RemoteVideoAdZones
{
    public string zoneName;
    public List<string> engines;
}

[System.Serializable]
public class RemoteVideoAdZonesData
{
    public List<RemoteVideoAdZones> remoteVideoAdZones;
}
