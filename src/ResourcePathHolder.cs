/*
 * Stores a resource path on a game object, empty by default.
 */
using UnityEngine;

public class ResourcePathHolder : MonoBehaviour {
	public string resource_path = string.Empty;
}
