using System;
using UnityEngine;

/// <summary>
/// Derived collection of <c>IdleMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class IdleMoves : AMoves<IdleMove>
{

}
