/*
 * Wraps a UnitData with the scene objects needed to fight: an animator, an HP bar and a sprite.
 * The unit's own fields are the live combat copy, while original keeps the loaded source data that
 * Reset restores from and Regen caps against. Heroes go through LoadHeroData, AddItemBonus,
 * ReOriginHeroData and Load in that order; monsters go through LoadMonsterData, which loads HP
 * itself. Hit, critical and double-turn decisions are passed to Calculator.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class UnitCombatElement : UnitData
{
    private UnitData original;


    public Animator animator;
    public CombatHP hpBar;
    public SpriteRenderer unitSr;


    [SerializeField]
    string[] sfxAttacks;

    public string GetSFXAttack()
    {
        return sfxAttacks[Random.Range(0, sfxAttacks.Length)];
    }

    public UnitData GetOriginalData()
    {
        return original;
    }
    public void LoadHeroData(HeroData heroData, int level)
    {
        // The shared hero data is raised to the requested level only while it is copied and is
        // then restored, so the copy gets the new level and the source keeps its own.
        var heroLv = heroData.level;
        heroData.level = level;
        original = new HeroData();
        original.CopyDataFrom(heroData);
        unitSr.sprite = heroData.sprite;
        CopyDataFrom(heroData);
        heroData.level = heroLv;
    }

    public void AddItemBonus(GameInventory inventory)
    {
        if (original is HeroData)
        {
            (original as HeroData).AddItemBonus(inventory);
            CopyDataFrom(original);
        }
            
    }

    public void ReOriginHeroData()
    {
        original.CopyDataFrom(this);
    }

    public void LoadMonsterData(MonsterData monsterData, float factor)
    {
        level = monsterData.level;
        // A monster's original is the database object itself, while a hero's is a fresh copy.
        original = monsterData;
        unitSr.sprite = original.sprite;
        CopyDataFrom(monsterData);
        Load();
    }

    public void LoadUnitImage(Sprite image)
    {
        unitSr.sprite = image;
    }

    public void Load()
    {
        hp = Hp;
        hpBar.Load(hp);
    }

    public void Reset()
    {
        CopyDataFrom(original);
        Load();
    }

    public void SetMaxHp(int maxHp)
    {
        hpBar.Load(maxHp);
        // hp is set directly to the given maximum without touching the unit's stat fields, which
        // suits replays.
        hp = maxHp;
    }

    public void SampleHP(int hp)
    {

        // Adds the signed change with no clamping in either direction.
        this.hp += hp;
        hpBar.UpdateValue(this.hp);
    }

    public bool isQuickerThan(UnitCombatElement unit)
    {
        return AttackSpeed >= unit.AttackSpeed;
    }

    public bool isAttackHit(UnitCombatElement unit)
    {
        return Calculator.IsAttackHit(level, AttackRating, unit.level, unit.Evasion);
    }

    public bool canTakeDoubleTurn()
    {
        return Calculator.canTakeDoubleTurn(DoubleTurnChance);
    }

    /// <summary>
    /// A hit that lands deals at least 1. reduceDamage is the amount absorbed by DamageReducePoint.
    /// </summary>
    public void ProcessAttack(UnitCombatElement unit, out int damage, out bool isCritical, out int reduceDamage)
    {
        // The +1 makes MaxDamage reachable, since Random.Range with ints excludes its upper bound.
        damage = Random.Range(MinDamage, MaxDamage + 1);
        isCritical = false;
        if (Calculator.IsCriticalHit(CriticalChance))
        {
            damage = (int)(damage * Const.CRITICAL_MULTIPLE);
            isCritical = true;
        }
        damage = Calculator.CalculateDamage(damage, unit.Defense);
        reduceDamage = damage;
        // e.g. 12 after defence minus a reduce point of 5 gives 7 with reduceDamage 5; a reduce
        // point of 15 floors damage at 1 with reduceDamage 11.
        damage = damage - unit.DamageReducePoint;
        damage = damage <= 0 ? 1 : damage;
        reduceDamage = reduceDamage - damage;
    }

    public void TakeDamage(int damage)
    {
        hp -= damage;
        hpBar.UpdateValue(hp);
    }



    public bool isDead { get { return hp <= 0; } }


    public int Regen()
    {
        // hpRecoveryPercent is per mille of the original maximum HP, plus a flat amount; e.g. 50
        // of 400 HP is 20, and 5 flat makes 25.
        int hpRecovery = (int)(hpRecoveryPercent * original.Hp / 1000f + HpRecoveryPoint);
        if (original.Hp - hp >= hpRecovery)
        {
            hp += hpRecovery;
            hpBar.UpdateValue(hp);
            return hpRecovery;
        }
        else
        {
            // Near full HP only the missing amount is restored and returned; at full HP this
            // returns 0 and nothing changes.
            hpRecovery = original.Hp - hp;
            if(hpRecovery != 0)
            {
                hp = original.Hp;
                hpBar.UpdateValue(hp);
            }
            return hpRecovery;
        }
        
    }
}
