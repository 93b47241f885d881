using UnityEngine;

/// <summary>The host's part: builds the World scene's objects with the game's components, as its scene file would.</summary>
public static class WorldScene
{
    public static void Build()
    {
    }
}
