using UnityEngine;

/// <summary>
/// Derived collection of <c>AirMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class AirMoves : AMoves<AirMove>
{
}
