using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Combat rolls. Chances are per mille.
	/// </summary>
	public static class Calculator
	{
		/// <summary>
		/// Hit chance ((AR * 2 * alvl / (alvl + dlvl)) - EVA) / 2800 + 0.8, kept within 0.05 to 0.95.
		/// </summary>
		public static bool IsAttackHit(int alvl, int aar, int dlvl, int deva)
		{
			float hitRate = (((aar * 2.0f * alvl) / (alvl + dlvl)) - deva) * (1.0f / 2800) + 0.8f;
			hitRate = Mathf.Clamp(hitRate, 0.05f, 0.95f);
			return Random.Range(0.0f, 1.0f) < hitRate;
		}

		public static bool IsCriticalHit(int criticalChance)
		{
			return Random.Range(0, 1000) < criticalChance;
		}

		public static bool canTakeDoubleTurn(int doubleTurnChance)
		{
			return Random.Range(0, 1000) < doubleTurnChance;
		}

		/// <summary>
		/// Defense is taken off the damage, never below zero.
		/// </summary>
		public static int CalculateDamage(int damage, int defense)
		{
			return Mathf.Max(0, damage - defense);
		}
	}
}
