using UnityEngine;

/// <summary>
/// Draws a body's centre of mass as a debug ray.
/// </summary>
[System.Serializable]
public class CenterOfMassView
{
	public Color color = Color.red;
	public float length = 1.0f;

	public void Show(Rigidbody body)
	{
		Vector3 center = body.transform.position + body.centerOfMass;
		Debug.DrawRay(center, Vector3.up * length, color);
	}
}
