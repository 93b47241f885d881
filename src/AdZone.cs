using System;

/// <summary>
/// One engine's ad unit for a video zone.
/// </summary>
[Serializable]
public class AdZone
{
    public AdEngine engine;
    public string zone;
}
