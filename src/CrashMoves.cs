using UnityEngine;

/// <summary>
/// Derived collection of <c>CrashMoves</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class CrashMoves : AMoves<CrashMove>
{
}
