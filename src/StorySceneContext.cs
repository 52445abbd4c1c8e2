/*
 * On start, resets the music to song 0 and shows the world map.
 */
using UnityEngine;
public class StorySceneContext : Obdalio.Modules.Scene.Context
{
	public void Start ()
	{
		MusicPlayerBehaviour.instance.CurrentSong = 0;
		WorldMap map = (WorldMap)UnityEngine.Object.FindObjectOfType (typeof(WorldMap));
		map.Show ();
	}
}
