/*
 * Singleton that owns the shared network helpers: an InventorySerializer, the ConnectAPI component
 * set in the inspector, and UserNetworkData, which holds the user's credentials and the latest
 * decoded server replies. ConnectAPI writes into UserNetworkData after successful requests, and
 * only connectData is ever persisted, under one PlayerPrefs key. InventorySerializer and UserData
 * are null until StartSystem has run.
 */
using UnityEngine;

public class NetworkSystem : SU_SingletonSystem<NetworkSystem>
{
    private InventorySerializer inventorySerializer;
    [SerializeField] private ConnectAPI api;
    private UserNetworkData userData;

    public static InventorySerializer InventorySerializer
    {
        get
        {
            return NetworkSystem.Instance.inventorySerializer;
        }
    }

    public static ConnectAPI API
    {
        get
        {
            return NetworkSystem.Instance.api;
        }
    }

    public static UserNetworkData UserData
    {
        get
        {
            return NetworkSystem.Instance.userData;
        }
    }

    public override void StartSystem()
    {
        base.StartSystem();
        inventorySerializer = new InventorySerializer();
        userData = new UserNetworkData();
    }
}

public class UserNetworkData
{
    public UserConnectData connectData;
    public UserBattleData battleData;

    public MMRRankAPI rankData;
    public MMROpponentData oppData;

    public UserNetworkData()
    {
        // Only the connect record is restored; battle, rank and opponent data stay null until the
        // matching ConnectAPI request succeeds. Because password is NonSerialized, a restored
        // record has no password and CanConnect returns false.
        string json = PlayerPrefs.GetString("__UserNetworkData__", string.Empty);

        if (!string.IsNullOrEmpty(json))
        {
            connectData = JsonUtility.FromJson<UserConnectData>(json);
        }
        else
        {
            connectData = new UserConnectData();
            connectData.username = string.Empty;
            connectData.password = string.Empty;
        }
    }

    /// <summary>
    /// Replaces the record and stores the given JSON text as-is, so the saved value is exactly what
    /// the caller passed.
    /// </summary>
    public void UpdateConnectData(string json)
    {
        connectData = JsonUtility.FromJson<UserConnectData>(json);
        PlayerPrefs.SetString("__UserNetworkData__", json);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Persists by reserializing connectData, so the stored JSON holds uid, username and hash but
    /// leaves the password out.
    /// </summary>
    public void UpdateHashHeroData(string hash)
    {
        connectData.updateHash = hash;
        PlayerPrefs.SetString("__UserNetworkData__", JsonUtility.ToJson(connectData));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Changes memory only; nothing reaches PlayerPrefs until UpdateHashHeroData or the JSON
    /// overload runs.
    /// </summary>
    public void UpdateConnectData(string username, string password, int uid)
    {
        this.connectData.username = username;
        this.connectData.password = password;
        this.connectData.uid = uid;
    }

    public void UpdateBattleData(string json)
    {
        this.battleData = JsonUtility.FromJson<UserBattleData>(json);
    }

    public void UpdateRankData(string json)
    {
        this.rankData = JsonUtility.FromJson<MMRRankAPI>(json);
    }

    public void UpdateMMROpponent(string json)
    {
        this.oppData = JsonUtility.FromJson<MMROpponentData>(json);
    }
}

[System.Serializable]
public class UserConnectData
{
    public int uid;
    public string username;
    [System.NonSerialized] public string password;
    public string updateHash;

    /// <summary>
    /// string.Equals treats two nulls as equal, so a record with no stored hash matches a null
    /// hash.
    /// </summary>
    public bool CompareHash(string hash) { return string.Equals(updateHash, hash); }
    public void SetHash(string hash) { }

    public bool CanConnect()
    {
        return !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password);
    }
}

[System.Serializable]
public class UserBattleData
{
    public string name;
    public long update;
    public int total;
    public int win;
    public int mmr;
    public int rank;
}

/// <summary>
/// JsonUtility cannot parse a bare top-level array, so the list is expected inside a datas field;
/// MMROpponentData uses the same layout.
/// </summary>
[System.Serializable]
public class MMRRankAPI
{
    public MMREle[] datas;
    [System.Serializable]
    public class MMREle
    {
        public int uid;
        public string name;
        public int mmr;
    }
}

[System.Serializable]
public class MMROpponentData
{
    public MMROpponent[] datas;
    [System.Serializable]
    public class MMROpponent
    {
        public int uid;
        public int mmr;
        public string name;
        public int level;
        public int win;
        public int total;
    }
}
