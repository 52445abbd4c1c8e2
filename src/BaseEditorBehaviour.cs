using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mode of the level editor: a palette of the prefabs of one kind and the level's own objects
/// of that kind, each reacting to the mouse over it.
/// </summary>
public abstract class BaseEditorBehaviour : MonoBehaviour
{
	protected bool initialized = false;
	protected GameObject prefab_visualisations;
	protected LevelBehaviour level;
	protected GameObject selected_level_object;
	protected GameObject chosen;

	/// <summary>
	/// "Slices", "Items", "Obstacles" or "Decorations".
	/// </summary>
	protected abstract string GetEditedObjectType();

	/// <summary>
	/// The editing position along the level, kept by the LevelEditor.
	/// </summary>
	protected float level_x
	{
		get { return GetComponent<LevelEditor>().level_x; }
		set { GetComponent<LevelEditor>().level_x = value; }
	}

	protected List<GameObject> Palette()
	{
		switch (GetEditedObjectType())
		{
		case "Slices": return level.findSlices();
		case "Items": return level.findItems();
		case "Obstacles": return level.findObstacles();
		default: return level.findDecorations();
		}
	}

	protected virtual List<GameObject> LevelObjects()
	{
		List<GameObject> objects = new List<GameObject>();
		switch (GetEditedObjectType())
		{
		case "Slices":
			foreach (var s in level.slices) objects.Add(s.gameObject);
			break;
		case "Items":
			foreach (var i in level.items) objects.Add(i.gameObject);
			break;
		case "Obstacles":
			foreach (var s in level.slices)
				if (s.Anchor_obstacle != null) objects.Add(s.Anchor_obstacle);
			break;
		default:
			foreach (var d in level.decorations) objects.Add(d.gameObject);
			break;
		}
		return objects;
	}

	/// <summary>
	/// Builds the palette once the level is loaded: one instance of each prefab, side by side in
	/// view below the level.
	/// </summary>
	protected virtual void TryInit()
	{
		if (initialized)
			return;
		level = LevelBehaviour.instance;
		Camera cam = Camera.main;
		if (level == null || cam == null)
			return;

		prefab_visualisations = new GameObject("Prefab Visualisations");
		// Pieces go side by side in rows as wide as the view, the first row lowest.
		float view = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - cam.ScreenToWorldPoint(Vector3.zero).x - 1.0f;
		float x = 0, y = 0;
		foreach (GameObject prefab in Palette())
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.name = prefab.name;
			go.transform.parent = prefab_visualisations.transform;
			float width = GetObjectBounds(go).size.x;
			if (x > 0 && x + width > view)
			{
				x = 0;
				y += 1.5f;
			}
			go.transform.localPosition = new Vector3(x + width / 2, y, 0);
			x += width + 0.5f;
		}
		initialized = true;
	}

	/// <summary>
	/// Keeps the palette along the bottom of the view.
	/// </summary>
	void KeepPaletteInView()
	{
		Vector3 corner = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		prefab_visualisations.transform.position = new Vector3(corner.x + 0.5f, corner.y + 1.5f, 0);
	}

	/// <summary>
	/// The box of the object's renderers, or a unit box at its place where it has none.
	/// </summary>
	protected virtual Bounds GetObjectBounds(GameObject go)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		if (renderers.Length == 0)
			return new Bounds(go.transform.position, Vector3.one);
		Bounds b = renderers[0].bounds;
		foreach (Renderer r in renderers)
			b.Encapsulate(r.bounds);
		return b;
	}

	protected static bool Holds(Bounds b, Vector3 p)
	{
		return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
	}

	/// <summary>
	/// The mouse's point in the world, on the level's plane.
	/// </summary>
	protected Vector3 MouseWorld()
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return new Vector3(p.x, p.y, 0);
	}

	protected virtual void Update()
	{
		TryInit();
		if (!initialized)
			return;
		KeepPaletteInView();
		Vector3 mouse = MouseWorld();
		foreach (Transform piece in prefab_visualisations.transform)
		{
			if (Holds(GetObjectBounds(piece.gameObject), mouse))
			{
				OnPrefabMouse(piece.gameObject);
				return;
			}
		}
		foreach (GameObject o in LevelObjects())
		{
			if (o && Holds(GetObjectBounds(o), mouse))
			{
				OnLevelObjectMouse(o);
				return;
			}
		}
		OnNothingMouse(mouse);
	}

	/// <summary>
	/// A left click on a palette piece chooses it.
	/// </summary>
	protected virtual void OnPrefabMouse(GameObject prefab)
	{
		if (Input.GetMouseButtonDown(0))
			chosen = prefab;
	}

	protected virtual void OnLevelObjectMouse(GameObject level_object)
	{
	}

	protected virtual void OnNothingMouse(Vector3 position)
	{
	}

	protected virtual void OnDestroy()
	{
		if (prefab_visualisations)
			Destroy(prefab_visualisations);
	}
}
