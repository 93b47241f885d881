/// <summary>
/// Saved per kitchen index: whether everything unlocked in the kitchen has been upgraded to its
/// last tier. The level window offers the upgrade scene while it is not.
/// </summary>
public static class KitchenUpgradeInfo
{
    public static bool GetFullyUpgraded(int kitchenIndex)
    {
        return FileBasedPrefs.GetBool("KitchenFullyUpgraded_" + kitchenIndex, false);
    }

    public static void SetFullyUpgraded(int kitchenIndex, bool value)
    {
        FileBasedPrefs.SetBool("KitchenFullyUpgraded_" + kitchenIndex, value);
    }
}
