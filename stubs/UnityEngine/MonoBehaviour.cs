// Engine stand-in (UnityEngine.MonoBehaviour): Unity's messages (Awake, OnEnable, Start, Update...) found and called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type t, string method)
		{
			string key = t.FullName + ":" + method;
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			for (Type s = t; s != null && s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
				m = s.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			cache[key] = m;
			return m;
		}

		internal object Message(string method)
		{
			MethodInfo m = Find(GetType(), method);
			if (m == null) return null;
			try { return m.Invoke(this, null); }
			catch (TargetInvocationException e) { Host.Report(e.InnerException); return null; }
		}
	}
}
