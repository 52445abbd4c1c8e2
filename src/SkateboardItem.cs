/*
 * Derives its skin from the number in the parent's name, counted from 1: "Board_3" gives enum
 * value 2.
 */
using UnityEngine;

public class SkateboardItem : ItemTrigger
{
	public SkateboardTextureHelper.SkateboardSkins skateboard_skin;
	
	public override void SetupPrefab()
	{
		int id = int.Parse(transform.parent.gameObject.name.Split('_')[1]);
		id--;
		skateboard_skin = (SkateboardTextureHelper.SkateboardSkins)id;

		base.SetupPrefab();
	}
}
