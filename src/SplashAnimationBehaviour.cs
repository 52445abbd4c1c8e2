/*
 * Plays the Intro animation, waits each frame until it passes its end, then opens the root route.
 */
using UnityEngine;
using System.Collections;

public class SplashAnimationBehaviour : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine (Main_());
	}
	
	IEnumerator Main_ ()
	{
		animation.Play ("Intro");
		while (animation["Intro"].normalizedTime <= 1)
			yield return new WaitForEndOfFrame ();
		Obdalio.App.Instance.Menu.Execute("/");
	}
}
