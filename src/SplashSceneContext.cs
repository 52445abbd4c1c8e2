/*
 * Scene context for the splash scene; it has no members of its own.
 */
using UnityEngine;

public class SplashSceneContext : Obdalio.Modules.Scene.Context
{
}
