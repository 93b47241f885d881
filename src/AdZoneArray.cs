using System;
using System.Collections.Generic;

/// <summary>
/// A named video zone and its engines' ad units, in the order they are tried.
/// </summary>
[Serializable]
public class AdZoneArray
{
    public string zoneName;
    public List<AdZone> _engineZones;

    /// <summary>
    /// Only the units whose engine the settings switch on; a new list on each read.
    /// </summary>
    public List<AdZone> engineZones => _engineZones.FindAll(x => x.engine.isActive);
}
