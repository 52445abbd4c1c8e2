using UnityEngine;

/// <summary>
/// Derived collection of <c>WinMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class WinMoves : AMoves<WinMove>
{

}
