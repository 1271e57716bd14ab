/*
 * Fills a hero stats popup each time it is shown. A copy of hero template 1 is given the player's
 * current level, then five builders each write one Text field from that hero plus the inventory's
 * item stats. All builders share one StringBuilder created in Init and each first resets it to
 * zero length, so Init must run before Show and the builders must run one after another. Each stat
 * line shows a base value, then a colored suffix with the item bonus: flat points are added as
 * they are, and percents are read in thousandths of the computed base.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupHeroInformation : sPopup
{
	[SerializeField]
	private Text heroClassText;

	[SerializeField]
	private Text heroBonusText;

	[SerializeField]
	private Text heroBasicStatText;

	[SerializeField]
	private Text heroDefensiveStatText;

	[SerializeField]
	private Text heroOffensiveStatText;

	/// <summary>
	/// Shared by every Build method; it stays null until Init runs, so a Show before Init would
	/// throw at the first Length reset.
	/// </summary>
	private StringBuilder builder;

	public override void Init()
	{
		base.Init();
		builder = new StringBuilder();
	}

	public override void Show()
	{
		base.Show();
		// The text is rebuilt on every Show, so it reflects the level and inventory at that
		// moment.
		BuildText();
		ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Hero Information");
	}

	private void BuildText()
	{
		// Hero template 1 is the only hero read; the level is written to a new HeroData, so the
		// object the database returned is left unchanged.
		HeroData heroTemplate = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
		GameData gameData = GameSystem.gameData;
		HeroData hero = new HeroData();
		hero.CopyDataFrom(heroTemplate);
		hero.level = gameData.level;
		BuildClass(hero);
		BuildBonus(hero, gameData.Inventory);
		BuildBasicStat(hero, gameData.Inventory);
		BuildOffensiveStat(hero, gameData.Inventory);
		BuildDefensiveStat(hero, gameData.Inventory);
	}

	private void BuildClass(HeroData hero)
	{
		// Setting Length to 0 clears the shared builder without replacing it; every Build method
		// starts this way.
		builder.Length = 0;
		builder.Append(hero.unitName).Append(" Lvl ")
			.Append(hero.level);
		heroClassText.text = builder.ToString();
	}

	private void BuildBonus(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		// The hero rate and item bonus are summed, then divided by 10: an ExpRate of 100 plus an
		// item bonus of 25 shows 12.5 %. Magic Find below is printed without dividing.
		builder.AppendLine(string.Format("Bonus EXP: <color=#FFDE00>{0}</color> %", (hero.ExpRate + inventory.GetStat(ItemStat.BONUS_EXP_PERCENT)) / 10f));
		builder.AppendLine(string.Format("Bonus Gold: <color=#FFDE00>{0}</color> %", (hero.GoldRate + inventory.GetStat(ItemStat.BONUS_GOLD_PERCENT)) / 10f));
		builder.Append(string.Format("Magic Find: <color=#FFDE00>{0}</color> p", hero.LuckRate + inventory.GetStat(ItemStat.BONUS_MAGIC_FIND_PERCENT)));
		heroBonusText.text = builder.ToString();
	}

	private void BuildBasicStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		// The first number is the hero's own total truncated to int; the green suffix is the
		// inventory's item attribute, printed separately rather than added in.
		builder.AppendLine(string.Format("Strength :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalStrength, inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH)));
		builder.AppendLine(string.Format("Agility :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalAgility, inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY)));
		builder.AppendLine(string.Format("Vitality :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalVitality, inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY)));
		builder.Append(string.Format("Endurance :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalEndurance, inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE)));
		heroBasicStatText.text = builder.ToString();
	}

	private void BuildDefensiveStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		// Item attributes are scaled by their per-attribute constants, summed as a float and
		// truncated once. For example, 10 strength at 2.5 HP each plus 4 vitality at 5 each adds
		// 45 to the hero's HP.
		int hp = hero.Hp + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.HitPointPerStrength + inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.HitPointPerEndurance + inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY) * HeroConst.HitPointPerVitality);
		// Flat HITPOINT_POINT plus a percent in thousandths of the HP above: 150 applied to 800 HP
		// adds 120.
		int bonus = (int)(inventory.GetStat(ItemStat.HITPOINT_POINT) + hp * (inventory.GetStat(ItemStat.HITPOINT_PERCENT) / 1000f));
		builder.AppendLine(string.Format("HP :{0} <color=#9AEF3F>+{1}</color>", hp, bonus));
		// Defense and evasion follow the same pattern: an attribute-scaled base, then flat points
		// plus a percent in thousandths of that base.
		int stat = hero.Defense + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.DefensePerEndurance + inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.DefensePerAgility + inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.DefensePerStrength);
		bonus = (int)(inventory.GetStat(ItemStat.DEFENSE_POINT) + stat * (inventory.GetStat(ItemStat.DEFENSE_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Defense :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		stat = hero.Evasion + (int)(HeroConst.EvasionPerAgility * inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.EvasionPerEndurance * inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE));
		bonus = (int)(inventory.GetStat(ItemStat.EVASION_POINT) + stat * (inventory.GetStat(ItemStat.EVASION_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Evasion :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		stat = hero.HpRecoveryPoint + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY) * HeroConst.HitPointRecoveryPerVitality);
		// The percent part of regen is taken from the HP value computed above.
		bonus = (int)(inventory.GetStat(ItemStat.HP_RECOVERY_POINT) + hp * (inventory.GetStat(ItemStat.HP_RECOVERY_PERCENT) / 1000f));
		builder.AppendLine(string.Format("HP Regen :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		// Life steal is kept in tenths of a percent on both sides, so 25 prints as 2.5%.
		builder.AppendLine(string.Format("Life Steal :{0}% <color=#9AEF3F>+{1}%</color>", hero.LifeStealPercent / 10f, inventory.GetStat(ItemStat.LIFE_STEAL) / 10f));
		heroDefensiveStatText.text = builder.ToString();
	}

	private void BuildOffensiveStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		// Minimum damage gains from agility and strength, while maximum damage below gains from
		// strength only.
		int stat = hero.MinDamage + (int)(HeroConst.MinDamagePerAgility * inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.MinDamagePerStrength * inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH));
		int maxDamage = hero.MaxDamage + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.MaxDamagePerStrength);
		// Each end of the damage range gets its own flat bonus, and both scale by the same
		// ENHANCED_DAMAGE_PERCENT, read in thousandths.
		int bonus = (int)(inventory.GetStat(ItemStat.MIN_DAMAGE_POINT) + stat * (inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) / 1000f));
		int maxDamageBonus = (int)(inventory.GetStat(ItemStat.MAX_DAMAGE_POINT) + maxDamage * (inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Atk :{0} - {1} <color=#9AEF3F>+({2}-{3})</color>", stat, maxDamage, bonus, maxDamageBonus));
		stat = hero.AttackSpeed + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.AttackSpeedPerAgility + inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.AttackSpeedPerEndurance + inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.AttackSpeedPerStrength);
		bonus = (int)(inventory.GetStat(ItemStat.ATTACK_SPEED_POINT) + stat * (inventory.GetStat(ItemStat.ATTACK_SPEED_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Atk Speed :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		stat = hero.AttackRating + (int)(inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.AttackRatingPerAgility + inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.AttackRatingPerStrength);
		bonus = (int)(inventory.GetStat(ItemStat.ATTACK_RATING_POINT) + stat * (inventory.GetStat(ItemStat.ATTACK_RATING_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Atk Rating :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		stat = hero.CriticalChance + (int)(HeroConst.CriticalChancePerAgility * inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.CriticalChancePerStrength * inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH));
		bonus = (int)(inventory.GetStat(ItemStat.CRITICAL_RATE_POINT) + stat * (inventory.GetStat(ItemStat.CRITICAL_RATE_PERCENT) / 1000f));
		builder.AppendLine(string.Format("Critical :{0} <color=#9AEF3F>+{1}</color>", stat, bonus));
		// Like life steal, double turn chance is divided by 10 to print tenths of a percent.
		builder.AppendLine(string.Format("Double Turn :{0}% <color=#9AEF3F>+{1}%</color>", hero.DoubleTurnChance / 10f, inventory.GetStat(ItemStat.DOUBLE_TURN_PERCENT) / 10f));
		heroOffensiveStatText.text = builder.ToString();
	}
}
