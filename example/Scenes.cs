/*
 * Register fills Engine.Scenes with one builder per scene name, and Game.Start calls it after
 * Engine.Reset and before Engine.Boot. Each builder makes named objects with Make, menus with
 * Presenter and cameras with MainCamera; Level and Editor share one builder, switched by a flag.
 * Presenter hands the shared skin to exclusive menus, sets whether the menu starts shown, and runs
 * Caption, which names uncaptioned buttons after their fields so Game.Click can find them by
 * caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The builders of the scenes, standing for the scene files: they create the objects the scripts
	/// look up and set what the scripts read, nothing more.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			// Clearing first means a later Game.Start, which calls Register again, does not add a
			// second builder for each name.
			Engine.Scenes.Clear();
			Add("Boot", Boot);
			Add("Splash", Splash);
			Add("Title", Title);
			Add("Story", Story);
			Add("Level", () => Level(false));
			Add("Editor", () => Level(true));
			Add("Garage", Garage);
			Add("Outro", Outro);
		}

		static void Add(string name, Action build) { Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>
		/// Each call makes a new object of that name holding one T and returns the component, not
		/// the object.
		/// </summary>
		static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		/// <summary>
		/// The one skin every menu of every scene draws with.
		/// </summary>
		static readonly GUISkin skin = new GUISkin { name = "GameSkin" };

		static T Presenter<T>(string name, bool enabled) where T : APresenter
		{
			T p = Make<T>(name);
			// Only exclusive menu presenters get the skin here; Border gets it separately in
			// Title.
			if (p is AExclusiveMenuPresenter) (p as AExclusiveMenuPresenter).guiSkin = skin;
			p.enabled = enabled;
			Caption(p, 0);
			return p;
		}

		/// <summary>
		/// Buttons with no caption get their field name, so that they can be clicked, and a small
		/// rect in the top left corner of their container where they have none of their own.
		/// </summary>
		static void Caption(object owner, int depth)
		{
			// The depth limit stops the walk after six nested containers, so a container that
			// reaches itself cannot recurse forever; buttons nested deeper are left as they are.
			if (owner == null || depth > 6) return;
			// The walk goes from the runtime type up through its bases, stopping before
			// MonoBehaviour or object, and DeclaredOnly lists each field only on the type that
			// declares it, so no field is visited twice.
			for (Type t = owner.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// The field's declared type decides: a view held in a field typed as something
					// other than AView or a subclass is skipped.
					if (!typeof(AView).IsAssignableFrom(f.FieldType)) continue;
					AView v = f.GetValue(owner) as AView;
					Button b = v as Button;
					// For example, a Button in a field named back with empty Text becomes
					// clickable as "back".
					if (b != null && string.IsNullOrEmpty(b.Text)) b.Text = f.Name;
					// A rect of exactly (0, 0, 1, 1) counts as unset. Many buttons may end up
					// sharing this corner, but Game.Click sets GUI.target to the control itself,
					// so overlap does not decide which one is pressed.
					if (b != null && b.dimension.Equals(new Rect(0, 0, 1, 1))) b.dimension = new Rect(0, 0, 0.1f, 0.05f);
					// The container itself becomes the owner, so its own fields are captioned one
					// level deeper.
					if (v is Container) Caption(v, depth + 1);
				}
		}

		static GameObject Animated(string name, string clips)
		{
			GameObject go = new GameObject(name);
			// The clip names are given as one comma-joined string, as in "In,Loop,Out".
			go.AddComponent<Animation>().clips = clips;
			return go;
		}

		static GameObject MainCamera()
		{
			Camera cam = Make<Camera>("Main Camera");
			// The MainCamera tag is what lets Camera.main, used by Game.ClickWorld and the editor
			// behaviours, find this camera.
			cam.tag = "MainCamera";
			// Both property names are set so scripts reading either one see an orthographic
			// camera.
			cam.orthographic = cam.isOrthoGraphic = true;
			// At z -10 the camera looks at the z = 0 plane where ClickWorld and the editor place
			// points.
			cam.transform.position = new Vector3(0, 0, -10);
			return cam.gameObject;
		}

		static void Boot()
		{
			ProductionContext context = Make<ProductionContext>("ProductionContext");
			context.guiSkin = skin;
		}

		static void Splash()
		{
			Make<SplashSceneContext>("SplashSceneContext");
			GameObject splash = Animated("Splash", "Intro");
			// ClampForever holds the Intro clip on its last frame once it ends instead of stopping
			// or looping.
			splash.animation["Intro"].wrapMode = WrapMode.ClampForever;
			splash.AddComponent<SplashAnimationBehaviour>();
		}

		static void Title()
		{
			Make<TitleSceneContext>("TitleSceneContext");
			GameObject cam = MainCamera();
			cam.AddComponent<BoxedCam>();
			cam.AddComponent<CameraBehaviour>();
			// Of the title menus only the main menu and Border start enabled; the rest are made
			// disabled.
			Presenter<TitleMenuMain>("TitleMenuMain", true).connectedGO = Animated("TitleMenuAnimation", "In,Loop,Out");
			TitleMenuOptions options = Presenter<TitleMenuOptions>("TitleMenuOptions", false);
			// Labels given text here are listed by Game.Screen_, which skips controls with empty
			// text.
			options.menu.soundLabel.Text = "Sound";
			options.menu.musicLabel.Text = "Music";
			Presenter<TitleMenuLevel>("TitleMenuLevel", false);
			Presenter<NewLevelMenu>("NewLevelMenu", false).menu.NewLevelName.val = "My Level";
			LoadLevelMenu load = Presenter<LoadLevelMenu>("LoadLevelMenu", false);
			// Each level button made from the prototype spans the full width and a tenth of the
			// height of its container.
			load.levelButtonPrototype.dimension = new Rect(0, 0, 1, 0.1f);
			Presenter<CreditsMenu>("CreditsMenu", false);
			Presenter<HelpMenu>("HelpMenu", false);
			Presenter<Border>("Border", true).skin = skin;
		}

		static void Story()
		{
			Make<StorySceneContext>("StorySceneContext");
			MainCamera();
			Presenter<WorldMap>("WorldMap", false);
			LevelSelection selection = Presenter<LevelSelection>("LevelSelection", false);
			// The entry prototype is captioned on its own, and its three columns split a row 60,
			// 20 and 20 percent of its width.
			Caption(selection.entryPrototype, 0);
			selection.entryPrototype.title.dimension = new Rect(0, 0, 0.6f, 1);
			selection.entryPrototype.bestTime.dimension = new Rect(0.6f, 0, 0.2f, 1);
			selection.entryPrototype.bestScore.dimension = new Rect(0.8f, 0, 0.2f, 1);
			Presenter<PostcardScreen>("PostcardScreen", false);
			SurvivalScores scores = Presenter<SurvivalScores>("SurvivalScores", false);
			// The highscore table is given 10 rows.
			scores.menu.highscore.rows = 10;
			Presenter<LevelSelect>("LevelSelect", false);
		}

		static AnimationClip Clip(string name) { return new AnimationClip { name = name }; }

		/// <summary>
		/// The skater: Player before RigidSkater on one object, its wheels, model, moves and the five
		/// looks, whose model carries the lean clips.
		/// </summary>
		static GameObject Skater(bool editor)
		{
			GameObject model = Animated("SkaterModelTemplate", "lean_forward,lean_back");
			// The model template sits at y -1000, below the view, and all five looks use it as
			// their mesh.
			model.transform.position = new Vector3(0, -1000, 0);

			GameObject go = new GameObject("Player");
			go.transform.position = new Vector3(0, 2, -0.5f);
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
			Player player = go.AddComponent<Player>();
			RigidSkater skater = go.AddComponent<RigidSkater>();
			go.AddComponent<RigidSkaterCamTarget>();
			go.AddComponent<ScoreBehaviour>();
			go.AddComponent<SkaterSoundBehaviour>();
			Caption(go.AddComponent<PlayerInputButtons>(), 0);
			// In the editor the Player component starts disabled, so Game.Screen_ prints no player
			// line there.
			player.enabled = !editor;

			// The wheels sit 0.4 ahead of and behind the body's centre, 0.3 below it, each
			// RigidSkaterWheel linked to its own WheelCollider.
			skater.frontWheels = Wheel(go, "FrontWheels", 0.4f);
			skater.backWheels = Wheel(go, "BackWheels", -0.4f);
			skater.skaterModel = new GameObject("SkaterModel");
			skater.skaterModel.transform.parent = go.transform;

			SkaterFSM m = skater.Moves;
			m.idleMoves.list.Add(new IdleMove());
			m.rollingMoves.list.Add(new RollingMove());
			m.accelerationMoves.list.Add(new AccelerationMove());
			// Three jump moves, named "Jump 1" to "Jump 3", go into their list; every other move
			// list gets one move.
			for (int i = 0; i < 3; i++) m.jumpMoves.list.Add(new JumpMove { name = "Jump " + (i + 1) });
			m.grindMoves.list.Add(new GrindMove());
			m.airMoves.list.Add(new AirMove());
			m.landMoves.list.Add(new LandMove());
			m.specialMoves.list.Add(new SpecialMove());
			m.crashMoves.list.Add(new CrashMove());
			m.fallMoves.list.Add(new FallMove());
			m.winMoves.list.Add(new WinMove());

			// Each look gets its own texture named after it and its own new clip objects, all
			// sharing the one model.
			foreach (string look in new[] { "Emily", "Miles", "Neechee", "Sabbath", "Mystery" })
				player.playerConfigs.Add(new PlayerConfig {
					name = look, mesh = model, texture = new Texture2D { name = look },
					airpose_loop = Clip("airpose_loop"), fail = Clip("fail"), grind = Clip("grind"), grind1 = Clip("grind1"),
					grind2 = Clip("grind2"), idle = Clip("idle"), jump1 = Clip("jump1"), jump2 = Clip("jump2"), jump3 = Clip("jump3"),
					land = Clip("land"), lean_back = Clip("lean_back"), lean_forward = Clip("lean_forward"), roll = Clip("roll"),
					stand = Clip("stand"), start = Clip("start"), win = Clip("win") });
			return go;
		}

		static GameObject Wheel(GameObject player, string name, float x)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = player.transform;
			go.transform.localPosition = new Vector3(x, -0.3f, 0);
			go.AddComponent<RigidSkaterWheel>().wheelCollider = go.AddComponent<WheelCollider>();
			return go;
		}

		static void Level(bool editor)
		{
			if (editor) Make<EditorSceneContext>("EditorSceneContext");
			else Make<LevelSceneContext>("LevelSceneContext");
			Make<ItemBehaviourCollector>("ItemBehaviourCollector");
			Make<ScoreCounter>("ScoreCounter");
			Make<TimerBehaviour>("TimerBehaviour");
			// BG-Camera has no MainCamera tag, so Camera.main still returns the camera made next.
			new GameObject("BG-Camera").AddComponent<Camera>();
			GameObject cam = MainCamera();
			cam.AddComponent<Animation>().clips = "FlipCamera_Rotation,FlipCamera_RotationBack";
			FollowerCam follower = cam.AddComponent<FollowerCam>();
			// The editor camera follows more stiffly and at half the ortho distance scale: 20 and
			// 1.4 against 2 and 2.8 in play.
			follower.stiffness = editor ? 20 : 2;
			follower.orthoDistanceScale = editor ? 1.4f : 2.8f;
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			Make<WeatherEffectInstancer>("WeatherEffectInstancer");
			Presenter<Dialog>("Dialog", false).connectedGO = Animated("DialogAnimation", "In,Loop,Out");
			Presenter<IngameHUD>("IngameHUD", true);
			Presenter<LevelIntro>("LevelIntro", true);
			LevelResultMenu result = Presenter<LevelResultMenu>("LevelResultMenu", false);
			result.menu.pointHead.Text = "Points";
			result.menu.comboHead.Text = "Best combo";
			result.menu.BonusHead.Text = "Time bonus";
			result.menu.HighScoreHead.Text = "Highscore";
			result.menu.LevelTimeHead.Text = "Time";
			result.menu.PerfectLabel.Text = "Perfect!";
			result.menu.NewHighscoreLabel.Text = "New highscore!";
			result.newBoardContainer.newBoard.Text = "New board!";
			GameObject player = Skater(editor);
			// In the editor, LevelEditor.Start later points the camera at its own target instead
			// of the skater.
			follower.target = player.GetComponent<CamTarget>();
			Make<LevelBehaviour>("Level");
			// An ordinary level needs nothing more; the rest builds the editor's objects.
			if (!editor) return;

			GameObject editorObject = new GameObject("LevelEditor");
			LevelEditor levelEditor = editorObject.AddComponent<LevelEditor>();
			// LevelEditor.Update moves this target along the level, and the camera follows it.
			levelEditor.camera_target = new GameObject("EditorCameraTarget");
			levelEditor.camera_target.AddComponent<CamTarget>();
			EditorMenu menu = editorObject.AddComponent<EditorMenu>();
			Caption(menu, 0);
			menu.menu_bg = new GameObject("EditorMenuBackground");
			Caption(editorObject.AddComponent<EditorStopMenu>(), 0);
			// The stop menu starts disabled, while the editor menu on the same object stays
			// enabled.
			editorObject.GetComponent<EditorStopMenu>().enabled = false;
		}

		static void Garage()
		{
			Make<GarageSceneContext>("GarageSceneContext");
			MainCamera();
			GameObject selector = new GameObject("BoardSelector");
			selector.AddComponent<BoardSelectorBehaviour>().skateboard_disabled_texture = new Texture2D { name = "BoardLocked" };
			Caption(selector.AddComponent<BoardSelectorGUI>(), 0);
			// The garage menu starts shown, with its heading text set.
			Presenter<GarageMenu>("GarageMenu", true).menu.chooseBoard.Text = "Choose your board";
		}

		static void Outro()
		{
			Make<OutroSceneContext>("OutroSceneContext");
			MainCamera();
			Presenter<OutroMenu>("OutroMenu", true).menu.message.Text = "You have skated every city!";
		}
	}
}
