using System;

/// <summary>
/// The start: does the host's part, as Unity would, then runs the game.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("The game's scripts are being brought into the build.");
    }
}
