using UnityEngine;

/// <summary>The host's part: the kitchen's data, and the Kitchen scene's objects with the game's components.</summary>
public static class KitchenScene
{
    public static void MakeData()
    {
    }

    public static void Build()
    {
    }

    public static void BuildEvent()
    {
    }
}
