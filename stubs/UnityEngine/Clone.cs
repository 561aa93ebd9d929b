// Engine stand-in: the deep copy behind Object.Instantiate (not a Unity type). Copies a GameObject hierarchy with its
// components; every instance field is copied by reflection: references to Objects inside the copied hierarchy point
// to the copies, arrays and Lists are new (their elements copied the same way), [Serializable] plain class instances
// are copied, other plain objects are shared; delegates (event subscriptions), [NonSerialized] fields and System
// containers such as Dictionary are runtime state and keep the new instance's own value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (Component[] p in pairs)
			{
				CopyFields(p[0], p[1], map);
				if (p[0] is Behaviour) ((Behaviour)p[1])._enabled = ((Behaviour)p[0])._enabled;
			}
			Transform rt = root.transform;
			rt.localPosition = placed ? position : source.transform.position;
			rt.localRotation = placed ? rotation : source.transform.rotation;
			foreach (Component[] p in pairs)
				if (p[1] is MonoBehaviour) Host.Created((MonoBehaviour)p[1]);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.hideFlags = src.hideFlags;
			go._activeSelf = src._activeSelf;
			map[src] = go;
			Transform s = src.transform, t = go.transform;
			map[s] = t;
			t.SetParentOnly(parent);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in s.children) CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (v != null && IsRuntimeState(v.GetType())) continue;
				f.SetValue(dst, Copy(v, map));
			}
		}

		static bool IsRuntimeState(Type t)
		{
			if (t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
			return typeof(Delegate).IsAssignableFrom(t) || (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList b = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) b.Add(Copy(item, map));
				return b;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !IsRuntimeState(t))
			{
				object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				CopyFields(v, c, map);
				return c;
			}
			// In this stub a field holding an instance of a class not marked [Serializable] goes
			// on sharing the original's object; Unity does not serialize such a field, so its
			// clone gets its own initial value.
			return v;
		}
	}
}
