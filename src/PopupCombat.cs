/*
 * Runs the combat popup in two modes. For monster fights, callers clear and fill a stack of
 * CombatUnitInfo entries; BeginBattle then loads the first monster, and CombatRoutine alternates
 * UnitTurn attacks until one side dies. On a win, SetResult rolls drops into the shared
 * CombatReward and ContinueBattle moves to the next monster or, after the last one, shows the
 * accumulated rewards; a loss clears the reward and ends the chain. For leaderboard fights,
 * LoadCombat with a LeaderboardCombat replays recorded turns through LeaderboardUnitTurn, applying
 * recorded damage and regen instead of rolling them. Init must run first because it creates both
 * the stack and the reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utils;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// One entry of a fight chain; a monsterId of -1 marks an empty slot that can be refilled without
/// shrinking the list.
/// </summary>
public class CombatUnitInfo
{
    public int monsterId;
    public float factor;

    public CombatUnitInfo()
    {
        monsterId = -1;
        factor = 0;
    }

    public bool isValid { get { return monsterId != -1; } }

    public void Clear()
    {
        // Only the id is reset; the old factor stays until the next Set overwrites it.
        monsterId = -1;
    }

    public void Set(int id, float factor = 1)
    {
        monsterId = id;
        this.factor = factor;
    }
}

public class PopupCombat : sPopup
{
    [SerializeField]
    UnitCombatElement hero;

    [SerializeField]
    UnitCombatElement monster;

    [Header("Animation Keys")]
    [SerializeField]
    string key_attack;
    [SerializeField]
    string key_hit;
    [SerializeField]
    string key_evade;



    [SerializeField]
    CombatTextManager textManager;

    [SerializeField]
    ShareContent shareContent;

    [SerializeField]
    GameObject combatContent;

    /// <summary>
    /// Created in Init and reused for every chain; each win adds to it, so the totals grow across
    /// all monsters started by one BeginBattle.
    /// </summary>
    CombatReward reward;

    [SerializeField]
    CombatUILoader uiLoader;

    /// <summary>
    /// Divides every delay and sets the animator speed, so longer chains play faster.
    /// </summary>
    float combatSpeed;

    int curTime;

    int maxTime;

    List<CombatUnitInfo> combatStack;

    [SerializeField]
    string[] sfx_misses;

    [SerializeField]
    string[] sfx_criticals;

    [Header("MMR")]
    [SerializeField]
    Sprite mmrOpp;
    [SerializeField]
    Sprite mmrMy;
    [SerializeField]
    Sprite mmrIcon;

    int currentIndex;
    int maxCount;

    [SerializeField]
    SpriteRenderer environment;


    public override void Init()
    {
        base.Init();
        reward = new CombatReward();
        combatStack = new List<CombatUnitInfo>(); 
    }

    /// <summary>
    /// Entries are invalidated rather than removed so AddUnitToStack can reuse the same objects.
    /// </summary>
    public void ClearCombatStack()
    {
        for(int i = 0; i < combatStack.Count; ++i)
        {
            combatStack[i].Clear();
        }
        reward.Clear();
    }

    public void AddUnitToStack(int id, float factor = 1, int times = 1)
    {
        // count ends one past the last valid entry, so new units go after it, refilling empty
        // slots there or appending; e.g. with [valid, empty, valid, empty] count is 3, and times 2
        // fills index 3 and appends index 4.
        int count = 0;
        for(int i = 0; i < combatStack.Count; ++i)
        {
            if(combatStack[i].isValid)
            {
                count = i + 1;
            }
        }
        for(int i = 0; i < times; ++i)
        {
            if (count + i >= combatStack.Count)
                combatStack.Add(new CombatUnitInfo()); 
            combatStack[count + i].Set(id, factor);
        }
    }

    public void BeginBattle()
    {
        reward.Clear();
        UISystem.TemporaryHidePanel(true);

        currentIndex = 0;
        // maxCount counts valid entries, while fights read the stack by position from index 0, so
        // the chain fights the first maxCount entries in list order.
        maxCount = 0;
        for(int i = 0; i < combatStack.Count; ++i)
        {
            if(combatStack[i].isValid)
            {
                maxCount++;
            }
        }
        // e.g. 1 monster gives speed 1.0 and 5 monsters give 1.28.
        combatSpeed = 1f + (maxCount - 1) * 0.07f;
        MonsterData data = DatabaseSystem.Get<MonsterDatabase>().GetMonster(combatStack[currentIndex].monsterId);
        LoadCombat(data, combatStack[currentIndex].monsterId);
        uiLoader.LoadRaidTime(currentIndex + 1, maxCount);
    }

    public void ContinueBattle()
    {
        // Called from SetResult after each win; once the index reaches maxCount, the whole chain
        // has been won.
        currentIndex++;
        if (currentIndex >= maxCount)
        {
            UISystem.ShowPopup<PopupCombatResult>().ShowWinResult(reward);
            // The unlocked level is derived from the last monster fought.
            GameSystem.gameData.levelUnlock = (monster.GetOriginalData() as MonsterData).level + 1;

            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Combating", "Win Streak" + maxCount, 
                "Combat with " + monster.Name, maxCount);
        }
        else
        {
            MonsterData data = DatabaseSystem.Get<MonsterDatabase>().GetMonster(combatStack[currentIndex].monsterId);
            LoadCombat(data, combatStack[currentIndex].monsterId);
            uiLoader.LoadRaidTime(currentIndex + 1, maxCount);
        }
    }

    public void SetEnvironment(Sprite environment)
    {
        this.environment.sprite = environment;
    }

    public override void Show()
    {
        base.Show();

        shareContent.SetActive(false);
        combatContent.SetActive(true);

        ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Combating");

        SoundSystem.soundBGs.PlayBackgroundSound("bg_combat", 0.6f);
    }

    public override void ForceClose()
    {
        base.ForceClose();
        shareContent.SetActive(true);
        combatContent.SetActive(false);
    }

    public void LoadCombat(MonsterData monsterData, float factor)
    {
        // The hero is rebuilt for every fight from hero template 1 at the player's current level,
        // so HP does not carry over between monsters in a chain.
        var heroData = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
        hero.LoadHeroData(heroData, GameSystem.gameData.level);
        hero.AddItemBonus(GameSystem.gameData.Inventory);        
        // Copies the item-boosted stats back into the original, so Reset and the regen cap use the
        // boosted maximum HP.
        hero.ReOriginHeroData();
        hero.Load();

        monster.LoadMonsterData(monsterData, factor);

        uiLoader.LoadRaidTime(curTime, maxTime);
        uiLoader.LoadUI(hero, monster);

        StartCoroutine(CombatRoutine(hero, monster));
        ThirdPartySystem.Get<GoogleAdmob>().ShowBanner();

        ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Combat", "Start combat", "Combat", monsterData.level);
    }

    /// <summary>
    /// Restores both units from their stored originals and replays the fight without reloading data
    /// or the panel.
    /// </summary>
    public void RestartCombat()
    {
        hero.Reset();
        monster.Reset();

        uiLoader.LoadRaidTime(curTime, maxTime);

        StartCoroutine(CombatRoutine(hero, monster));
    }

    IEnumerator CombatRoutine(UnitCombatElement hero, UnitCombatElement monster)
    {
        uiLoader.LoadTurn(0);
        hero.animator.gameObject.SetActive(true);
        monster.animator.gameObject.SetActive(true);
        yield return Yielder.GetTimeYielder(0.25f);
        // Speed is applied only after the short opening pause.
        hero.animator.speed = combatSpeed;
        monster.animator.speed = combatSpeed;
        int turn = 0;
        while (true)
        {
            uiLoader.LoadTurn(turn);
            UnitCombatElement firstAttack;
            UnitCombatElement secondAttack;
            CombatTextSide firstAttackSide;
            CombatTextSide secondAttackSide;
            // isQuickerThan returns true on equal attack speed, so the hero acts first on ties;
            // the order is recomputed every turn.
            if (hero.isQuickerThan(monster))
            {
                firstAttack = hero;
                secondAttack = monster;
                firstAttackSide = CombatTextSide.Hero;
                secondAttackSide = CombatTextSide.Monster;
            }
            else
            {
                firstAttack = monster;
                secondAttack = hero;
                firstAttackSide = CombatTextSide.Monster;
                secondAttackSide = CombatTextSide.Hero;
            }
            yield return UnitTurn(firstAttack, secondAttack, firstAttackSide, secondAttackSide);
            // The hero's death is checked before the monster's after every single attack, so the
            // fight stops as soon as either side reaches 0 HP and the second unit never answers a
            // killing blow.
            if (hero.isDead)
            {
                hero.animator.gameObject.SetActive(false);
                yield return Yielder.GetTimeYielder(0.35f / combatSpeed);
                SetResult(false);
                break;
            }
            if (monster.isDead)
            {
                monster.animator.gameObject.SetActive(false);
                yield return Yielder.GetTimeYielder(0.35f / combatSpeed);
                SetResult(true);
                break;
            }
            // Pauses shrink as combatSpeed grows; e.g. 0.18 s becomes about 0.14 s at 1.28.
            yield return Yielder.GetTimeYielder(0.18f / combatSpeed);

            yield return UnitTurn(secondAttack, firstAttack, secondAttackSide, firstAttackSide);
            if (hero.isDead)
            {
                hero.animator.gameObject.SetActive(false);
                yield return Yielder.GetTimeYielder(0.35f / combatSpeed);
                SetResult(false);
                break;
            }
            if (monster.isDead)
            {
                monster.animator.gameObject.SetActive(false);
                yield return Yielder.GetTimeYielder(0.35f / combatSpeed);
                SetResult(true);
                break;
            }
            yield return Yielder.GetTimeYielder(0.18f / combatSpeed);
            turn++;
        }
        yield return Yielder.waitForEndOfFrame;
    }

    IEnumerator UnitTurn(UnitCombatElement attacker, UnitCombatElement defender, 
        CombatTextSide attackerSide, CombatTextSide defenderSide, bool isTurnDouble = false)
    {
        // Regen runs once per real turn; the bonus attack of a double turn skips it.
        if(!isTurnDouble)
        {
            int hpRecovery = attacker.Regen();
            if (hpRecovery != 0)
            {
                textManager.GetText(attackerSide).SetText(hpRecovery.ToString(), CombatTextType.HPRegen);
                yield return Yielder.GetTimeYielder(0.15f / combatSpeed);
            }
        }

        attacker.animator.Play(key_attack);
        // Waiting a frame lets the animator enter the attack state, so the length read below
        // belongs to that clip.
        yield return Yielder.waitForEndOfFrame;
        float waitTime = attacker.animator.GetCurrentAnimatorStateInfo(0).length / 2f;
        yield return Yielder.GetTimeYielder(waitTime);   // delay on time of attacking anim
        if (!attacker.isAttackHit(defender))
        {
            defender.animator.Play(key_evade);
            textManager.GetText(defenderSide).SetText("MISSED!", CombatTextType.Normal);
            SoundSystem.soundEffects.PlaySoundEffect(sfx_misses[Random.Range(0, sfx_misses.Length)], 1f);
        }
        else
        {
            defender.animator.Play(key_hit);
            int damage;
            bool isCritical;
            int reduceDamage;
            attacker.ProcessAttack(defender, out damage, out isCritical, out reduceDamage);
            if(isTurnDouble)
            {
                // A double-turn strike deals 60% of the rolled damage, truncated; e.g. 25 becomes
                // 15.
                damage = (int) (damage * 0.6f);
                reduceDamage = (int) (reduceDamage * 0.6f);

                textManager.GetText(attackerSide).SetText("DOUBLE", CombatTextType.Normal);
            }
            string damageStr = damage.ToString();
            if(isCritical)
            {
                SoundSystem.soundEffects.PlaySoundEffect(sfx_criticals[Random.Range(0, sfx_criticals.Length)], 1f);
                textManager.GetText(defenderSide).SetText(damageStr, CombatTextType.Critical);
            }
            else
            {
                SoundSystem.soundEffects.PlaySoundEffect(attacker.GetSFXAttack(), 1f);
                textManager.GetText(defenderSide).SetText(damageStr, CombatTextType.Damage);
            }
            
            // HP may go below zero here; isDead treats any value at or under 0 as dead.
            defender.TakeDamage(damage);
        }
            

        yield return Yielder.waitForEndOfFrame;
        // The turn ends only after the defender's hit or evade clip has fully played.
        waitTime = defender.animator.GetCurrentAnimatorStateInfo(0).length;
        yield return Yielder.GetTimeYielder(waitTime);
        // The recursive call passes isTurnDouble as true, so a unit gains at most one extra attack
        // per turn.
        if(!isTurnDouble && attacker.canTakeDoubleTurn())
        {
            yield return UnitTurn(attacker, defender, attackerSide, defenderSide, true);
        }
    }

    /// <summary>
    /// Plays an attack and defence pair for a precomputed damage, treating 0 as a miss and showing
    /// the damage as a negative number.
    /// </summary>
    IEnumerator UnitAttackAnimation(Animator attacker, Animator defender, int damage, CombatText textCombat)
    {
        attacker.Play(key_attack);
        yield return Yielder.waitForEndOfFrame;
        float waitTime = attacker.GetCurrentAnimatorStateInfo(0).length / 2f;
        yield return Yielder.GetTimeYielder(waitTime);   // delay on time of attacking anim
        if (damage == 0)
        {
            defender.Play(key_evade);
            textCombat.SetText("Missed!");
        }
        else
        {
            
            defender.Play(key_hit);
            textCombat.SetText((-damage).ToString());
        }
        yield return Yielder.waitForEndOfFrame;
        waitTime = defender.GetCurrentAnimatorStateInfo(0).length;
        yield return Yielder.GetTimeYielder(waitTime);
    }

    void SetResult(bool isWin)
    {
        MonsterData monsterData = monster.GetOriginalData() as MonsterData;
        if (isWin)
        {

            HeroData heroData = hero.GetOriginalData() as HeroData;
            ItemData itemData;
            TreasureItemChance treasureItemChance;
            MonsterChestDatabase chestDatabase = DatabaseSystem.Get<RewardDatabase>().Treasures;
            ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
            ItemTemplate template;
            ItemType itemType;


            int expAdd = monsterData.exp;
            int goldAdd = monsterData.Gold;
            int gemAdd = monsterData.Gem;
            TreasureChestData treasureChest;
            int[] treasureIds = monsterData.treasureId;
            // LuckRate is added to a base of 1000 and compared against a roll in 0–2000, so with
            // no luck the first chest drops half the time.
            float luckRate = 1000 + heroData.LuckRate;
            float dropRate;
            float currentDropRate = luckRate;
            int itemLevel;
            // Caps the number of drops per fight: monster levels 0–39 allow 1, levels 40–79 allow
            // 2, and so on.
            int itemLimit = monster.level / 40 + 1;
            for (int i = 0; i < treasureIds.Length; ++i)
            {
                treasureChest = chestDatabase.GetTreasureChest(treasureIds[i]);
              
                // Each chest gets its own roll, in treasureId order.
                dropRate = Random.Range(0f, 2000f);
                if (dropRate < currentDropRate)
                {
                    treasureItemChance = treasureChest.GetRandomItem();
                    // A chest with no item to give ends all further rolls for this fight.
                    if (treasureItemChance == null)
                        break;
                    template = itemDatabase.templateDatabase.GetTemplate(treasureItemChance.itemId);
                    itemType = itemDatabase.typeDatabase.GetType(template.typeId);

                    if (itemType.stackable)
                    {
                        // Stackable quantity grows in steps of level / ScaleWithLevel with integer
                        // division; e.g. quantity 2, level 25 and ScaleWithLevel 10 give 2 × 3 =
                        // 6.
                        if (treasureItemChance.ScaleWithLevel > 0)
                            itemData = new ItemStackableData(template.templateId, 1, treasureItemChance.quantity * (monster.level/ treasureItemChance.ScaleWithLevel + 1));
                        else
                            itemData = new ItemStackableData(template.templateId, 1, treasureItemChance.quantity);
                    }
                    else
                    {
                        itemLevel = monster.level + treasureItemChance.level;
                        // Forged equipment level is the monster level plus the entry's offset,
                        // clamped to 1–55.
                        itemLevel = Mathf.Clamp(itemLevel, 1, 55);
                        itemData = DatabaseSystem.Get<RewardDatabase>().ItemGenerator.ForgeItemFromMonster(template.templateId, itemLevel, heroData.LuckRate);
                    }
                    // Chest gold only counts when the chest drops, and it is multiplied by level /
                    // 6 + 1; e.g. at level 13 it is tripled.
                    goldAdd += treasureChest.gold * (monster.level / 6 + 1);
                    gemAdd += treasureChest.gem;
                    reward.AddItem(itemData);

                    itemLimit--;
                    if (itemLimit <= 0)
                        break;
                }
                // The threshold shrinks by 35% after every chest, hit or miss, so later chests
                // drop less often: 1000, 650, then 422.5 out of 2000 at zero luck.
                currentDropRate *= 0.65f;
            }

            // Rates are per-mille bonuses: an ExpRate of 150 multiplies by 1.15, truncated. Gems
            // are not scaled.
            expAdd = (int)((1000 + heroData.ExpRate) * expAdd / 1000f);
            goldAdd = (int)((1000 + heroData.GoldRate) * goldAdd / 1000f);

            reward.expAdd += expAdd;
            reward.goldAdd += goldAdd;
            reward.gemAdd += gemAdd;

            // Soul is granted only when the hero is at most 20 levels above the monster.
            if (hero.level - monster.level <= 20)
            {
                reward.soulAdd += 1;
            }
            ContinueBattle();

            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Combating", "Win",
                "Combat with " + monster.Name, monsterData.level);
        }
        else
        {
            // A loss discards everything accumulated in the chain, including the rewards of
            // earlier wins.
            reward.Clear();
            UISystem.ShowPopup<PopupCombatResult>().ShowLoseResult();

            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Combating", "Lose",
                "Combat with " + monster.Name, monsterData.level);
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Combating", "Lose Streak" + maxCount,
                "Combat with " + monster.Name, maxCount);
        }
    }



    /// <summary>
    /// Overridden with an empty body and no base call, so the physical back button does nothing on
    /// this popup.
    /// </summary>
    public override void OnPhysicBackButtonDown()
    {

    }

    /// <summary>
    /// In leaderboard mode the opponent shows MMR art instead of a monster, and the displayed stats
    /// come from the recorded defender.
    /// </summary>
    public void LoadCombat(LeaderboardCombat leaderboardCombat, int mymmr, int opmmr)
    {
        monster.LoadUnitImage(mmrOpp);
        uiLoader.LoadLevel(leaderboardCombat.attacker.level, leaderboardCombat.defender.level);
        uiLoader.LoadImage(mmrMy, mmrIcon);
        uiLoader.LoadStats(leaderboardCombat.defender);
        uiLoader.LoadPredict(leaderboardCombat, mymmr, opmmr);

        StartCoroutine(LeaderboardCombatCoroutine(leaderboardCombat, mymmr, opmmr));
    }

    IEnumerator LeaderboardCombatCoroutine(LeaderboardCombat leaderboardCombat, int mymmr, int opmmr)
    {
        UISystem.TemporaryHidePanel(true);
        hero.animator.gameObject.SetActive(true);
        monster.animator.gameObject.SetActive(true);

        // Only HP is set up for the replay; both bars start at the recorded maximums.
        hero.SetMaxHp(leaderboardCombat.attacker.hp);
        monster.SetMaxHp(leaderboardCombat.defender.hp);

        yield return Yielder.GetTimeYielder(0.25f);
        uiLoader.LoadTurn(0);
        for (int i = 0; i < leaderboardCombat.combatTurns.Length; ++i)
        {
            yield return LeaderboardUnitTurn(leaderboardCombat.combatTurns[i]);
        }

        if (leaderboardCombat.isWin)
        {
            reward.Clear();
            UISystem.ShowPopup<PopupCombatResult>().ShowMMRResult(true, mymmr, opmmr);
        }
        else
        {
            UISystem.ShowPopup<PopupCombatResult>().ShowMMRResult(false, mymmr, opmmr);
        }

        int myDamage;
        int opDamage;
        // After the result popup appears, the damage totals computed from the combat record are
        // shown on the same popup type.
        leaderboardCombat.CalculateDamage(out myDamage, out opDamage);
        UISystem.ShowPopup<PopupCombatResult>().ShowDamageResult(myDamage, opDamage);
    }

    IEnumerator LeaderboardUnitTurn(LeaderboardCombat.CombatTurn turn)
    {
        uiLoader.LoadTurn(turn.turnNumb);

        // Replays run at a fixed speed of 1.2, which stays in the field until BeginBattle
        // recomputes it.
        combatSpeed = 1.2f;
        // Side codes: an attacker of 1 is the hero and anything else is the monster; a defender of
        // 2 is the monster and anything else is the hero.
        UnitCombatElement attacker = (turn.attacker == 1 ? hero : monster);
        UnitCombatElement defender = (turn.defender == 2 ? monster : hero);

        CombatTextSide attackerSide = (attacker == hero ? CombatTextSide.Hero : CombatTextSide.Monster);
        CombatTextSide defenderSide = (defender == monster ? CombatTextSide.Monster : CombatTextSide.Hero);

        // Double turns are separate recorded entries flagged isTurnDouble, and they skip the regen
        // step just as live double attacks do.
        if (!turn.isTurnDouble)
        {
            int hpRecovery = turn.regenRate;
            if (hpRecovery != 0)
            {
                textManager.GetText(attackerSide).SetText(hpRecovery.ToString(), CombatTextType.HPRegen);
                // HP moves by the recorded amounts through SampleHP, which neither caps at the
                // maximum nor rolls anything.
                attacker.SampleHP(turn.regenRate);
                yield return Yielder.GetTimeYielder(0.15f / combatSpeed);
            }
        }

        attacker.animator.Play(key_attack);
        yield return Yielder.waitForEndOfFrame;
        float waitTime = attacker.animator.GetCurrentAnimatorStateInfo(0).length / 2f;
        yield return Yielder.GetTimeYielder(waitTime);
        if (!turn.isAttackHit)
        {
            defender.animator.Play(key_evade);
            textManager.GetText(defenderSide).SetText("MISSED!", CombatTextType.Normal);
            SoundSystem.soundEffects.PlaySoundEffect(sfx_misses[Random.Range(0, sfx_misses.Length)], 1f);
        }
        else
        {
            defender.animator.Play(key_hit);

            string damageStr = turn.damage.ToString();
            if (turn.isAttackCritical)
            {
                SoundSystem.soundEffects.PlaySoundEffect(sfx_criticals[Random.Range(0, sfx_criticals.Length)], 1f);
                textManager.GetText(defenderSide).SetText(damageStr, CombatTextType.Critical);
            }
            else
            {
                SoundSystem.soundEffects.PlaySoundEffect(attacker.GetSFXAttack(), 1f);
                textManager.GetText(defenderSide).SetText(damageStr, CombatTextType.Damage);
            }

            // Recorded damage is applied as a negative change.
            defender.SampleHP(-turn.damage);
        }
        yield return Yielder.waitForEndOfFrame;
        waitTime = defender.animator.GetCurrentAnimatorStateInfo(0).length;
        yield return Yielder.GetTimeYielder(waitTime);
    }
}
