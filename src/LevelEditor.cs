using UnityEngine;

/// <summary>
/// Opens the level the editor route asked for and keeps the editing position, which the camera
/// follows and where test play drops the player.
/// </summary>
public class LevelEditor : MonoBehaviour
{
	public float level_x;
	public float level_y;
	public GameObject camera_target;

	void Start()
	{
		LevelBehaviour level = LevelBehaviour.instance;
		if (EditorSceneController.command == "new")
			level.CreateNew(EditorSceneController.level_name, EditorSceneController.city);
		else if (EditorSceneController.command == "load")
			level.Load(EditorSceneController.level_name);
		level_x = level.slices[0].Anchor_l.transform.position.x;
		FollowerCam.instance.target = camera_target.GetComponent<CamTarget>();
	}

	void Update()
	{
		// The height is that of the slice under the editing position, between its anchors.
		foreach (SliceBehaviour slice in LevelBehaviour.instance.slices)
		{
			Vector3 l = slice.Anchor_l.transform.position, r = slice.Anchor_r.transform.position;
			if (level_x >= l.x && level_x <= r.x && r.x > l.x)
				level_y = Mathf.Lerp(l.y, r.y, (level_x - l.x) / (r.x - l.x));
		}
		camera_target.transform.position = new Vector3(level_x, level_y, camera_target.transform.position.z);
	}
}
