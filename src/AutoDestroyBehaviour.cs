/*
 * Counts down `seconds` each frame and destroys its game object at zero.
 */
using UnityEngine;

public class AutoDestroyBehaviour : MonoBehaviour
{
	public float seconds = 2;
	void Update () {
		seconds -= Time.deltaTime;
		if (seconds <= 0)
			Destroy(gameObject);
	}
}
