/*
 * Fills the combat screen's header and opponent panel. LoadUI is the monster-fight path: it shows
 * the drop slots, hides the MMR estimate and shows the raid counter. LoadImage, LoadLevel,
 * LoadStats and LoadPredict are the leaderboard path, which hides the drop slots and raid counter
 * and shows an estimated win chance. LoadTurn and LoadRaidTime update counters during either kind
 * of fight.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatUILoader : MonoBehaviour
{
    [Header("Top UI")]
    [SerializeField]
    Image heroIcon;
    [SerializeField]
    Image monsterIcon;
    [SerializeField]
    Text heroIconLevelText;
    [SerializeField]
    Text monsterIconLevelText;
    [SerializeField]
    Text currentRaidInfo;
    [SerializeField]
    Text currentTurnInfo;

    [Header("Bot UI")]
    [SerializeField]
    Image monsterImg;
    [SerializeField]
    Text monsterName;
    [SerializeField]
    Text monsterLevel;
    [SerializeField]
    Text monsterAtkInfoText;
    [SerializeField]
    Text monsterDefInfoText;
    [SerializeField]
    Text monsterHpInfoText;
    [SerializeField]
    Text monsterARInfoText;
    [SerializeField]
    Text monsterASPDInfoText;
    [SerializeField]
    Text monsterCRITInfoText;
    [SerializeField]
    CombatItemUI[] itemUIs;
    [SerializeField]
    Sprite randomItemIcon;

    [SerializeField]
    GameObject itemObject;

    [SerializeField]
    GameObject estimateMMR;
    [SerializeField]
    Text estimateMMRText;

    /// <summary>
    /// Visibility is reset first because the same panel may have been left in leaderboard mode by
    /// LoadStats and LoadPredict.
    /// </summary>
    public void LoadUI(UnitCombatElement hero, UnitCombatElement monster)
    {
        itemObject.SetActive(true);
        estimateMMR.SetActive(false);
        currentRaidInfo.gameObject.SetActive(true);

        heroIcon.sprite = hero.icon;
        monsterIcon.sprite = monster.icon;

        heroIconLevelText.text = hero.level.ToString();
        monsterIconLevelText.text = monster.level.ToString();

        monsterImg.sprite = monster.icon;
        monsterName.text = monster.Name;
        monsterLevel.text = string.Format("Level : <color=green>{0}</color>", monster.level);
        monsterAtkInfoText.text = string.Format("ATK : {0}-{1}", monster.MinDamage, monster.MaxDamage);
        monsterDefInfoText.text = string.Format("DEF : {0}", monster.Defense);
        monsterHpInfoText.text = string.Format("HP : {0}", monster.Hp);
        monsterARInfoText.text = string.Format("AR : {0}", monster.AttackRating);
        monsterASPDInfoText.text = string.Format("ASPD : {0}", monster.AttackSpeed);
        monsterCRITInfoText.text = string.Format("CRIT : {0}", monster.CriticalChance);

        MonsterChestDatabase mcDatabase = DatabaseSystem.Get<RewardDatabase>().Treasures;
        TreasureChestData chestData;
        ItemDatabase iDatabase = DatabaseSystem.Get<ItemDatabase>();
        Sprite icon;
        Sprite gradeIcon;
        Sprite border;

        // Drop slots come from the monster's source data, one slot per treasure id in order.
        MonsterData monsterData = monster.GetOriginalData() as MonsterData;


        int idx = 0;
        foreach(int tcId in monsterData.treasureId)
        {
            chestData = mcDatabase.GetTreasureChest(tcId);
            // Every slot shows the chest's placeholder icon with the same fixed border and grade
            // icon, so the player sees how many chests can drop but not what is inside them.
            icon = chestData.chestPlaceHolderIcon;
            border = iDatabase.itemUIDatabase.GetRarity(0).border;
            gradeIcon = iDatabase.itemUIDatabase.GetGradeIcon(1);
            itemUIs[idx++].Load(icon, gradeIcon, border);
        }
        // Slots beyond the monster's treasure count are hidden so leftovers from a previous
        // monster do not show.
        for(int i = idx; i < itemUIs.Length; ++i)
        {
            itemUIs[i].SetActive(false);
        }
    }

    public void LoadTurn(int turn)
    {
        // turn is zero-based, so turn 0 displays as 1.
        currentTurnInfo.text = (turn + 1).ToString();
    }

    public void LoadRaidTime(int time, int maxTime)
    {
        currentRaidInfo.gameObject.SetActive(true);
        currentRaidInfo.text = string.Format("{0}/{1}", time, maxTime);
    }

    public void LoadImage(Sprite heroIcon, Sprite monsterIcon)
    {
        
        this.heroIcon.sprite = heroIcon;
        this.monsterIcon.sprite = monsterIcon;
        monsterImg.sprite = monsterIcon;
    }

    public void LoadLevel(int myLevel, int opLevel)
    {
        heroIconLevelText.text = myLevel.ToString();
        monsterIconLevelText.text = opLevel.ToString();
    }

    public void LoadStats(LeaderboardCombat.UnitStat unit)
    {
        currentRaidInfo.gameObject.SetActive(false);
        itemObject.SetActive(false);
        monsterName.text = unit.name;
        monsterLevel.text = string.Format("Level : <color=green>{0}</color>", unit.level);
        monsterAtkInfoText.text = string.Format("ATK : {0}-{1}", unit.minDamage, unit.maxDamage);
        monsterDefInfoText.text = string.Format("DEF : {0}", unit.defense);
        monsterHpInfoText.text = string.Format("HP : {0}", unit.hp);
        monsterARInfoText.text = string.Format("AR : {0}", unit.attackRating);
        monsterASPDInfoText.text = string.Format("ASPD : {0}", unit.attackSpeed);
        monsterCRITInfoText.text = string.Format("CRIT : {0}", unit.criticalChance);
    }

    /// <summary>
    /// The estimate is built from the recorded outcome plus random jitter, so it leans toward the
    /// result that actually happened.
    /// </summary>
    public void LoadPredict(LeaderboardCombat combat, int mymmr, int opmmr)
    {
        estimateMMR.SetActive(true);
        float winRatio = 50;
        // A fight shorter than 60 turns pushes the chance further from 50; e.g. a win in 20
        // recorded turns gives 40 × 0.30–0.45, adding 12–18 on top of 60 before the level bonus.
        int turns = 60 - combat.combatTurns.Length;
        if(combat.isWin)
        {
            winRatio += 10;
            winRatio += turns * Random.Range(0.3f, 0.45f);
        }
        else
        {
            winRatio -= 10;
            winRatio -= turns * Random.Range(0.3f, 0.45f);
        }

        int diffLevel = (combat.attacker.level - combat.defender.level);

        // Each level of difference is worth 0.2 points, clamped to ±20, which a gap of 100 levels
        // reaches; a gap of 10 adds 2, then a further −5 to +5 of noise is added.
        float bonusDiff = diffLevel * 0.2f;
        bonusDiff = Mathf.Clamp(bonusDiff, -20f, 20f);
        winRatio += (bonusDiff + Random.Range(-5f, 5f));

        // The point range is centred on the winner's MMR.
        int mmr;
        if (combat.isWin)
            mmr = mymmr;
        else
            mmr = opmmr;
        // Random.Range with ints excludes its upper bound, so the low end is 2–4 below and the
        // high end 1–3 above that MMR.
        estimateMMRText.text = string.Format("Win chance : {0:F2}%\nPoint : {1} - {2}", 
            winRatio, mmr + Random.Range(-4, -1), mmr + Random.Range(1, 4));

    }   
}
