using UnityEngine;

/// <summary>
/// Base class for accessing physical properties of the skater's wheels.
/// </summary>
public abstract class ASkaterWheel : MonoBehaviour
{
	/// <summary>
	/// Does the wheel encounter a collider in it's bottom direction
	/// </summary>
	public abstract bool IsOnGround
	{
		// Implementations report ground contact below the wheel; skater states read the skater's
		// IsOnGround to switch between air, land and rolling.
		get;
	}
}
