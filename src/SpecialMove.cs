using System;
using UnityEngine;

/// <summary>
/// Special move.
/// </summary>
[System.Serializable]
public class SpecialMove : AMove
{
	public override string StateID
	{
		get
		{
			return "special";
		}
	}
}
