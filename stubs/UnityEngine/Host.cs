// Engine stand-in: the host's side of Unity. Not a Unity type: the start (or a test) registers scene builders,
// loads scenes and drives the deterministic frame loop (fixed frame step, simulated time, no wall clock).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Simulated seconds per frame.</summary>
		public static float frameStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static List<MonoBehaviour> pendingAwake;
		static float fixedAccumulator;

		/// <summary>Every live GameObject, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		/// <summary>Behaviours of active objects, in creation order.</summary>
		internal static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.destroyed && mb.enabled && mb.awoken) list.Add(mb);
					}
			return list;
		}

		/// <summary>Runs build with Awake/OnEnable held back until it returns, as Unity wakes a loaded scene
		/// after its objects and inspector values are in place.</summary>
		public static void Build(Action build)
		{
			List<MonoBehaviour> outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				List<MonoBehaviour> list = pendingAwake;
				pendingAwake = outer;
				foreach (MonoBehaviour mb in list) Wake(mb);
			}
		}

		internal static void Created(MonoBehaviour mb)
		{
			if (pendingAwake != null) pendingAwake.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			mb.Message("Awake");
			if (mb.enabled && !mb.destroyed) mb.Message("OnEnable");
		}

		internal static void ActivityChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (active && !mb.awoken) Created(mb);
				else if (mb.awoken && mb.enabled) mb.Message(active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActivityChanged(t.gameObject, active);
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			MonoBehaviour mb = obj as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Message("OnDisable");
				mb.Message("OnDestroy");
			}
			obj.destroyed = true;
			Component comp = obj as Component;
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
		}

		/// <summary>Runs one frame: fixed steps, Start, Update, LateUpdate, then pending destroys.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameStep;

			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (!mb.started && !mb.destroyed) { mb.started = true; mb.Message("Start"); }

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (mb.started && !mb.destroyed && mb.enabled) mb.Message(message);
		}

		/// <summary>Runs the frame loop for the given simulated (unscaled) seconds.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / frameStep);
			for (int i = 0; i < n; i++) Step();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		/// <summary>What the host does with an exception thrown by a script: logs it and goes on, as Unity does.</summary>
		public static Action<Exception> Report = e => Console.Error.WriteLine(e);
	}
}
