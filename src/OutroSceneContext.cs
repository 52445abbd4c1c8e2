/*
 * Switches the music player to song 0 when the outro starts.
 */
using UnityEngine;

public class OutroSceneContext : Obdalio.Modules.Scene.Context
{

	public void Start()
	{
		MusicPlayerBehaviour.instance.CurrentSong = 0;
	}


}
