/*
 * Holds inspector-assigned references to foreground menu components and shared menu info; it has
 * no behavior.
 */
using UnityEngine;

public class AllForegroundManager : MonoBehaviour
{
    [Header("script")] public AllForegroundManager allForegroundManager;
    public CharacterOfferBtn characterOfferBtn;
    public SpecialOfferManager specialOfferManager;

    [Header("info")] public MenuHelperStat menuHelperStat;
}
