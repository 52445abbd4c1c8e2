/*
 * Sorts every VisualisationBehaviour in the scene by x position once at start, then, each frame
 * while this object's renderer is not visible, estimates the player's array index from its
 * position between the level's left and right anchors and switches on collider objects of entries
 * within 5 units of the player in x.
 */
using UnityEngine;

public class PlayerVisualisationBehaviour : MonoBehaviour {
	
	private VisualisationBehaviour[] objects;
	
	void Start () {
		Object[] objs = Object.FindObjectsOfType (typeof(VisualisationBehaviour));
		objects = new VisualisationBehaviour[objs.Length];
		for (int i = 0; i < objs.Length; i++)
			objects [i] = objs [i] as VisualisationBehaviour;
		
		//order by x pos
		System.Array.Sort (objects, (VisualisationBehaviour va, VisualisationBehaviour vb) => {
			// Ascending x order lets the scans below stop at the first entry out of range.
			return va.transform.position.x.CompareTo (vb.transform.position.x);
		});
	}
	
	private bool visible = true;
	
	void Update () {
		if (visible)
			return;
		
		float p = 0.5f;
		// Without a left anchor, p stays 0.5, so the search starts mid-array.
		if (LevelBehaviour.instance.Anchor_l != null)
			p = (Player.instance.transform.position.x - LevelBehaviour.instance.Anchor_l.transform.position.x ) 
      / (LevelBehaviour.instance.Anchor_r.transform.position.x - LevelBehaviour.instance.Anchor_l.transform.position.x);
		
		// For example, p = 0.5 with 10 objects starts at index 5, and p outside 0 to 1 clamps to
		// index 0 or 9.
		int f = (int)Mathf.Clamp ((p * objects.Length), 0, objects.Length - 1);
		
		float be = 5.0f;
		for (int i = f; i >= 0 && objects [i].transform.position.x > Player.instance.transform.position.x - be; i--) {
			VisualisationBehaviour v = objects [i];
			if (v.collider_go)
				if (v.transform.position.x < Player.instance.transform.position.x + be) 
          v.collider_go.active = true;
		}
		for (int i = f + 1; i < objects.Length && objects [i].transform.position.x < Player.instance.transform.position.x + be; i++) {
			VisualisationBehaviour v = objects [i];
			if (v.collider_go)
				if (v.transform.position.x > Player.instance.transform.position.x - be) 
           v.collider_go.active = true;
		}
	}
	
	void OnBecameVisible () {
		visible = true;
	}
	
	void OnBecameInvisible () {
		visible = false;
	}
}
