/*
 * Per-level experience thresholds, indexed directly by the current level.
 */
using UnityEngine;

public class LevelDatabase : MonoBehaviour
{
	public int[] levelExp;

    public int levelCap { get { return levelExp.Length; } }

	public int GetNextLevelExp(int currentLevel)
	{
		return levelExp[currentLevel];
	}
}
