/*
 * Holds a serialized list of moves of one type and returns it sorted by level.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
[System.Serializable]
public class AMoves<MoveType> where MoveType : AMove
{
	public List<MoveType> list = new List<MoveType>();

	public List<MoveType> Ordered
	{
		get
		{
			// Sorts the stored list in place, so reading Ordered also reorders list; List.Sort is
			// unstable, so moves of equal level may swap places.
			list.Sort((a, b) => a.level.CompareTo(b.level));
			return list;
		}
	}
}
