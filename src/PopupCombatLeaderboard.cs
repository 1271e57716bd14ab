/*
 * Fetches a ranked (MMR) match from the server and turns its JSON reply into a typed combat record
 * shown in PopupCombat. LoadCombatLeaderboard either requests the match at once or first uploads
 * hero data, keeping oppId and hash in fields so the upload callback can continue the same
 * request. The match callback builds a LeaderboardCombat, which reads each hero's stat array by
 * position and slices the flat combat log into turns of ten ints. On success it also marks the
 * selected opponent in the Forgotten Tower MMR tab with the win flag.
 */
using static NetworkSystem;
using UnityEngine;

public class PopupCombatLeaderboard : sPopup
{
    public string domain;

    /// <summary>
    /// These fields hold values across the asynchronous upload; they are set only on the upload
    /// path and read in OnUploadHeroDataCallback, while the local hash in LoadCombatLeaderboard
    /// shadows the field.
    /// </summary>
    private int oppId;
    private string hash;

    /// <summary>
    /// Uploads hero data first when the local level+inventory hash differs from the one the server
    /// last saw, so the match is fought with current stats; otherwise requests the match directly.
    /// The loading popup is shown in both cases and closed by the match callback or a failed upload.
    /// </summary>
    public void LoadCombatLeaderboard( int oppId )
    {
        // Level and serialized inventory are joined with '|', for example level 12 gives "12|"
        // followed by the inventory text, so a change to either makes CompareHash fail and forces
        // an upload.
        string hash = string.Format( "{0}|{1}", GameSystem.gameData.level, NetworkSystem.InventorySerializer.SerializeInventory( GameSystem.gameData.Inventory ) );

        if ( UserData.connectData.CompareHash( hash ) )
        {
            API.RequestMMRMatch( oppId, OnRequestMMRMatchCallback );
        }
        else
        {
            this.oppId = oppId;
            this.hash = hash;
            API.UploadHeroData( OnUploadHeroDataCallback );
        }

        UISystem.ShowPopup<PopupLoading>();
    }

    private void OnUploadHeroDataCallback( int code )
    {
        Debug.Log( "On Upload Hero Data " + code );

        // Only EXECUTE_SUCCESS is treated as a successful upload; every other code closes the popup and
        // shows the failure dialog.
        if ( code == ConnectAPI.Code.EXECUTE_SUCCESS )
        {
            // The hash is recorded only after the server reports success, so a failed upload keeps
            // the old hash and the next attempt uploads again.
            UserData.UpdateHashHeroData( hash );
            API.RequestMMRMatch( oppId, OnRequestMMRMatchCallback );
        }
        else
        {
            UISystem.ClosePopup<PopupLoading>();
            Close();
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog( "Match", "Failed to get match! Please try again!" );
        }
    }

    private void OnRequestMMRMatchCallback( bool success, LeaderboardCombatJSON matchJson )
    {
        UISystem.ClosePopup<PopupLoading>();

        Debug.Log( "failed to get match ? " + success );

        if ( success )
        {
            var combat = new LeaderboardCombat( matchJson );
            var popupCombat = UISystem.ShowPopup<PopupCombat>();
            popupCombat.LoadCombat( combat, matchJson.mymmr, matchJson.opmmr );
            // The MMR battle tab is fetched by index 2 of PanelForgottenTower; the selected
            // opponent is marked using this combat's win flag.
            var tabMMR = UISystem.GetPanel<PanelForgottenTower>().GetTab<TabForgottenTowerMMRBattle>( 2 );
            tabMMR.MarkSelectedOppAsDead( combat.isWin );
        }
        else
        {
            Close();
            UISystem.ShowPopup<PopupDialog>().ShowMessageDialog( "Match", "Failed to get match! Please try again!" );
        }
    }
}

