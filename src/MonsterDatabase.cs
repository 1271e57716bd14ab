/*
 * Keeps the serialized monster list and finds a monster by id, scanning in list order so the first
 * match wins; Init does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All monsters, in level order.
/// </summary>
public class MonsterDatabase : BaseDatabase
{
	[SerializeField] private List<MonsterData> monsters;

	public List<MonsterData> Monsters { get { return monsters; } }

	public MonsterData GetMonster(int id)
	{
		for (int i = 0; i < monsters.Count; i++)
		{
			if (monsters[i].id == id)
			{
				return monsters[i];
			}
		}
		// Null for an id no monster has.
		return null;
	}

	public override void Init()
	{
	}
}
