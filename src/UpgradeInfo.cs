namespace Upgrades
{
    /// <summary>
    /// What buying an upgradable's next tier costs, before the remote price multiplier.
    /// </summary>
    public class UpgradeInfo
    {
        public int Price { get; }

        public UpgradeInfo(int price)
        {
            Price = price;
        }
    }
}
