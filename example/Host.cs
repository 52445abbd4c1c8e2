using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Obdalio;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Plays the engine's part: sets the stand-in's settings, starts the player with the boot scene
	/// and turns typed commands into frames of input.
	/// </summary>
	public static class Game
	{
		public const float Step = 1 / 60f;

		/// <summary>
		/// Starts the game as a new run of the player would, with its data in dataDir.
		/// </summary>
		public static void Start(string dataDir, RuntimePlatform platform = RuntimePlatform.LinuxPlayer,
			bool isEditor = false, SystemLanguage language = SystemLanguage.English)
		{
			Engine.Reset();
			ForgetStatics();
			Application.persistentDataPath = dataDir;
			Application.platform = platform;
			Application.isEditor = isEditor;
			Application.systemLanguage = language;
			Screen.SetResolution(1024, 768, false);
			UnityEngine.Random.seed = 0;
			Engine.Reset();
			Scenes.Register();
			Engine.Boot();
			Seconds(1);
		}

		/// <summary>
		/// A new run of the player starts with the program's statics as they were first made: the
		/// lazily made singletons are made again.
		/// </summary>
		static void ForgetStatics()
		{
			Assembly game = typeof(ProductionContext).Assembly;
			foreach (Type t in game.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
				&& t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
				t.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(App).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(Models.Story).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Engine.Frame(Step);
		}

		public static void Seconds(float s) { Frames((int)Math.Ceiling(s / Step)); }

		/// <summary>
		/// The control with that caption; "CAPTION N" names the N-th of several with one caption.
		/// </summary>
		static GUI.Drawn Control(string caption)
		{
			GUI.Drawn found = GUI.drawn.FirstOrDefault(d => d.text == caption && (d.kind == "Button" || d.kind == "Toggle"))
				?? GUI.drawn.FirstOrDefault(d => d.text == caption);
			int cut = caption.LastIndexOf(' '), n;
			if (found != null || cut < 0 || !int.TryParse(caption.Substring(cut + 1), out n)) return found;
			return GUI.drawn.Where(d => d.text == caption.Substring(0, cut) && d.kind == "Button").Skip(n - 1).FirstOrDefault();
		}

		static void PointAt(GUI.Drawn d)
		{
			Input.mousePosition = new Vector3(d.rect.center.x, Screen.height - d.rect.center.y, 0);
			GUI.target = d;
		}

		/// <summary>
		/// Holds the mouse on the control with that caption for the given frames, then lets go.
		/// </summary>
		public static bool Click(string caption, int frames = 1)
		{
			GUI.Drawn d = Control(caption);
			if (d == null) return false;
			PointAt(d);
			Input.SetMouseButton(0, true);
			Frames(frames);
			Input.SetMouseButton(0, false);
			Frames(1);
			GUI.target = null;
			Frames(2);
			return true;
		}

		public static void Hold(string name, float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / Step));
			if (Click(name, frames)) return;
			Input.SetButton(name, true);
			Frames(frames);
			Input.SetButton(name, false);
			Frames(1);
		}

		/// <summary>
		/// Clicks at a point of the world, as the main camera shows it, with no GUI control taking it.
		/// </summary>
		public static void ClickWorld(float x, float y, bool right)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
			Input.mousePosition = new Vector3(p.x, p.y, 0);
			GUI.target = new GUI.Drawn { kind = "none" };
			int button = right ? 1 : 0;
			Input.SetMouseButton(button, true);
			Frames(1);
			Input.SetMouseButton(button, false);
			Frames(1);
			GUI.target = null;
			Frames(1);
		}

		public static void Swipe(float dx)
		{
			Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0), position = new Vector2(Screen.width / 2, Screen.height / 2) } };
			Frames(1);
			Input.touches = new Touch[0];
			Frames(1);
		}

		public static GameObject Named(string prefix)
		{
			return Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith(prefix, StringComparison.Ordinal)
				&& g.GetComponentInChildren<Collider>() != null && g.GetComponent<Player>() == null);
		}

		static Collider PlayerCollider()
		{
			Player p = Player.instance;
			return p == null ? null : p.GetComponent<Collider>();
		}

		static Collider ColliderOf(string prefix, bool trigger)
		{
			GameObject g = Named(prefix);
			if (g == null) return null;
			return g.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.isTrigger == trigger) ?? g.GetComponentInChildren<Collider>();
		}

		/// <summary>
		/// The player touches (or leaves) the first active object whose name starts with prefix.
		/// </summary>
		public static bool Contact(string prefix, bool touching)
		{
			Collider other = ColliderOf(prefix, false), self = PlayerCollider();
			if (other == null || self == null) return false;
			Physics.Contact(self, other, touching);
			Frames(1);
			return true;
		}

		/// <summary>
		/// The player enters (or leaves) the trigger of the first active object whose name starts
		/// with prefix.
		/// </summary>
		public static bool Trigger(string prefix, bool inside)
		{
			Collider other = ColliderOf(prefix, true), self = PlayerCollider();
			if (other == null || self == null) return false;
			Physics.Trigger(self, other, inside);
			Frames(1);
			return true;
		}

		public static void Route(string path)
		{
			App.Instance.Menu.Execute(path);
			Frames(3);
		}

		public static string Screen_()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("== screen: " + Application.loadedLevelName);
			foreach (GUI.Drawn d in GUI.drawn)
				if (d.text.Length > 0) s.AppendLine("  " + d);
			LevelBehaviour level = LevelBehaviour.instance;
			if (level != null && level.slices.Count > 0)
			{
				Func<Component, string> kind = c => c == null ? "?" : c.GetComponent<ResourcePathHolder>() == null ? c.name : c.GetComponent<ResourcePathHolder>().resource_path.Split('/').Last();
				s.AppendLine("  (level '" + level.level_name + "': slices " + Runs(level.slices.Select(x => kind(x) + (x.obstacle != null ? "+" + kind(x.obstacle) : "")))
					+ "; items " + string.Join(", ", level.items.Where(i => i != null && i.gameObject.activeSelf).Select(i => kind(i)))
					+ "; decorations " + level.decorations.Count + ")");
			}
			ASkater skater = ASkater.instance;
			if (skater != null && Player.instance != null && Player.instance.enabled && skater.Moves.Current != null)
				s.AppendLine(string.Format("  (player at ({0:0.0}, {1:0.0}), move {2}, speed {3:0.0}, {4})", skater.transform.position.x, skater.transform.position.y,
					(skater.Moves.Current as AMove).StateID, skater.Velocity.magnitude, skater.controllable ? "in control" : "not in control"));
			MusicPlayerBehaviour music = UnityEngine.Object.FindObjectOfType(typeof(MusicPlayerBehaviour)) as MusicPlayerBehaviour;
			if (music != null)
			{
				AudioSource effects = music.AudioSourceBlueprint.audio;
				s.AppendLine(string.Format("  (sound: {0}{1})", music.audio.isPlaying ? string.Format("song '{0}' at {1:0.00}", music.audio.clip.name, music.audio.volume) : "no song",
					effects.lastOneShot == null ? "" : string.Format(", last effect '{0}' at {1:0.00}", effects.lastOneShot.name, effects.lastOneShotVolume)));
			}
			return s.ToString();
		}

		/// <summary>
		/// The names in order, a run of one name as "name xN".
		/// </summary>
		static string Runs(IEnumerable<string> names)
		{
			List<string> result = new List<string>();
			string last = null;
			int n = 0;
			foreach (string name in names.Concat(new string[] { null }))
			{
				if (name == last) { n++; continue; }
				if (last != null) result.Add(n > 1 ? last + " x" + n : last);
				last = name;
				n = 1;
			}
			return string.Join(", ", result);
		}

		/// <summary>
		/// Runs one command line; what it prints is returned.
		/// </summary>
		public static string Command(string line)
		{
			string text = line.Trim();
			if (text.Length == 0 || text.StartsWith("#")) return string.Empty;
			string[] parts = text.Split(new[] { ' ' }, 2);
			string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			bool ok = true;
			switch (verb)
			{
			case "frames": Frames(int.Parse(rest)); break;
			case "seconds": Seconds(F(rest)); break;
			case "click": ok = Click(rest); break;
			case "type": GUI.typed = rest; Frames(2); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Frames(2); break;
			case "hold":
				{
					int cut = rest.LastIndexOf(' ');
					Hold(rest.Substring(0, cut), F(rest.Substring(cut + 1)));
					break;
				}
			case "press": Hold(rest, Step); break;
			case "swipe": Swipe(F(rest)); break;
			case "clickworld": ClickWorld(F(args[0]), F(args[1]), args.Length > 2 && args[2] == "right"); break;
			case "contact": ok = Contact(rest, true); break;
			case "uncontact": ok = Contact(rest, false); break;
			case "enter": ok = Trigger(rest, true); break;
			case "exit": ok = Trigger(rest, false); break;
			case "route": Route(rest); break;
			case "screen": return Screen_();
			default: return "unknown command: " + text + Environment.NewLine;
			}
			return ok ? string.Empty : "nothing named '" + rest + "' to " + verb + Environment.NewLine;
		}

		static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
	}
}
