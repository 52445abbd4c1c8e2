/*
 * Counts down on screen from 9 to 1 at one-second intervals, clears both stat lines, then returns
 * to the root menu route.
 */
using System.Collections;
using UnityEngine;
public class EditorSceneContext : Obdalio.Modules.Scene.Context
{
	IEnumerator WaitAndSpawnTitle()
	{
		int secondsLeft = 10;
		while (--secondsLeft > 0)
		{
			UnityHelpers.updateStats(secondsLeft.ToString(), "Back in", "info");
			yield return new WaitForSeconds(1);
		}
		UnityHelpers.updateStats(string.Empty, "Back in", "info");
		UnityHelpers.updateStats(string.Empty, string.Empty, "info");
		Obdalio.App.Instance.Menu.Execute("/");
	}
}
