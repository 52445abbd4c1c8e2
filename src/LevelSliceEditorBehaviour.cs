/*
 * Slice editor built on BaseEditorBehaviour. Left-clicking a prefab inserts a copy after the
 * selected slice, left-clicking a level slice selects it, and right-clicking removes the selected
 * slice. The selection lives in the base class's selected_level_object and is shown by playing the
 * Selected or Unselected animation on the slice's visualisations, while level_x follows the
 * selected slice. Theme and mirroring are pushed to every prefab visualisation.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class LevelSliceEditorBehaviour : BaseEditorBehaviour
{
	public LevelSliceEditorBehaviour()
	{
	}

	protected override string GetEditedObjectType()
	{
		return "Slices";
	}

	public class SliceInfo
	{
		[XmlAttribute]public string name;
		[XmlAttribute]public int lx, ly, rx, ry;

		public SliceInfo()
		{
		}

		/// <summary>
		/// Coordinates are stored as rounded hundredths, so 1.234 becomes 123.
		/// </summary>
		public SliceInfo(string name, float lx, float ly, float rx, float ry)
		{
			this.name = name;
			this.lx = Mathf.RoundToInt(lx * 100);
			this.ly = Mathf.RoundToInt(ly * 100);
			this.rx = Mathf.RoundToInt(rx * 100);
			this.ry = Mathf.RoundToInt(ry * 100);
		}
	}

	private SliceBehaviour selected_slice
	{
		get
		{
			if(selected_level_object == null)
				return null;
			return selected_level_object.GetComponent<SliceBehaviour> ();
		}
		set
		{
			if(value)
				selected_level_object = value.gameObject;
			else
				value = null;
		}
	}

	public string theme
	{
		set
		{
			foreach (Transform prefab in prefab_visualisations.transform)
			{
				prefab.gameObject.GetComponent<SliceBehaviour>().theme = value;
			}
		}
	}

	// Use this for initialization
	protected override void TryInit ()
	{
		if (initialized)
			return;
		base.TryInit ();
		// The base may leave initialized false, in which case nothing below runs.
		if (!initialized)
			return;
		foreach (Transform prefab in prefab_visualisations.transform)
		{
			GameObject go = prefab.gameObject;
			var oldscale = go.transform.localScale;
			go.transform.localScale = Vector3.one;
			var oldpos = go.transform.position;
			go.transform.position = Vector3.zero;
			go.transform.localScale = oldscale;
			go.transform.position = oldpos;
		}
		theme = "beach";
	}

	protected override void OnDestroy ()
	{
		SelectSlice (null);
		if (selected_level_object)
		{
			foreach(var v in selected_level_object.GetComponentsInChildren<VisualisationBehaviour>())
			{
				v.animation.Play("Unselected");
			}
		}
		base.OnDestroy ();
	}

	protected override Bounds GetObjectBounds (GameObject go)
	{
		return go.GetComponent<SliceBehaviour>().visualisation.GetComponent<Renderer>().bounds;
	}

	void SelectSlice(SliceBehaviour slice)
	{
		// The previous selection is reset first, so only one slice shows as selected.
		if (selected_slice != null)
		{
			foreach (VisualisationBehaviour vb in selected_slice.GetComponentsInChildren<VisualisationBehaviour>())
				vb.animation.Play("Unselected");
		}
		selected_slice = slice;
		if (selected_slice)
		{
			foreach (VisualisationBehaviour vb in selected_slice.GetComponentsInChildren<VisualisationBehaviour>())
				vb.animation.Play("Selected");
			level_x = selected_slice.transform.position.x;
		}
	}

	protected override void OnPrefabMouse (GameObject prefab)
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (selected_slice == null)
				SelectSlice (level.slices[0]);
			SelectSlice (level.InsertSliceAfter(selected_slice, prefab));
			Singleton<Platform>.Instance.Log("=====> Adding Slice ");
		}
	}

	protected override void OnLevelObjectMouse (GameObject level_object)
	{
		if (Input.GetMouseButtonDown(0))
		{
			SelectSlice (level_object.GetComponent<SliceBehaviour>());
		}
		// Right-click deletion is allowed only while more than one slice remains.
		if (Input.GetMouseButtonDown(1) && selected_slice && level.slices.Count  > 1)
		{
			int index = level.slices.FindIndex(delegate (SliceBehaviour x){ return x == selected_slice; });
			// Picks the slice that will take the removed one's place, or the new last slice when
			// the last one was removed: removing index 2 of 3 selects index 1.
			if(index == level.slices.Count-1)
				index = level.slices.Count-2;
			level.RemoveSlice(selected_slice);
			SelectSlice (level.slices[Math.Max(0,index)]);
		}
	}

	public void Mirror()
	{
		foreach (Transform prefab in prefab_visualisations.transform)
		{
			// This toggles, so calling Mirror twice restores the original orientation.
			prefab.gameObject.GetComponent<SliceBehaviour>().mirrored = !prefab.gameObject.GetComponent<SliceBehaviour>().mirrored;
		}
	}
}
