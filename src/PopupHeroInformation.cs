using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the hero's class, bonuses and stats. The text is rebuilt from current game data each time
/// the popup is shown.
/// </summary>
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

	private StringBuilder builder;

	/// <summary>
	/// The shared builder must exist before Show runs, because every Build method clears and reuses
	/// it.
	/// </summary>
	public override void Init()
	{
		base.Init();
		builder = new StringBuilder();
	}

	public override void Show()
	{
		base.Show();
		// Runs after base.Show so the stats are refreshed on every open, not only the first one.
		BuildText();
		ThirdPartySystem.Get<GoogleAnalytics>().LogScreen("Hero Information");
	}

	private void BuildText()
	{
		// Hero id 1 is used as the template. It is copied so that changing the level does not
		// change the database entry.
		HeroData heroTemplate = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
		GameData gameData = GameSystem.gameData;
		HeroData hero = new HeroData();
		hero.CopyDataFrom(heroTemplate);
		// The template's level is replaced by the player's level before any derived total is read.
		hero.level = gameData.level;
		BuildClass(hero);
		BuildBonus(hero, gameData.Inventory);
		BuildBasicStat(hero, gameData.Inventory);
		BuildOffensiveStat(hero, gameData.Inventory);
		BuildDefensiveStat(hero, gameData.Inventory);
	}

	private void BuildClass(HeroData hero)
	{
		// Setting Length to 0 clears the shared builder, so no text is left over from the previous
		// section.
		builder.Length = 0;
		builder.Append(hero.unitName).Append(" Lvl ")
			.Append(hero.level);
		heroClassText.text = builder.ToString();
	}

	/// <summary>
	/// Exp and gold rates are stored in tenths of a percent. For example, 150 from the hero plus 50
	/// from items is shown as 20 %. Magic find is shown unscaled with a "p" suffix.
	/// </summary>
	private void BuildBonus(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		builder.AppendLine(string.Format("Bonus EXP: <color=#FFDE00>{0}</color> %", (float)(hero.ExpRate + inventory.GetStat(ItemStat.BONUS_EXP_PERCENT)) * 1f / 10f));
		builder.AppendLine(string.Format("Bonus Gold: <color=#FFDE00>{0}</color> %", (float)(hero.GoldRate + inventory.GetStat(ItemStat.BONUS_GOLD_PERCENT)) * 1f / 10f));
		builder.Append(string.Format("Magic Find: <color=#FFDE00>{0}</color> p", hero.LuckRate + inventory.GetStat(ItemStat.BONUS_MAGIC_FIND_PERCENT)));
		heroBonusText.text = builder.ToString();
	}

	/// <summary>
	/// Each line shows the hero total, then the bonus from items in green. The (int) cast drops the
	/// fraction from the totals.
	/// </summary>
	private void BuildBasicStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		builder.AppendLine(string.Format("Strength :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalStrength, inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH)));
		builder.AppendLine(string.Format("Agility :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalAgility, inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY)));
		builder.AppendLine(string.Format("Vitality :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalVitality, inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY)));
		builder.Append(string.Format("Endurance :{0} <color=#9AEF3F>+{1}</color>", (int)hero.TotalEndurance, inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE)));
		heroBasicStatText.text = builder.ToString();
	}

	/// <summary>
	/// Item attributes are converted into base values first. Percent stats are stored per mille and
	/// applied to that base, so 250 on a base of 400 HP adds 100.
	/// </summary>
	private void BuildDefensiveStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		int hp = hero.Hp + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.HitPointPerStrength + (float)inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.HitPointPerEndurance + (float)inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY) * HeroConst.HitPointPerVitality);
		// The green bonus is the flat item points plus the per-mille share of the hp base computed
		// on the line above.
		int num2 = (int)((float)inventory.GetStat(ItemStat.HITPOINT_POINT) + (float)hp * ((float)inventory.GetStat(ItemStat.HITPOINT_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("HP :{0} <color=#9AEF3F>+{1}</color>", hp, num2));
		int num = hero.Defense + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.DefensePerEndurance + (float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.DefensePerAgility + (float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.DefensePerStrength);
		num2 = (int)((float)inventory.GetStat(ItemStat.DEFENSE_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.DEFENSE_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Defense :{0} <color=#9AEF3F>+{1}</color>", num, num2));
		num = hero.Evasion + (int)(HeroConst.EvasionPerAgility * (float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.EvasionPerEndurance * (float)inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE));
		num2 = (int)((float)inventory.GetStat(ItemStat.EVASION_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.EVASION_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Evasion :{0} <color=#9AEF3F>+{1}</color>", num, num2));
		num = hero.HpRecoveryPoint + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY) * HeroConst.HitPointRecoveryPerVitality);
		// The regen percent is applied to the hp computed above, not to the regen base.
		num2 = (int)((float)inventory.GetStat(ItemStat.HP_RECOVERY_POINT) + (float)hp * ((float)inventory.GetStat(ItemStat.HP_RECOVERY_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("HP Regen :{0} <color=#9AEF3F>+{1}</color>", num, num2));
		// Life steal is stored in tenths of a percent. For example, 35 is shown as 3.5%.
		builder.AppendLine(string.Format("Life Steal :{0}% <color=#9AEF3F>+{1}%</color>", (float)hero.LifeStealPercent * 1f / 10f, (float)inventory.GetStat(ItemStat.LIFE_STEAL) * 1f / 10f));
		heroDefensiveStatText.text = builder.ToString();
	}

	/// <summary>
	/// Min and max damage share ENHANCED_DAMAGE_PERCENT. The green range adds the flat min or max
	/// points to that per-mille share of each base.
	/// </summary>
	private void BuildOffensiveStat(HeroData hero, GameInventory inventory)
	{
		builder.Length = 0;
		int num = hero.MinDamage + (int)(HeroConst.MinDamagePerAgility * (float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.MinDamagePerStrength * (float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH));
		int num2 = hero.MaxDamage + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.MaxDamagePerStrength);
		int num3 = (int)((float)inventory.GetStat(ItemStat.MIN_DAMAGE_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) * 1f / 1000f));
		int num4 = (int)((float)inventory.GetStat(ItemStat.MAX_DAMAGE_POINT) + (float)num2 * ((float)inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Atk :{0} - {1} <color=#9AEF3F>+({2}-{3})</color>", num, num2, num3, num4));
		num = hero.AttackSpeed + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.AttackSpeedPerAgility + (float)inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE) * HeroConst.AttackSpeedPerEndurance + (float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.AttackSpeedPerStrength);
		num3 = (int)((float)inventory.GetStat(ItemStat.ATTACK_SPEED_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.ATTACK_SPEED_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Atk Speed :{0} <color=#9AEF3F>+{1}</color>", num, num3));
		num = hero.AttackRating + (int)((float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) * HeroConst.AttackRatingPerAgility + (float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH) * HeroConst.AttackRatingPerStrength);
		num3 = (int)((float)inventory.GetStat(ItemStat.ATTACK_RATING_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.ATTACK_RATING_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Atk Rating :{0} <color=#9AEF3F>+{1}</color>", num, num3));
		num = hero.CriticalChance + (int)(HeroConst.CriticalChancePerAgility * (float)inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY) + HeroConst.CriticalChancePerStrength * (float)inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH));
		num3 = (int)((float)inventory.GetStat(ItemStat.CRITICAL_RATE_POINT) + (float)num * ((float)inventory.GetStat(ItemStat.CRITICAL_RATE_PERCENT) * 1f / 1000f));
		builder.AppendLine(string.Format("Critical :{0} <color=#9AEF3F>+{1}</color>", num, num3));
		// Double turn is stored in tenths of a percent, like life steal.
		builder.AppendLine(string.Format("Double Turn :{0}% <color=#9AEF3F>+{1}%</color>", (float)hero.DoubleTurnChance * 1f / 10f, (float)inventory.GetStat(ItemStat.DOUBLE_TURN_PERCENT) * 1f / 10f));
		heroOffensiveStatText.text = builder.ToString();
	}
}
