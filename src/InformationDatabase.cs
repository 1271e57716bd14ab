/*
 * Database entry exposing the tip list; its Init does nothing.
 */
using UnityEngine;

public class InformationDatabase : BaseDatabase
{
	[SerializeField] TipDatabase tipDatabase;
	public TipDatabase TipDatabase => tipDatabase;

	public override void Init()
	{

	}
}