/// <summary>
/// Mirrors the server's match reply: atk and def describe the two heroes, cb is the flat combat
/// log, and mymmr and opmmr are passed through to PopupCombat.LoadCombat.
/// </summary>
[System.Serializable]
public class LeaderboardCombatJSON
{
    [System.Serializable]
    public class HeroInfo
    {
        public string hname;
        public int ilvl;
        /// <summary>
        /// Stats in fixed order; UnitStat reads the first seven entries.
        /// </summary>
        public int[] inf;
    }

    public HeroInfo atk;
    public HeroInfo def;
    public int[] cb;
    public int mymmr;
    public int opmmr;
}

public class LeaderboardCombat
{
    public struct UnitStat
    {
        public string name;
        public int level;
        public int minDamage;
        public int maxDamage;
        public int defense;
        public int hp;
        public int attackRating;
        public int attackSpeed;
        public int criticalChance;

        /// <summary>
        /// Reads inf by position: index 0 is minDamage through index 6 criticalChance; an array
        /// shorter than seven throws IndexOutOfRangeException and extra entries are ignored.
        /// </summary>
        public UnitStat(LeaderboardCombatJSON.HeroInfo heroInfo)
        {
            name = heroInfo.hname;
            level = heroInfo.ilvl;
            int i = 0;
            minDamage = heroInfo.inf[ i++ ];
            maxDamage = heroInfo.inf[ i++ ];
            defense = heroInfo.inf[ i++ ];
            hp = heroInfo.inf[ i++ ];
            attackRating = heroInfo.inf[ i++ ];
            attackSpeed = heroInfo.inf[ i++ ];
            criticalChance = heroInfo.inf[ i++ ];
        }
    }

    public struct CombatTurn
    {
        public int attacker;
        public int defender;
        public int turnNumb;
        public bool isTurnDouble;
        public int regenRate;
        public bool isAttackHit;
        public bool isAttackCritical;
        public int damage;
        public int damageReduce;
        public int killed;

        /// <summary>
        /// A turn is ten consecutive ints starting at startIndex; flag slots count as true only
        /// when exactly 1, and killed comes from slot startIndex + 9.
        /// </summary>
        public CombatTurn(int[] log, int startIndex)
        {
            attacker = log[ startIndex++ ];
            defender = log[ startIndex++ ];
            turnNumb = log[ startIndex++ ];
            isTurnDouble = log[ startIndex++ ] == 1;
            regenRate = log[ startIndex++ ];
            isAttackHit = log[ startIndex++ ] == 1;
            isAttackCritical = log[ startIndex++ ] == 1;
            damage = log[ startIndex++ ];
            damageReduce = log[ startIndex++ ];
            killed = log[ startIndex ];
        }
    }

    public UnitStat attacker;
    public UnitStat defender;
    public CombatTurn[] combatTurns;
    public bool isWin;

    public LeaderboardCombat(LeaderboardCombatJSON json)
    {
        attacker = new UnitStat( json.atk );
        defender = new UnitStat( json.def );

        // Integer division drops a trailing partial turn: a log of 35 ints gives 3 turns and the
        // last 5 ints are not parsed.
        int turnCount = json.cb.Length / 10;

        combatTurns = new CombatTurn[ turnCount ];
        for (int i = 0; i < turnCount; i ++)
        {
            combatTurns[ i ] = new CombatTurn( json.cb, i * 10 );
        }

        // The win flag comes from the last int of the whole log, which for a length that is a
        // multiple of ten is the killed slot of the final turn; only the value 2 counts as a win,
        // and an empty log throws here.
        isWin = json.cb[ json.cb.Length - 1 ] == 2;
    }

    /// <summary>
    /// Each turn's damage goes to myDamage when attacker is 1 and to opDamage for any other
    /// attacker value, summed over every parsed turn.
    /// </summary>
    public void CalculateDamage(out int myDamage, out int opDamage)
    {
        myDamage = 0;
        opDamage = 0;

        foreach(var turn in combatTurns )
        {
            if (turn.attacker == 1) //from me
            {
                myDamage += turn.damage;
            }
            else //me receive
            {
                opDamage += turn.damage;
            }
        }
    }
}
