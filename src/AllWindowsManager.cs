/*
 * Holds inspector-assigned references to window components and shared menu info, with no behavior.
 */
using UnityEngine;

public class AllWindowsManager : MonoBehaviour
{
    [Header("script")] public AllWindowsManager allWindowsManager;
    public CharacterOfferMenu characterOfferMenu;

    [Header("info")] public MenuHelperStat menuHelperStat;
}
