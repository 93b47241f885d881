using UnityEngine;

/// <summary>The host's part: builds the Upgrade scene's objects with the game's components, as its scene file would.</summary>
public static class UpgradeScene
{
    public static void Build()
    {
    }
}
