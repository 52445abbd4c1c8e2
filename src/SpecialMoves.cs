using System;

/// <summary>
/// Derived collection of <c>SpecialMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class SpecialMoves : AMoves<SpecialMove>
{
}
