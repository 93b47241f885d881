/*
 * Holds shared menu info and asks it to run FindScripts during Awake.
 */
using UnityEngine;

public class AllOtherManager : MonoBehaviour
{
    [Header("script")] public AllOtherManager allOtherManager;

    [Header("info")] public MenuHelperStat menuHelperStat;

    void Awake()
    {
        menuHelperStat.FindScripts();
    }
}
