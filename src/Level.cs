using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level on the map: its sub levels, played one after another, and the sub level whose win
/// gives the level's key card (ticket).
/// </summary>
[CreateAssetMenu(fileName = "New Level", menuName = "Gameplay/Level", order = 51)]
public class Level : ScriptableObject
{
    [SerializeField] private List<SubLevel> subLevels;
    [SerializeField] private int ticketSubLevelIndex;

    public int TicketSubLevelIndex => ticketSubLevelIndex;

    public SubLevel GetSubLevel(int index)
    {
        return subLevels[index];
    }
}
