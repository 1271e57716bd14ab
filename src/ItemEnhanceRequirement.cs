/*
 * Gold and stackable-material costs for enhancing one item type, each rising linearly from its
 * base value at level 1.
 */
using System;

[Serializable]
public class ItemEnhanceRequirement
{
    public int typeId;
    [UnityEngine.SerializeField] int baseGold;
    [UnityEngine.SerializeField] int goldPerLevel;
    public Requirement[] requirements;

    [Serializable]
    public class Requirement
    {
        public int stackableId;
        [UnityEngine.SerializeField] float baseStack;
        [UnityEngine.SerializeField] float stackPerlevel;

        /// <summary>
        /// The float total is truncated: base 1.5 and 0.5 per level give 2.5 at level 3, returned
        /// as 2.
        /// </summary>
        public int GetRequireStack(int level)
        {
            return (int)(baseStack + (level - 1) * stackPerlevel);
        }
    }

    public int GetRequireGold(int level)
    {
        return (baseGold + (level - 1) * goldPerLevel);
    }
}
