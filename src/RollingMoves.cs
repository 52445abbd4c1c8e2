using UnityEngine;

/// <summary>
/// Derived collection of <c>RollingMove</c> and a container to serialize them.
/// </summary>
[System.Serializable]
public class RollingMoves : AMoves<RollingMove>
{

}
