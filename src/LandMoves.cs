using System;
using UnityEngine;

/// <summary>
/// Derived collection of <c>LandMove</c> and container to serialize them.
/// </summary>
[System.Serializable]
public class LandMoves : AMoves<LandMove>
{

}
