// Engine stand-in (UnityEngine.MonoBehaviour): Unity's messages (Awake, OnEnable, Start, Update...) found and called by
// reflection, coroutines and Invoke (run by the Scheduler in Coroutines.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>The method of that name on the script's type or its bases (private too): [0] without parameters, [1] with one.</summary>
		internal static MethodInfo[] Lookup(Type t, string method)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(t, out byName)) cache[t] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] m;
			if (byName.TryGetValue(method, out m)) return m;
			m = new MethodInfo[2];
			for (Type s = t; s != null && s != typeof(MonoBehaviour); s = s.BaseType)
				foreach (MethodInfo mi in s.GetMethods(Flags))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name == method && n < 2 && m[n] == null && !mi.IsGenericMethodDefinition) m[n] = mi;
				}
			byName[method] = m;
			return m;
		}

		internal object Message(string method)
		{
			MethodInfo m = Lookup(GetType(), method)[0];
			return m == null ? null : Call(m, null);
		}

		/// <summary>Calls the message with the argument when the method takes one, without when it takes none.</summary>
		internal object Message(string method, object arg)
		{
			MethodInfo[] m = Lookup(GetType(), method);
			if (m[1] != null && (arg == null ? !m[1].GetParameters()[0].ParameterType.IsValueType : m[1].GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				return Call(m[1], new object[] { arg });
			return m[0] == null ? null : Call(m[0], null);
		}

		object Call(MethodInfo m, object[] args)
		{
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { Host.Report(e.InnerException); return null; }
		}

		/// <summary>Runs the routine up to its first yield now, then once per frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }

		/// <summary>Starts the IEnumerator method of that name; only these can be stopped by name, as in Unity.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator e = Message(methodName) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Scheduler.Start(this, e, methodName);
		}

		/// <summary>Starts the IEnumerator method of that name with its one argument; stoppable by name too.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Message(methodName, value) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Scheduler.Start(this, e, methodName);
		}

		public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName); }
		public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, routine); }

		/// <summary>Calls the method of that name after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
	}
}
