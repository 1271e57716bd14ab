/*
 * Loads and saves the local player profile as JSON under one PlayerPrefs key. While in memory,
 * level, experience, gold and gems are held with a random offset added, and the public properties
 * subtract it on read. The offset fields are private and not serialized, so SaveProfile removes
 * the offsets before writing and then applies fresh ones.
 */
using UnityEngine;

public class LocalProfile : ProfileFactory<LocalUserProfile>
{
    private string key = "__LOCAL__";

    public override void InitProfile()
    {
        // A missing or empty saved string starts a new profile at level 1 with zero currencies;
        // either way the stored values are plain at this point, so the offsets are added exactly
        // once afterwards.
        string savedJson = PlayerPrefs.GetString(key, string.Empty);
        if (!string.IsNullOrEmpty(savedJson))
        {
            profile = ProfileFromJSON(savedJson);
        }
        else
        {
            profile = new LocalUserProfile();
        }
        // Make obfucation
        profile.Obfuscate();
    }

    public override LocalUserProfile ProfileFromJSON(string JSON)
    {
        return JsonUtility.FromJson<LocalUserProfile>(JSON);
    }

    public override void SaveProfile()
    {
        // The offsets must be removed exactly once before serialization and added again
        // afterwards; removing them twice would corrupt the in-memory values.
        profile.DeObfuscate();
        string json = JsonUtility.ToJson(profile);
        PlayerPrefs.SetString(key, json);
        PlayerPrefs.Save();
        // Make obfucation
        profile.Obfuscate();
    }
}

[System.Serializable]
public class LocalUserProfile : UserProfile
{
    public string name;
    [SerializeField] private int level;

    [SerializeField] private int exp;

    [SerializeField] private int gold;

    [SerializeField] private int gem;

    public int unlock;

    public GameInventory heroInventory;

    public LocalUserProfile()
    {
        level = 1;
        rLevel = 0;

        exp = 0;
        rExp = 0;

        gold = 0;
        rGold = 0;

        gem = 0;
        rGem = 0;

        unlock = 1;

        heroInventory = new GameInventory();
    }

    #region OBFUCATION
    private int rLevel; 
    /// <summary>
    /// Each write picks a new offset, for example setting Level to 7 with an offset of 1200 stores
    /// 1207 and reads back 1207 - 1200 = 7.
    /// </summary>
    public int Level
    {
        get
        {
            return level - rLevel;
        }
        set
        {
            rLevel = GetRandomR();
            level = value + rLevel;
        }
    }

    private int rExp;
    public int Exp
    {
        get
        {
            return exp - rExp;
        }
        set
        {
            rExp = GetRandomR();
            exp = value + rExp;
        }
    }

    private int rGold;
    public int Gold
    {
        get
        {
            return gold - rGold;
        }
        set
        {
            rGold = GetRandomR();
            gold = value + rGold;
        }
    }

    private int rGem;
    public int Gem
    {
        get
        {
            return gem - rGem;
        }
        set
        {
            rGem = GetRandomR();
            gem = value + rGem;
        }
    }

    /// <summary>
    /// With int arguments Random.Range excludes the upper bound, so offsets fall in -31242 to
    /// 41422; int addition wraps on overflow, but the matching subtraction still restores the exact
    /// value.
    /// </summary>
    private int GetRandomR()
    {
        return Random.Range(-31242, 41423);
    }

    public void Obfuscate()
    {
        rLevel = GetRandomR();
        level += rLevel;

        rExp = GetRandomR();
        exp += rExp;

        rGold = GetRandomR();
        gold += rGold;

        rGem = GetRandomR();
        gem += rGem;
    }

    public void DeObfuscate()
    {
        level -= rLevel;

        exp -= rExp;

        gold -= rGold;

        gem -= rGem;
    }
    #endregion
}
