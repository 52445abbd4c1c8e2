/*
 * Tests the routing layer. Menu.Execute matches a path against each controller's pattern and
 * returns Found, Ok or NotFound flags, and PathRouter.match returns the captured groups. The scene
 * module loads scenes one at a time and calls back once a scene is shown. The framework self-tests
 * write through the Debug output, which Play gathers into its log.
 */
using System.Linq;
using Obdalio;
using Obdalio.Modules.Menu;
using UnityEngine;
using Xunit;
using SceneModule = Obdalio.Modules.Scene.Module;

public class RoutingTests
{
	[Fact]
	public void A_route_loads_its_scene_behind_the_loading_screen()
	{
		var play = new Play();
		ExecutionResult result = App.Instance.Menu.Execute("/garage");
		Assert.Equal(ExecutionResult.Found | ExecutionResult.Ok, result);
		// One frame after the route the Garage scene is loaded with the loading text drawn over
		// it; two more frames clear that text.
		play.Do("frames 1");
		Assert.Equal("Garage", play.Scene);
		Assert.Contains("Loading ...", play.Drawn());
		play.Do("frames 2");
		Assert.DoesNotContain("Loading ...", play.Drawn());
	}

	[Fact]
	public void Matching_drops_empty_optional_groups_and_hands_on_the_callers_arguments()
	{
		// A match lists the whole match and then each group, so "/level/survival" gives "survival"
		// twice and "/level/custom/a" gives "custom/a", "custom" and "a". The root path gives an
		// empty list, and a path that matches nothing gives null.
		Assert.Equal(new[] { "survival", "survival" }, PathRouter.match("/level/survival", new LevelSceneController().Path));
		Assert.Equal(new[] { "custom/a", "custom", "a" }, PathRouter.match("/level/custom/a", new LevelSceneController().Path));
		Assert.Empty(PathRouter.match("/", "/"));
		Assert.Null(PathRouter.match("/level/nowhere", new LevelSceneController().Path));

		var play = new Play();
		var level = new Models.Chapter.Level { path = "story/NEW_YORK/broadway" };
		// The level object passed after the path reaches the level scene, which takes its
		// level_name from the object's path within three frames.
		App.Instance.Menu.Execute("/level/story", level);
		play.Do("frames 3");
		Assert.Equal("story/NEW_YORK/broadway", LevelBehaviour.instance.level_name);
	}

	[Fact]
	public void No_match_logs_every_route_and_several_matches_all_run()
	{
		var play = new Play();
		Assert.Equal(ExecutionResult.NotFound, App.Instance.Menu.Execute("/nowhere"));
		Assert.Contains("Warning: available URIs are:", play.log);
		Assert.Contains(play.log, l => l.StartsWith("Warning: /garage"));

		var module = new Module();
		var runs = new System.Collections.Generic.List<string>();
		// Both routes match "a/7", and both run in the order they were added. Each gets the
		// captured "7" followed by the caller's "x", and the combined result is Found|Ok even
		// though the first route returned Error.
		module.Add(new Route("a/(\\d+)", runs, ExecutionResult.Error)).Add(new Route("a/(.*)", runs, ExecutionResult.Ok));
		Assert.Equal(ExecutionResult.Found | ExecutionResult.Ok, module.Execute("a/7", "x"));
		Assert.Equal(new[] { "a/(\\d+):7,x", "a/(.*):7,x" }, runs);
	}

	/// <summary>
	/// Test controller that records each call as its pattern, a colon and its arguments joined by
	/// commas, such as "a/(\d+):7,x", and then returns the result it was built with.
	/// </summary>
	class Route : AController
	{
		readonly string path;
		readonly System.Collections.Generic.List<string> runs;
		readonly ExecutionResult result;
		public Route(string path, System.Collections.Generic.List<string> runs, ExecutionResult result) { this.path = path; this.runs = runs; this.result = result; }
		public override string Path { get { return path; } }
		public override ExecutionResult Execute(params object[] args) { runs.Add(path + ":" + string.Join(",", args)); return result; }
		public override void Init() { }
	}

	[Fact]
	public void The_scene_module_refuses_a_load_while_loading_and_calls_back_at_once_for_the_current_scene()
	{
		var play = new Play();
		SceneModule scenes = App.Instance.Scene;
		int calls = 0;
		// The first load returns false and starts Garage loading. The Outro load arrives while
		// Garage is still loading, and its callback never runs, so after one frame the scene is
		// Garage and calls is 1.
		Assert.False(scenes.Load("Garage", a => ++calls > 0, new object[0]));
		Assert.False(scenes.Load("Outro", a => ++calls > 0, new object[0]));
		play.Do("frames 1");
		Assert.Equal("Garage", play.Scene);
		Assert.Equal(1, calls);
		// Asking for the scene already shown returns true at once, without waiting a frame, and
		// the scene stays Garage.
		Assert.True(scenes.Load("Garage", a => a.Length == 1, new object[] { "again" }));
		Assert.Equal("Garage", play.Scene);
	}

	[Fact]
	public void The_framework_self_tests_report_through_the_platform_log()
	{
		var play = new Play();
		play.log.Clear();
		ModuleTest.run();
		PathRouterTest.run();
		Assert.Equal(new[] { "22, view, ", "True" }, play.log.Take(2));
		Assert.Contains("True", play.log.Skip(2));
		Assert.Contains("Found in test/b: ", play.log);
		Assert.Contains("Found in test/([a-zA-Z^/])/start: c, ", play.log);
		Assert.Contains("Found in test/([a-zA-Z^/])/start/(afterLoad|beforeLoad): c, beforeLoad, ", play.log);
	}
}
