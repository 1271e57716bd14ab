/*
 * Holds one GameData, created in StartSystem; the static gameData returns null until StartSystem
 * has run.
 */
using UnityEngine;

public class GameSystem : SU_SingletonSystem<GameSystem>{
	private GameData data;

	public static GameData gameData{
		get{ return GameSystem.Instance.data; }
	}

	public override void StartSystem (){
		base.StartSystem ();

		data = new GameData();
	}
}
