// Stand-in for the engine (UnityEngine): what the engine's serializer does to a script's fields,
// on a new component (filled) and on Instantiate (copied, references inside the copy remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		/// <summary>
		/// Nested serializable classes stop at depth 7 in this stub, while Unity's serializer goes
		/// to a depth of 10.
		/// </summary>
		const int MaxDepth = 7;

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		/// <summary>Gives every serialized field that is null its empty value, as a new component gets.</summary>
		internal static void Fill(object o, int depth)
		{
			if (depth > MaxDepth) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (t == typeof(string)) { if (v == null) f.SetValue(o, string.Empty); }
				else if (t.IsArray) { if (v == null) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0)); }
				else if (IsList(t)) { if (v == null) f.SetValue(o, Activator.CreateInstance(t)); }
				else if (IsSerializableClass(t))
				{
					if (v == null && depth < MaxDepth) f.SetValue(o, v = Activator.CreateInstance(t));
					if (v != null) Fill(v, depth + 1);
				}
			}
		}

		/// <summary>Copies the serialized fields of one object into another.</summary>
		internal static void Copy(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				if (Kept(f.FieldType)) f.SetValue(to, Value(f.GetValue(from), f.FieldType, map, depth));
		}

		static bool Kept(Type t)
		{
			if (t.IsArray) return Kept(t.GetElementType());
			if (IsList(t)) return Kept(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && (t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false))) || IsSerializableClass(t);
		}

		static object Value(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object uo = v as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (vt.IsArray)
			{
				Array a = (Array)v, r = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), vt.GetElementType(), map, depth + 1), i);
				return r;
			}
			if (IsList(vt))
			{
				IList r = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) r.Add(Value(item, vt.GetGenericArguments()[0], map, depth + 1));
				return r;
			}
			if (IsSerializableClass(vt) && depth < MaxDepth)
			{
				object r = Activator.CreateInstance(vt);
				Copy(v, r, map, depth + 1);
				return r;
			}
			return v;
		}

		internal static Object CloneAsset(Object o)
		{
			Object copy = (Object)Activator.CreateInstance(o.GetType(), true);
			Copy(o, copy, new Dictionary<Object, Object>(), 0);
			copy.name = o.name + "(Clone)";
			return copy;
		}
	}
}
