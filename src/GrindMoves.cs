using System;
using UnityEngine;

/// <summary>
/// Derived collection of <c>GrindMove</c> and container to serialize them.
/// </summary>
[Serializable]
public class GrindMoves : AMoves<GrindMove>
{

}
