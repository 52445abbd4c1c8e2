// Stand-in for the engine (UnityEngine): the player loop, scene loading, messages, the serializer
// and Instantiate. Engine is the stand-in-only API that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's player, which runs its own loop, nothing here moves until the host calls
	/// Frame, each call one frame of dt seconds; Boot and Reset stand for the player's start, and a
	/// scene is whatever its builder action in Scenes creates rather than data loaded from a file.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> deferred;
		internal static bool making_asset;
		static string pending_scene;
		static AsyncOperation pending_operation;
		static float fixed_accumulator;

		/// <summary>The host's builders, one a scene, in build order (index 0 is the boot scene).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		/// <summary>Destroys every object and clears the loop's state, as a new start of the player.</summary>
		public static void Reset()
		{
			// What a destruction makes (a singleton found again) goes too.
			for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
				foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			exceptions.Clear();
			pending_scene = null;
			fixed_accumulator = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
		}

		internal static void Register(GameObject g)
		{
			if (making_asset) { g.is_asset = true; return; }
			objects.Add(g);
			if (deferred != null) deferred.Add(g);
		}

		public static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Hierarchy(c.gameObject)) yield return d;
		}

		internal static IEnumerable<Component> FindComponents(Type type)
		{
			return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents(type));
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed);
		}

		// ---- messages

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsAbstract && (x.GetParameters().Length == args || x.GetParameters().Length == 0));
			return methods[key] = m;
		}

		/// <summary>Stand-in only: the exceptions the game's scripts threw, which the loop logged and went on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + name + ": " + e.InnerException.Message
					+ Environment.NewLine + e.InnerException.StackTrace);
				return null;
			}
		}

		internal static bool Invoke(Component c, string name, object[] args)
		{
			if (Find(c.GetType(), name, args.Length) == null) return false;
			Call(c, name, args);
			return true;
		}

		/// <summary>Sends a message to every behaviour of the object that has the method.</summary>
		internal static void Send(GameObject g, string name, params object[] args)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Invoke(c, name, args);
		}

		// ---- life cycle

		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = g;
			g.components.Add(c);
			Serialization.Fill(c, 0);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (g.GetComponent(r.type) == null) AddComponent(g, r.type);
			if (deferred == null && !g.is_asset && g.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			if (!(b is MonoBehaviour)) return;
			Call(b, "Awake");
			if (b.enabled_ && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		static void WakeAll(GameObject root)
		{
			foreach (GameObject g in Hierarchy(root).ToArray()) WakeOne(g);
		}

		static void WakeOne(GameObject g)
		{
			if (g.activeInHierarchy && !g.destroyed)
				foreach (Component c in g.components.ToArray()) Wake(c);
		}

		internal static void ActivationChanged(GameObject g)
		{
			if (g.is_asset || deferred != null || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || !(b is MonoBehaviour) || b.destroyed) continue;
				if (g.active_self)
				{
					if (!b.awoken) Wake(b);
					else if (b.enabled_) Call(b, "OnEnable");
				}
				else if (b.awoken && b.enabled_) Call(b, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || b.owner.is_asset || !b.awoken || !b.owner.activeInHierarchy || !(b is MonoBehaviour)) return;
			Call(b, b.enabled_ ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o, bool now)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (now) DestroyNow(o);
			else if (!doomed.Contains(o)) doomed.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray()) DestroyComponent(c, active);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp != null && !(comp is Transform)) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed)
			{
				if (active && b.enabled_) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			coroutines.RemoveAll(x => x.owner == c);
		}

		// ---- Instantiate

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return Serialization.CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					Serialization.Copy(pair.Key, pair.Value, map, 0);
			if (deferred == null && copy.activeInHierarchy) WakeAll(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.layer = source.layer;
			g.tag = source.tag;
			g.active_self = source.active_self;
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) { g.transform.parent = parent; }
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = g;
				g.components.Add(n);
				if (c is Behaviour) ((Behaviour)n).enabled_ = ((Behaviour)c).enabled_;
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, g.transform, map);
			return g;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x)
				{
					exceptions.Add(x);
					Debug.LogError(x.GetType().Name + " in a coroutine of " + c.owner.GetType().Name + ": " + x.Message + Environment.NewLine + x.StackTrace);
					c.done = true;
					return;
				}
				if (!more) { c.stack.Pop(); continue; }
				object w = e.Current;
				if (w is IEnumerator) { c.stack.Push((IEnumerator)w); continue; }
				c.wait = w;
				c.resume_frame = Time.frameCount + 1;
				if (w is WaitForSeconds) c.resume_time = Time.time + ((WaitForSeconds)w).seconds;
				return;
			}
			c.done = true;
		}

		static void RunCoroutines(bool end_of_frame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				bool ready = c.wait is WaitForEndOfFrame ? end_of_frame
					: !end_of_frame && (c.wait is WaitForSeconds ? Time.time >= c.resume_time
					: c.wait is Coroutine ? ((Coroutine)c.wait).done
					: Time.frameCount >= c.resume_frame);
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- the loop

		/// <summary>Runs one frame of the player loop, dt seconds of unscaled time.</summary>
		public static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			RunStarts();
			fixed_accumulator += Time.deltaTime;
			// No cap limits the catch-up here, so a long dt runs as many fixed steps as fit in it,
			// where Unity stops adding time at Time.maximumDeltaTime; a fixedDeltaTime of zero or
			// below runs no FixedUpdate at all.
			while (fixed_accumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixed_accumulator -= Time.fixedDeltaTime;
				Time.in_fixed = true;
				Time.fixedTime += Time.fixedDeltaTime;
				CallStarted("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.in_fixed = false;
			}
			RunStarts();
			CallStarted("Update");
			Animation.Advance(Time.deltaTime);
			RunCoroutines(false);
			CallStarted("LateUpdate");
			GUI.BeginFrame();
			// Each enabled behaviour gets one OnGUI call a frame here, where Unity calls OnGUI
			// once per GUI event, at least a layout and a repaint pass, plus one for each input
			// event.
			foreach (MonoBehaviour b in Live())
				if (b.enabled_ && !b.destroyed)
				{
					if (!b.started) { b.started = true; Call(b, "Start"); }
					if (b.enabled_ && !b.destroyed) Call(b, "OnGUI");
				}
			GUI.EndFrame();
			RunCoroutines(true);
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				DestroyNow(o);
			}
			if (pending_scene != null) LoadScene();
		}

		/// <summary>Calls the method on every live, enabled behaviour that has started.</summary>
		static void CallStarted(string name)
		{
			foreach (MonoBehaviour b in Live()) if (b.enabled_ && b.started && !b.destroyed) Call(b, name);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Live())
				if (b.enabled_ && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
		}

		internal static AsyncOperation RequestScene(string name)
		{
			pending_scene = name;
			return pending_operation = new AsyncOperation();
		}

		static void LoadScene()
		{
			string name = pending_scene;
			pending_scene = null;
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep_on_load) DestroyNow(g);
			coroutines.RemoveAll(c => c.owner.destroyed);
			deferred = new List<GameObject>();
			List<GameObject> built;
			try { Scenes[index].Value(); }
			finally { built = deferred; deferred = null; }
			Application.loadedLevelName = name;
			// The load took its time: the new scene's first frame has a physics step due.
			fixed_accumulator = Time.fixedDeltaTime;
			// Sent before the new scene wakes: the routes' callbacks set what its scripts read in Awake (LevelSceneController sets LevelBehaviour.level_name, read from Player.Awake).
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) Invoke(c, "OnLevelWasLoaded", new object[] { index });
			// The new scene's Awake and OnEnable run only here, after every OnLevelWasLoaded
			// above, which is the reverse of Unity, where OnLevelWasLoaded comes after the new
			// objects' Awake and OnEnable.
			foreach (GameObject g in built) WakeOne(g);
			pending_operation.isDone = true;
		}

		/// <summary>Builds the boot scene (index 0) as the player does at its start.</summary>
		public static void Boot()
		{
			pending_scene = Scenes[0].Key;
			pending_operation = new AsyncOperation();
			LoadScene();
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}
}
