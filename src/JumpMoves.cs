using System;
using UnityEngine;

/// <summary>
/// Derived collection of <c>JumpMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class JumpMoves : AMoves<JumpMove>
{

}
