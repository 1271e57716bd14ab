using System;

/// <summary>
/// Upgrade cost for one item type, one entry per grade starting at grade 1.
/// </summary>
[Serializable]
public class ItemUpgradeRequirement
{
    public int typeId;
    public Requirement[] requirements;

    [Serializable]
    public class Requirement
    {
        public int goldCost;
        public ItemInfo[] requires;

        [Serializable]
        public class ItemInfo
        {
            public int id;
            public int stack;
        }
    }

    /// <summary>
    /// Cost of upgrading from the given grade; grade 1 reads the first entry.
    /// </summary>
    public Requirement GetRequirement(int grade)
    {
        return requirements[grade - 1];
    }
}
