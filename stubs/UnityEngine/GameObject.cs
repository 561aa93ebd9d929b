// Engine stand-in (UnityEngine.GameObject): components, activity, tag/layer, Find and SendMessage over the scene's object list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, asset;
		internal bool _activeSelf = true;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when an object is given
		/// a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted as a layer in this stub; Unity accepts only 0 to 31 and reports an
		/// error otherwise.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t._gameObject = this;
			components.Add(t);
			if (Host.prefabDepth > 0) asset = true;
			else Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !asset && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Adds the component, after those its [RequireComponent] attributes ask for; a MonoBehaviour wakes now
		/// (or when Host.Build returns, or when the object becomes active).</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Host.Created(mb);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return c as T;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add(c as T);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		/// <summary>First match on this object or its descendants (depth first), active objects only.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : class
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) list.Add(c as T);
			foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, includeInactive, list);
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Host.ActivityChanged(this, !was);
		}

		/// <summary>Calls the method on every MonoBehaviour of this (active) object, disabled ones too, as Unity does.</summary>
		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true); }

		/// <summary>An active object by name; a name with '/' is a path of names up the hierarchy ("/A/B" from a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = parts[0] == "";
			int first = fromRoot ? 1 : 0;
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= first && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < first && (!fromRoot || t == null)) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}
	}
}
