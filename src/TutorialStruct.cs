/*
 * Holds completed tutorial ids for JSON storage; a new instance starts with an empty list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TutorialStruct
{
	public List<int> complete;

	public TutorialStruct()
	{
		complete = new List<int>();
	}
}
