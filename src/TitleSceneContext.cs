/*
 * Switches the music player to song 0 when the title scene starts.
 */
using UnityEngine;

public class TitleSceneContext : Obdalio.Modules.Scene.Context
{
	public void Start()
	{
		MusicPlayerBehaviour.instance.CurrentSong = 0;
	}
}
