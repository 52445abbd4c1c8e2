using UnityEngine;

/// <summary>
/// A scene singleton with no behaviour of its own.
/// </summary>
public class ObjectPool : UnitySingleton<ObjectPool>
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
