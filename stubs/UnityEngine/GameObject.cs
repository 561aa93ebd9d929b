// Engine stand-in (UnityEngine.GameObject): components, activity and the scene's object list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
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

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Host.ActivityChanged(this, !was);
		}
	}
}
