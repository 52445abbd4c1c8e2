// Stand-in for the engine (UnityEngine): time, screen, application, input, debug output, player
// preferences, layers, attributes and enums. The host and the tests set the settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, PS3 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		internal static bool in_fixed;
		static float delta;
		public static float time, fixedTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount, renderedFrameCount;
		public static float deltaTime { get { return in_fixed ? fixedDeltaTime : delta; } }
		internal static void Advance(float dt)
		{
			delta = dt * timeScale;
			time += delta;
			realtimeSinceStartup += dt;
			frameCount++;
			renderedFrameCount++;
		}
		internal static void Reset()
		{
			time = fixedTime = realtimeSinceStartup = delta = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			frameCount = renderedFrameCount = 0;
		}
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// This stub lists only the current screen size, while Unity lists every full-screen
		/// resolution the display supports.
		/// </summary>
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height } }; } }
		/// <summary>
		/// The full-screen flag is ignored in this stub; Unity also switches full-screen mode with
		/// it.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static int targetFrameRate = -1;
		public static string loadedLevelName = string.Empty;
		/// <summary>Stand-in only: what Quit and OpenURL were asked for, in order.</summary>
		public static readonly List<string> requests = new List<string>();
		/// <summary>
		/// Always true in this stub, while in the Unity editor it is false outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
		/// <summary>
		/// This stub only records and prints the request, while a Unity player closes on it.
		/// </summary>
		public static void Quit() { requests.Add("Quit"); Console.WriteLine("[Application.Quit]"); }
		/// <summary>
		/// This stub only records and prints the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { requests.Add("OpenURL " + url); Console.WriteLine("[Application.OpenURL] " + url); }
		internal static void Reset() { loadedLevelName = string.Empty; requests.Clear(); }
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttons_before = new HashSet<string>(), buttons_now = new HashSet<string>();
		static readonly bool[] mouse = new bool[3], mouse_before = new bool[3], mouse_now = new bool[3];
		static readonly List<KeyCode> keys_next = new List<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		/// <summary>Stand-in only: holds or releases a mouse button from the next frame on.</summary>
		public static void SetMouseButton(int button, bool held) { mouse[button] = held; }
		/// <summary>Stand-in only: holds or releases a virtual button ("Accelerate", "Jump").</summary>
		public static void SetButton(string name, bool held) { if (held) buttons.Add(name); else buttons.Remove(name); }
		/// <summary>Stand-in only: the key goes down in the next frame.</summary>
		public static void PressKey(KeyCode key) { keys_next.Add(key); }

		internal static void BeginFrame()
		{
			Array.Copy(mouse_now, mouse_before, 3);
			Array.Copy(mouse, mouse_now, 3);
			buttons_before.Clear(); buttons_before.UnionWith(buttons_now);
			buttons_now.Clear(); buttons_now.UnionWith(buttons);
			keys_down.Clear(); keys_down.UnionWith(keys_next);
			keys_next.Clear();
		}
		internal static void Reset()
		{
			keys_down.Clear(); keys_next.Clear(); buttons.Clear(); buttons_before.Clear(); buttons_now.Clear();
			Array.Clear(mouse, 0, 3); Array.Clear(mouse_before, 0, 3); Array.Clear(mouse_now, 0, 3);
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return keys_down.Contains(key); }
		public static bool GetMouseButton(int b) { return mouse_now[b]; }
		public static bool GetMouseButtonDown(int b) { return mouse_now[b] && !mouse_before[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouse_now[b] && mouse_before[b]; }
		public static bool GetButton(string name) { return buttons_now.Contains(name); }
		public static bool GetButtonDown(string name) { return buttons_now.Contains(name) && !buttons_before.Contains(name); }
		public static bool GetButtonUp(string name) { return !buttons_now.Contains(name) && buttons_before.Contains(name); }
	}

	public static class Debug
	{
		/// <summary>Stand-in only: where log lines go (the console by default).</summary>
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { output("Warning: " + message); }
		public static void LogError(object message) { output("Error: " + message); }
		/// <summary>
		/// These draw nothing in this stub, while Unity draws the lines in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	/// <summary>Kept in one file under persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		internal static void Reload()
		{
			values = System.IO.File.Exists(File)
				? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, string>();
		}

		/// <summary>
		/// Every set rewrites the whole file in this stub, while Unity writes PlayerPrefs to disk
		/// only on PlayerPrefs.Save or on quit.
		/// </summary>
		static void Set(string key, string value)
		{
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(values));
		}

		static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }
		public static void SetInt(string key, int v) { Set(key, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float v) { Set(key, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, v); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { int r; return int.TryParse(Get(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d) { float r; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string d) { return Get(key) ?? d; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "world" };
		public int value;
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			// An unknown name is appended and gets a new index in this stub, while Unity returns
			// -1 for a layer that is not defined.
			if (i < 0) { names.Add(name); i = names.Count - 1; }
			return i;
		}
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }
}
