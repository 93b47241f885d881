using System;
using UnityEngine;

/// <summary>
/// Shared asset through which the menu scripts reach each other: the scene's window and
/// foreground managers (found again in each scene by FindScripts), the special offer info, and
/// the character offer that is open.
/// </summary>
[CreateAssetMenu(menuName = "MainMenu/MenuHelperStat")]
public class MenuHelperStat : ScriptableObject
{
    [NonSerialized] public AllWindowsManager allWindowsManager;
    [NonSerialized] public AllForegroundManager allForegroundManager;

    public SpecialOfferInfo specialOfferInfo;

    [NonSerialized] public ShoppingItem itemInfo_character;

    public void FindScripts()
    {
        allWindowsManager = FindObjectOfType<AllWindowsManager>();
        allForegroundManager = FindObjectOfType<AllForegroundManager>();
    }
}
