// Stand-in for the engine (UnityEngine): plain physics. Bodies move by their velocity, fall while
// they touch nothing, and stop falling on a contact; ray casts test collider boxes. Contacts and
// triggers are not detected: the host reports them and they are delivered as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool useGravity = true, isKinematic;
		public float mass = 1, drag;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.rotation * f, mode); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds { get { return Physics.WorldBounds(transform, LocalBounds); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class MeshCollider : Collider
	{
	}

	public class WheelCollider : Collider
	{
		public float brakeTorque;
		/// <summary>Grounded while its body has a reported contact.</summary>
		public bool isGrounded { get { Rigidbody r = attachedRigidbody; return r != null && Physics.Touching(r); } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision : IEnumerable
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly List<KeyValuePair<Collider, Collider>> contacts = new List<KeyValuePair<Collider, Collider>>();
		static readonly List<KeyValuePair<Collider, Collider>> triggers = new List<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { contacts.Clear(); triggers.Clear(); }

		static bool Alive(Collider c) { return c != null && c.gameObject.activeInHierarchy; }
		static GameObject Receiver(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null ? r.gameObject : c.gameObject; }

		internal static bool Touching(Rigidbody r)
		{
			contacts.RemoveAll(p => !Alive(p.Key) || !Alive(p.Value));
			return contacts.Any(p => p.Key.attachedRigidbody == r || p.Value.attachedRigidbody == r);
		}

		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Matrix4x4 m = t.localToWorldMatrix;
			Vector3 c = m.MultiplyPoint(local.center);
			Bounds b = new Bounds(c, Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint(local.center + Vector3.Scale(local.extents,
					new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}

		static Collision Make(Collider self, Collider other)
		{
			Vector3 p = other.bounds.center;
			return new Collision {
				collider = other,
				contacts = new[] { new ContactPoint { point = p, normal = Vector3.up, thisCollider = self, otherCollider = other } } };
		}

		/// <summary>Adds or removes the pair; false when it already was so.</summary>
		static bool Change(List<KeyValuePair<Collider, Collider>> pairs, Collider a, Collider b, bool present)
		{
			var pair = new KeyValuePair<Collider, Collider>(a, b);
			if (present == pairs.Contains(pair)) return false;
			if (present) pairs.Add(pair); else pairs.Remove(pair);
			return true;
		}

		/// <summary>Stand-in only: the host reports that two colliders touch or part.</summary>
		public static void Contact(Collider a, Collider b, bool touching)
		{
			if (!Change(contacts, a, b, touching)) return;
			string message = touching ? "OnCollisionEnter" : "OnCollisionExit";
			Engine.Send(Receiver(a), message, Make(a, b));
			Engine.Send(Receiver(b), message, Make(b, a));
		}

		/// <summary>Stand-in only: the host reports that a collider enters or leaves a trigger.</summary>
		public static void Trigger(Collider a, Collider b, bool inside)
		{
			if (!Change(triggers, a, b, inside)) return;
			string message = inside ? "OnTriggerEnter" : "OnTriggerExit";
			Engine.Send(Receiver(a), message, b);
			Engine.Send(Receiver(b), message, a);
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
			{
				if (r.isKinematic) continue;
				bool touching = Touching(r);
				if (r.useGravity && !touching) r.velocity += gravity * dt;
				if (touching && r.velocity.y < 0) r.velocity = new Vector3(r.velocity.x, 0, r.velocity.z);
				r.position += r.velocity * dt;
			}
			triggers.RemoveAll(p => !Alive(p.Key) || !Alive(p.Value));
			foreach (var p in triggers.ToArray())
			{
				Engine.Send(Receiver(p.Key), "OnTriggerStay", p.Value);
				Engine.Send(Receiver(p.Value), "OnTriggerStay", p.Key);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }

		/// <summary>The nearest box of an enabled collider that the ray enters (not one it starts in).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Engine.Objects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()))
			{
				if (!c.enabled || c is WheelCollider) continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
				}
				if (miss || near > far || near <= 0 || near > best) continue;
				best = near;
				Vector3 n = Vector3.zero;
				n[axis] = ray.direction[axis] > 0 ? -1 : 1;
				hit = new RaycastHit { point = ray.GetPoint(near), normal = n, distance = near, collider = c };
			}
			return hit.collider != null;
		}
	}
}
