using System;

/// <summary>
/// Derived collection of <c>FallMove</c> and a container to serialize them.
/// </summary>
[Serializable]
public class FallMoves : AMoves<FallMove>
{
}
