/*
 * Menu controller that loads its Scene through the scene module and calls OnSceneLoaded with the
 * route arguments once the scene is loaded; Execute returns Ok whatever Load returns.
 */
namespace Obdalio.Modules.Scene
{
	using Obdalio;
	
	using Menu;
	
	[System.Serializable]
	public abstract class MenuController : AController
	{
		public abstract override string Path {get;}
		
		public abstract string Scene {get;}
		
		public override ExecutionResult Execute(params object[] args)
		{
			App.Instance.Scene.Load(Scene, (object[] a) =>
			{
				return OnSceneLoaded(a);
			}, args);
	
			return ExecutionResult.Ok;
		}
		
		public abstract bool OnSceneLoaded(object[] args);
	}
}
