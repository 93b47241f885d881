/*
 * Builds the Upgrade scene's objects under one root: a populator that places upgrade displays,
 * made from a prefab built here, under its "Displays" child, a recommended ribbon, a
 * locked-upgradable menu with its close button and localized unlock-level text, and a back button
 * that loads the previous scene. Fill runs on the whole root once everything is made, and only
 * after that are the menu's show and hide events cleared.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part: builds the Upgrade scene's objects with the game's components, as its scene file would.</summary>
public static class UpgradeScene
{
    public static void Build()
    {
        GameObject root = Wiring.Make("Upgrade", null);
        UpgradePopulator populator = Wiring.Make<UpgradePopulator>(root.transform);
        Wiring.With(populator, "upgradeDisplayPrefab", DisplayPrefab(), "displayParent", Wiring.Make("Displays", populator.transform).transform);
        RecommendedRibbon ribbon = Wiring.Make<RecommendedRibbon>(root.transform);
        Wiring.Make("Ribbon", ribbon.transform, typeof(Image));
        LockedUpgradableMenu lockedMenu = Wiring.Make("LockedUpgradableMenu", root.transform, typeof(Animator), typeof(LockedUpgradableMenu)).GetComponent<LockedUpgradableMenu>();
        KitchenScene.OnTap(lockedMenu.transform, "CloseButton", lockedMenu.Close);
        Wiring.Set(lockedMenu, "localizationParamsManager",
            KitchenScene.LocalizedText(lockedMenu.transform, "Text", "UI/UnlocksAtLevel").GetComponent<I2.Loc.LocalizationParamsManager>());
        PreviousSceneLoader back = Wiring.Make<PreviousSceneLoader>(root.transform, "BackButton");
        KitchenScene.OnTap(back.transform, "Button", back.LoadPreviousScene);
        Wiring.Fill(root);
        // These two Sets come after Fill, so the null written here is what the menu keeps for both
        // events, whatever Fill left there.
        Wiring.Set(lockedMenu, "ShowEvent", null);
        Wiring.Set(lockedMenu, "HideEvent", null);
    }

    /// <summary>One upgradable's display: a button that buys its next tier.</summary>
    private static UpgradeDisplay DisplayPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("UpgradeDisplay");
        prefab.AddComponent<Image>();
        UpgradeDisplay display = prefab.AddComponent<UpgradeDisplay>();
        // The listener targets the display on the same prefab, so each instantiated copy's button
        // calls its own copy's OnClick.
        UnityEngine.Events.UnityEventTools.AddPersistentListener(prefab.AddComponent<Button>().onClick, display.OnClick);
        Wiring.Fill(prefab);
        return display;
    }
}
