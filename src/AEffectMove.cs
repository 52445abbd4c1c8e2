using UnityEngine;

/// <summary>
/// Abstract move.
/// </summary>
public abstract class AEffectMove : AMove
{
	/// <summary>
	/// Chance is a fraction in the range 0 to 1; the default 0.5 gives an even chance.
	/// </summary>
	public float chance = 0.5f;
}
