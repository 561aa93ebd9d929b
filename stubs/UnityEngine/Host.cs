// Engine stand-in: the host's side of Unity. Not a Unity type: the start (or a test) registers scene builders, prefabs
// and resources, loads scenes, feeds input and drives the deterministic frame loop (fixed frame step, simulated time,
// no wall clock).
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
		internal static bool inFrame;
		internal static int prefabDepth;
		static int loading;

		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<PendingLoad> loads = new List<PendingLoad>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		class PendingLoad
		{
			public string name;
			public AsyncOperation op;
			public int frame;
		}

		/// <summary>What the game asked for: Application.OpenURL, Quit.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static int QuitRequests;

		/// <summary>What the host does with an exception thrown by a script: logs it and goes on, as Unity does.</summary>
		internal static void Report(Exception e) { Console.Error.WriteLine(e); }

		/// <summary>True while a level load is pending or under way (Application.LoadLevel/LoadLevelAsync).</summary>
		public static bool Loading { get { return loads.Count > 0 || loading > 0; } }

		/// <summary>Every live GameObject of the scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

		/// <summary>Registers the builder of a scene; Application.loadedLevel is the index in registration order.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		/// <summary>Makes what Resources.Load(path) returns (a prefab from Host.Prefab, a TextAsset, a Material...).</summary>
		public static void RegisterResource(string path, Object obj) { resources[path] = obj; }

		/// <summary>Builds a prefab: the GameObjects made inside are assets, outside the scene (no messages, not found,
		/// kept across loads) until Instantiate copies them into the scene.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); }
			finally { prefabDepth--; }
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
			if (mb.gameObject.asset) return;
			if (pendingAwake != null) pendingAwake.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			mb.Message("Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Message("OnEnable");
		}

		internal static void ActivityChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (active && !mb.awoken) Created(mb);
				else if (mb.awoken && mb.enabled) mb.Message(active ? "OnEnable" : "OnDisable");
				if (!active) Scheduler.StopAll(mb);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActivityChanged(t.gameObject, active);
		}

		/// <summary>Calls the message on every MonoBehaviour of the object, disabled ones too (Unity delivers physics
		/// messages and SendMessage to disabled scripts), passing arg when the method takes one parameter.</summary>
		internal static void Send(GameObject go, string message, object arg) { Send(go, message, arg, true); }

		internal static void Send(GameObject go, string message, object arg, bool hasArg)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !mb.awoken) continue;
				if (hasArg) mb.Message(message, arg);
				else mb.Message(message);
			}
		}

		/// <summary>Object.Destroy: at the end of the frame (after LateUpdate).</summary>
		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			foreach (Object d in toDestroy)
				if (ReferenceEquals(d, obj)) return;
			toDestroy.Add(obj);
		}

		/// <summary>List.Remove by reference: Object's == (and Equals) make two destroyed objects equal, as in Unity.</summary>
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				if (!ReferenceEquals(go.transform.parent, null)) RemoveRef(go.transform.parent.children, go.transform);
				RemoveRef(objects, go);
				return;
			}
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Message("OnDisable");
				mb.Message("OnDestroy");
			}
			c.destroyed = true;
			if (mb != null) Scheduler.StopAll(mb);
			if (!(c is Transform)) RemoveRef(c.gameObject.components, c);
		}

		/// <summary>The scene goes as a whole: each of its scripts hears OnDisable and OnDestroy while the others still stand.</summary>
		static void Unload(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !mb.awoken) continue;
				if (mb.enabled && go.activeInHierarchy) mb.Message("OnDisable");
				mb.Message("OnDestroy");
				mb.awoken = false;
			}
			foreach (Transform t in go.transform.children.ToArray()) Unload(t.gameObject);
		}

		/// <summary>Application.LoadLevel(Async): at once when the host calls it between frames, else at the end of the
		/// current frame (a load asked while a scene is being built or loaded: at the end of the next one); an async load
		/// completes at the end of the next frame.</summary>
		internal static void RequestLoad(string name, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				if (op != null) { op._isDone = true; op._progress = 1f; }
				return;
			}
			bool busy = pendingAwake != null || loading > 0;
			if (op == null && !inFrame && !busy) { LoadNow(name); return; }
			int frame = op == null && inFrame && !busy ? Time.frameCount : Time.frameCount + 1;
			loads.Add(new PendingLoad { name = name, op = op, frame = frame });
		}

		static void ProcessLoads()
		{
			foreach (PendingLoad l in loads.ToArray())
			{
				if (l.frame > Time.frameCount) { if (l.op != null) l.op._progress = 0.9f; continue; }
				loads.Remove(l);
				LoadNow(l.name);
				if (l.op != null) { l.op._isDone = true; l.op._progress = 1f; }
			}
		}

		/// <summary>Destroys every object whose root is not marked DontDestroyOnLoad, then builds the scene (Host.Build).</summary>
		static void LoadNow(string name)
		{
			loading++;
			try
			{
				GameObject[] gone = objects.Where(go => !go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad).ToArray();
				foreach (GameObject go in gone) Unload(go);
				foreach (GameObject go in gone) DestroyNow(go);
				Application.loadedLevelName = name;
				Application.loadedLevel = sceneNames.IndexOf(name);
				Build(scenes[name]);
			}
			finally { loading--; }
		}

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

		/// <summary>Runs one frame: Start, fixed steps (FixedUpdate, then physics), Update, Invoke calls and coroutines,
		/// LateUpdate, pending destroys, WaitForEndOfFrame coroutines, then level loads.</summary>
		public static void Step()
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.deltaTime = frameStep * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.realtimeSinceStartup += frameStep;
				Input.BeginFrame();

				foreach (MonoBehaviour mb in ActiveBehaviours())
					if (!mb.started && !mb.destroyed && mb.enabled) { mb.started = true; mb.Message("Start"); }

				float frameDelta = Time.deltaTime;
				fixedAccumulator += frameDelta;
				while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Broadcast("FixedUpdate");
					Physics.Simulate(Time.fixedDeltaTime);
				}
				if (fixedAccumulator < 0f) fixedAccumulator = 0f;
				Time.deltaTime = frameDelta;

				Broadcast("Update");
				Scheduler.UpdatePass();
				Broadcast("LateUpdate");
				while (toDestroy.Count > 0) { Object o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
				Scheduler.EndOfFramePass();
				ProcessLoads();
			}
			finally { inFrame = false; }
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) mb.Message(message);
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

		/// <summary>Delivers an input event (a click, a tap) as Unity does, during a frame: a scene load its handler
		/// asks for comes at the end of the frame, after the handler has finished with the scene it was in.</summary>
		public static void Deliver(Action deliver)
		{
			bool was = inFrame;
			inFrame = true;
			try { deliver(); }
			finally { inFrame = was; }
		}

		/// <summary>For tests: destroys everything and clears time, PlayerPrefs cache (unsaved values are dropped),
		/// scenes, resources, input and the recorded requests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			loads.Clear();
			pendingAwake = null;
			prefabDepth = loading = 0;
			inFrame = false;
			fixedAccumulator = 0f;
			frameStep = 0.02f;
			Scheduler.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
			scenes.Clear();
			sceneNames.Clear();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			resources.Clear();
			Resources.placeholders.Clear();
			Input.Reset();
			EngineStatics.Reset();
			OpenedURLs.Clear();
			QuitRequests = 0;
		}
	}
}
