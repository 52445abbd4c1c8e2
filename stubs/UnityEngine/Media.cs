// Stand-in for the engine (UnityEngine): animation, sound, cameras, rendering and art. Nothing is
// drawn or heard; art is a blank placeholder that carries its name and what the game reads of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AudioClip : Object { public float length = 60; public bool isReadyToPlay = true; }
	public static class AudioListener { public static bool pause; }
	public class Font : Object { }
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public string text = string.Empty;
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material m) { name = m.name; shader = m.shader; mainTexture = m.mainTexture; color = m.color; }
		public void SetColor(string property, Color c) { colors[property] = c; }
	}

	/// <summary>A blank mesh is a unit square in the xy plane around its origin.</summary>
	public class Mesh : Object
	{
		public Vector3[] vertices = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		public int[] triangles = { 0, 1, 2, 0, 2, 3 };
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh = new Mesh();
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		Material[] instances;
		/// <summary>The renderer's own copies of its materials, made on first use.</summary>
		public Material[] materials
		{
			get { return instances ?? (instances = sharedMaterials.Select(m => new Material(m)).ToArray()); }
			set { sharedMaterials = value; instances = value; }
		}
		public Material material { get { return materials[0]; } set { materials = new[] { value }; } }
		public Bounds bounds { get { return Physics.WorldBounds(transform, new Bounds(Vector3.zero, Vector3.one)); } }
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public Font font;
		public float characterSize = 1;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
	}

	[Serializable]
	public class AnimationState
	{
		internal bool queued;
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight, length;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		/// <summary>Stand-in only: blank clips by name, as a prefab or scene lists them ("In,Loop,Out").</summary>
		public string clips
		{
			set { foreach (string n in value.Split(',')) if (n.Trim().Length > 0) AddClip(new AnimationClip { name = n.Trim() }, n.Trim()); }
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public void AddClip(AnimationClip c, string name)
		{
			if (c == null) c = new AnimationClip { name = name };
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { name = name, clip = c, length = c.length, wrapMode = c.wrapMode, weight = 1 });
			if (clip == null) clip = c;
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			return clip != null && Play(states.Where(s => s.clip == clip).Select(s => s.name).FirstOrDefault() ?? clip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states.Where(o => o.layer == s.layer && o != s)) { o.enabled = false; o.queued = false; }
			s.enabled = true;
			s.queued = false;
			s.time = 0;
			return true;
		}

		public void CrossFade(string name) { Play(name); }

		public AnimationState CrossFadeQueued(string name)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (!isPlaying) Play(name);
			else s.queued = true;
			return s;
		}

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.queued = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		/// <summary>Moves every playing state on by dt times its speed.</summary>
		internal static void Advance(float dt)
		{
			foreach (Animation a in Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animation>()))
			{
				foreach (AnimationState s in a.states.Where(s => s.enabled).ToList())
				{
					s.time += dt * s.speed;
					WrapMode mode = s.wrapMode == WrapMode.Default ? a.wrapMode : s.wrapMode;
					if (s.time >= s.length && (mode == WrapMode.Default || mode == WrapMode.Once))
					{
						s.time = s.length;
						s.enabled = false;
						AnimationState next = a.states.FirstOrDefault(q => q.queued);
						if (next != null) a.Play(next.name);
					}
				}
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		/// <summary>Nothing is heard; the last shot is kept for those who look.</summary>
		public void PlayOneShot(AudioClip c, float volume) { lastOneShot = c; lastOneShotVolume = volume; }
		public AudioClip lastOneShot;
		public float lastOneShotVolume;
	}

	public class Camera : Behaviour
	{
		public bool orthographic, isOrthoGraphic;
		public float orthographicSize = 5, depth;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				var cams = Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled);
				return cams.FirstOrDefault(c => c.tag == "MainCamera" || c.name == "Main Camera");
			}
		}

		float half_height { get { return orthographicSize; } }
		float half_width { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>Screen pixels (origin bottom left) to the world, as an orthographic camera sees it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (p.x / Screen.width * 2 - 1) * half_width, y = (p.y / Screen.height * 2 - 1) * half_height;
			return transform.position + transform.rotation * new Vector3(x, y, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / half_width + 1) / 2 * Screen.width, (l.y / half_height + 1) / 2 * Screen.height, l.z);
		}
	}
}
