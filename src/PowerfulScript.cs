/*
 * Edits game data at run time. On Start it copies treasure ids between monster records, and it
 * holds routines that derive monster stats and level experience thresholds from hero 1's stats at
 * chosen levels. MonsterData and HeroData are classes, so these routines change the records held
 * by the databases themselves. Each routine needs the DatabaseSystem singleton in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PowerfulScript : MonoBehaviour
{
	void Start()
	{
		SwapItem();
	}

	/// <summary>
	/// Needs at least 60 monsters. Each chained assignment copies one treasureId from monsters 42
	/// to 47 into two later slots, for example 42 into 49 and 55, and 46 into 48 and 58.
	/// </summary>
	void SwapItem()
	{
		List<MonsterData> monsters = DatabaseSystem.Get<MonsterDatabase>().Monsters;
		//Scene III huy dine
		monsters[49].treasureId = monsters[55].treasureId = monsters[42].treasureId;
		monsters[51].treasureId = monsters[54].treasureId = monsters[43].treasureId;
		monsters[50].treasureId = monsters[57].treasureId = monsters[44].treasureId;
		monsters[52].treasureId = monsters[56].treasureId = monsters[45].treasureId;
		monsters[48].treasureId = monsters[58].treasureId = monsters[46].treasureId;
		monsters[53].treasureId = monsters[59].treasureId = monsters[47].treasureId;
	}

	/// <summary>
	/// Sets hero 1 to levels 1, 20, 50, 75 and 99 and logs AttackRating and Evasion at each; the
	/// stored hero keeps level 99.
	/// </summary>
	void TestStat()
	{
		HeroData hero = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
		hero.level = 1;
		Debug.LogFormat("AR {0}, EVA {1}", hero.AttackRating, hero.Evasion);
		hero.level = 20;
		Debug.LogFormat("AR {0}, EVA {1}", hero.AttackRating, hero.Evasion);
		hero.level = 50;
		Debug.LogFormat("AR {0}, EVA {1}", hero.AttackRating, hero.Evasion);
		hero.level = 75;
		Debug.LogFormat("AR {0}, EVA {1}", hero.AttackRating, hero.Evasion);
		hero.level = 99;
		Debug.LogFormat("AR {0}, EVA {1}", hero.AttackRating, hero.Evasion);
	}

	/// <summary>
	/// Rewrites the first 60 monsters in place. Monster i+1 gets id and level i+1 and hero 1's
	/// stats at that level times a multiplier that starts at 0.6 and grows 0.027 per monster; every
	/// sixth monster uses 1.93 times it. For the sixth: 0.735 * 1.93 ≈ 1.419, and its exp is
	/// multiplied by 1.52 - 5 * 0.015 = 1.445. AttackRating and Evasion are copied unscaled, casts
	/// truncate, and hero 1 is left at level 60.
	/// </summary>
	void GODMode_ChangeMonsterData()
	{
		Debug.Log("Im the GOD");
		List<MonsterData> ds = DatabaseSystem.Get<MonsterDatabase>().Monsters;
		HeroData hero = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
		float multipler = 0.6f;
		float statDecreaser = 1.52f;
		float bossMultipler;
		MonsterData m;
		int index;
		for (int i = 0; i < 60; i++)
		{
			m = ds[i];
			index = i + 1;

			m.id = index;
			m.level = index;

			hero.level = index;
			if (index % 6 == 0)
			{
				bossMultipler = multipler * 1.93f;
			}
			else
			{
				bossMultipler = multipler;
			}
			m.minDamage = (int)(hero.MinDamage * bossMultipler);
			m.maxDamage = (int)(hero.MaxDamage * bossMultipler);
			m.attackSpeed = (int)(hero.AttackSpeed * bossMultipler);
			m.attackRating = hero.AttackRating;
			m.hp = (int)(hero.Hp * bossMultipler);
			m.evasion = hero.Evasion;
			m.defense = (int)(hero.Defense * bossMultipler);
			m.criticalChance = (int)(hero.CriticalChance * bossMultipler);
			m.doubleturnChance = (int)(hero.DoubleTurnChance * bossMultipler);
			m.damageReflectPoint = (int)(hero.DamageReflectPoint * bossMultipler);
			m.damageReflectPercent = (int)(hero.DamageReflectPercent * bossMultipler);
			m.damageReducePoint = (int)(hero.DamageReducePoint * bossMultipler);
			m.blockChance = (int)(hero.BlockChance * bossMultipler);
			m.blockEffectChance = (int)(hero.BlockEffectChance * bossMultipler);
			m.lifeStealPercent = (int)(hero.LifeStealPercent * bossMultipler);
			m.hpRecoveryPoint = (int)(hero.HpRecoveryPoint * bossMultipler);
			m.hpRecoveryPercent = (int)(hero.HpRecoveryPercent * bossMultipler);

			m.exp = (int)(m.exp * statDecreaser);
			statDecreaser -= 0.015f;
			multipler += 0.027f;
		}
	}

	/// <summary>
	/// Empties the list and adds 42 new monsters with hero 1's stats at level floor(index * 1.6),
	/// or floor(index * 3.2) for every sixth: index 5 uses 8, index 6 uses 19. Exp and gold are Hp
	/// / 100 and Hp / 150 in integer division.
	/// </summary>
	void GODMode_MonsterData()
	{
		Debug.Log("Enable God Mode");
		List<MonsterData> ds = DatabaseSystem.Get<MonsterDatabase>().Monsters;
		ds.Clear();
		HeroData hero = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
		for (int i = 0; i < 42; i++)
		{
			MonsterData m = new MonsterData();
			int index = i + 1;

			m.id = index;
			m.level = index;

			hero.level = (int)(index * 1.6f);
			if (index % 6 == 0)
			{
				hero.level = (int)(index * 3.2f);
			}
			m.minDamage = hero.MinDamage;
			m.maxDamage = hero.MaxDamage;
			m.attackSpeed = hero.AttackSpeed;
			m.attackRating = hero.AttackRating;
			m.hp = hero.Hp;
			m.evasion = hero.Evasion;
			m.defense = hero.Defense;
			m.criticalChance = hero.CriticalChance;
			m.doubleturnChance = hero.DoubleTurnChance;
			m.damageReflectPoint = hero.DamageReflectPoint;
			m.damageReflectPercent = hero.DamageReflectPercent;
			m.damageReducePoint = hero.DamageReducePoint;
			m.blockChance = hero.BlockChance;
			m.blockEffectChance = hero.BlockEffectChance;
			m.lifeStealPercent = hero.LifeStealPercent;
			m.hpRecoveryPoint = hero.HpRecoveryPoint;
			m.hpRecoveryPercent = hero.HpRecoveryPercent;
			m.exp = hero.Hp / 100;
			m.gold = hero.Hp / 150;
			ds.Add(m);
		}
	}

	/// <summary>
	/// Builds 60 thresholds for LevelDatabase.levelExp, with 0 first. Each step multiplies a
	/// monster's Hp / 10 by mod, which starts at 3 and grows by multipler after every step.
	/// multipler rises by 1 with a one-in-four chance, since Random.Range(0, 4) returns 0 to 3, so
	/// each run differs. First step: Hp 250 gives 25 * 3 = 75.
	/// </summary>
	void GodMode_ExpData()
    {
		List<MonsterData> ds = DatabaseSystem.Get<MonsterDatabase>().Monsters;
		List<int> exps = new List<int>(); // 59 item -> add 1 to 60
		int multipler = 1;
		int mod = 3;
		int factor;
		int totalLoop = 0;
		int index = 0;
        exps.Add(0);//level 1
        for (int i = 1; i < 60; i++, mod += multipler)
        {
			// index stops at the last monster, so later steps keep reading its Hp; an empty list
			// throws here.
			factor = ds[index].Hp / 10;
			if(index < ds.Count - 1)
            {
				index++;
            }
			int exp = factor * mod;
            // The check sees the advanced index, so the halving hits steps whose Hp came from
            // monsters 4, 10, 16 and so on, counted from zero. If the list length is a multiple of
            // 6, every step after index reaches the last monster is halved.
            if ((index + 1) % 6 == 0) //half of exp normal
            {
				exp /= 2;
            }
			exps.Add(exp);
			totalLoop += mod;
			if(Random.Range(0, 4) == 1)
            {
				multipler++;
            }
        }

		DatabaseSystem.Get<HeroDatabase>().LevelDatabase.levelExp = exps.ToArray();
        // Each unit of totalLoop is counted as 20 seconds.
        Debug.LogFormat("total loop times : {0} - estimate : {1} hours", totalLoop, totalLoop * 20f / 3600);
	}
}
