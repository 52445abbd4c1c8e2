/*
 * Describes how a camera frames this object (height offset, speed-scaled distance limits,
 * look-ahead) and registers every instance in a static dictionary keyed by name plus instance ID.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CamTarget : MonoBehaviour {

	public float heightOffset;
	
	public string id = string.Empty;
	public float distanceModifier = 1.0f;
	public float minDistance 	= 	5.0f;
	public float defaultDistance=	10.0f;
	public float maxDistance	=	20.0f;
	
	public float velocityLookAhead = 1.0f;
	public Vector3 maxLookAhead = new Vector3(5, 3, 0);
	
	#region registry stuff
	
	public static Dictionary<string, CamTarget> registry = new Dictionary<string, CamTarget>();
	
	public void Awake()
	{
		id = this.name + this.GetInstanceID();
		
		// A repeated ID throws, leaving the object out of the registry.
		if(registry.ContainsKey(id))
			throw new UnityException("ID already in registry");
		
		registry.Add(id, this);
	}
	
	public void OnDestroy()
	{
		registry.Remove(id);
	}
	
	#endregion
}
