/*
 * Builds a horizontal carousel of skateboard models. Awake spawns one board per entry in the index
 * list, skins each board from its skin index and dims locked ones, then collects every child as a
 * SelectablePart with its combined bounds. Reposition lays those parts out left to right, enlarges
 * the active one and shifts the whole row so the active board sits at the parent's origin. Start
 * snaps the layout once, and MoveBy changes the active index and animates to the new layout.
 * ConvertActiveIndexToBoard maps the active position back to a board index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class BoardSelectorBehaviour : MonoBehaviour
{
    public Texture2D skateboard_disabled_texture;
	int activeIndex = 0;
	public class SelectablePart
	{
		public GameObject go;
		public Bounds bounds;
		public SelectablePart(GameObject gameObject)
		{
			go = gameObject;
			// The bounds start from the first MeshRenderer's bounds and grow to enclose every
			// child renderer, so size.x is the width of the whole model.
			bounds = go.GetComponentInChildren<MeshRenderer>().bounds;

			var renderers = go.GetComponentsInChildren<MeshRenderer>();
			foreach (var renderer in renderers)
			{
				bounds.Encapsulate(renderer.bounds);
			}
		}
	}

    private void Reposition(bool snap)
    {
        int i = 0;
        var v = Vector3.zero;
		Vector3 lastscale = Vector3.one;
		Vector3 off = v;
        // Example with every width 1, gap 0.1, activeScale 2 and activeIndex 1: part 0 goes to 0
        // and the next x is 1.1; for part 1, x grows by 1 to 2.1, the part is placed there, the
        // offset becomes -2.1 and the next x is 4.2; part 2 goes to 4.2. Parts whose object was
        // destroyed are skipped without advancing i.
        foreach (SelectablePart part in parts)
        {
			if(part.go == null)
				continue;
            if (i == activeIndex)
            {
                v.x += part.bounds.size.x * activeScale/2;
				lastscale = new Vector3(activeScale, activeScale, activeScale);
				off.x = -v.x;
            }
			else
				lastscale = Vector3.one;
			if(snap)
			{
	            part.go.transform.localPosition = v;
				part.go.transform.localScale = lastscale;
			}
			else
			{
				iTween.MoveTo(part.go, iTween.Hash(
					"islocal", true,
					"time", moveTime,
					"position", v));
				iTween.ScaleTo(part.go, iTween.Hash(
					"islocal", true,
					"time", moveTime,
					"scale", lastscale));
			}
			v.x += part.bounds.size.x*lastscale.x + boardGap;
			i++;
        }
		if(snap)
		{
			transform.localPosition = off;
		}
		else
		{
			iTween.MoveTo(gameObject, off, moveTime);
		}
    }

    public float boardGap = 0.1f, activeScale = 2, moveTime = 1;
	IList<SelectablePart> parts = new List<SelectablePart>();
	ArrayList unlockedBoardsIndices = new ArrayList();// use int for this list
	public void MoveBy(int x)
	{
		// The clamp makes repeated swipes stop at the first or last board.
		activeIndex = Mathf.Clamp(activeIndex+x, 0, parts.Count - 1);
		Reposition(false);
	}

	public int ConvertActiveIndexToBoard()
	{
		if(unlockedBoardsIndices.Count > 0 && activeIndex < unlockedBoardsIndices.Count)
			return (int)unlockedBoardsIndices[activeIndex];
		return 0;
	}

	public void Awake()
    {
		//unlock things
		unlockedBoardsIndices.Clear();
		
		for(int i = 0; i < 14; i++)
			unlockedBoardsIndices.Add(i);
		
		activeIndex = 0;
        Singleton<Platform>.Instance.Log(transform.childCount);

		for(int i = 0; i < unlockedBoardsIndices.Count; i++)
		{
			GameObject board = Instantiate(Resources.Load("Prefabs/GarageSkateboardPrefab")) as GameObject;
			board.transform.parent = transform;
			// Preselects the board currently chosen in the global settings.
			if((int)unlockedBoardsIndices[i] == Singleton<GlobalSettings>.Instance.board)
				activeIndex = i;


			SkateboardTextureHelper.SkateboardSkins s = (SkateboardTextureHelper.SkateboardSkins)((int)unlockedBoardsIndices[i]);
			Singleton<Platform>.Instance.Log(s.ToString());
			Vector2 se = SkateboardTextureHelper.GetUVOffsetOfSkin( s );

			board.transform.FindChild("Board").gameObject.renderer.materials[1].mainTextureOffset = se;
			board.transform.FindChild("Board").gameObject.renderer.materials[0].shader = Shader.Find("Particles/Alpha Blended");
			// Material 0 gets a fully transparent tint, which hides it.
			board.transform.FindChild("Board").gameObject.renderer.materials[0].SetColor("_TintColor", new Color(0,0,0,0));

			if(!Singleton<GlobalSettings>.Instance.IsBoardUnlocked(i) )
			{
				board.transform.FindChild("Board").gameObject.renderer.materials[1].shader = Shader.Find("Particles/Alpha Blended");
				board.transform.FindChild("Board").gameObject.renderer.materials[1].mainTexture = skateboard_disabled_texture;
				board.transform.FindChild("Board").gameObject.renderer.materials[1].SetColor("_TintColor", new Color(1f,1f,1f,0.25f));

			}
		
		}
        for (int i = 0, e = transform.GetChildCount(); i < e; i++)
        {
            var t = transform.GetChild(i).gameObject;
            parts.Add(new SelectablePart(t));
        }
    }

    public void Start()
    {
        Reposition(true);
    }
}
