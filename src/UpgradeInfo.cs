using System.Collections.Generic;

namespace Upgrades
{
    /// <summary>
    /// What buying an upgradable's next tier costs, before the remote price multiplier, and what
    /// it changes.
    /// </summary>
    public class UpgradeInfo
    {
        /// <summary>
        /// One value that the tier changes, by its name.
        /// </summary>
        public class Change
        {
            public string Name { get; }
            public float CurrentValue { get; }
            public float NextValue { get; }

            public Change(string name, float currentValue, float nextValue)
            {
                Name = name;
                CurrentValue = currentValue;
                NextValue = nextValue;
            }
        }

        public int Price { get; }
        public List<Change> Changes { get; }

        public UpgradeInfo(int price, params Change[] changes)
        {
            Price = price;
            Changes = new List<Change>(changes);
        }
    }
}
