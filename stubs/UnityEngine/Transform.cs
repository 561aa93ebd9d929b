// Engine stand-in (UnityEngine.Transform): parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps localPosition, localRotation and localScale as public fields, where Unity has
	/// properties, and recomputes world values from the parent chain on every read. lossyScale and
	/// TransformPoint multiply scales per axis and ignore the parent's rotation, so under rotated,
	/// non-uniformly scaled parents they differ from Unity's matrix-based results.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position, rotation and scale (Unity 4's parent setter).</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (ReferenceEquals(value, _parent)) return;
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentOnly(value);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (was != gameObject.activeInHierarchy) Host.ActivityChanged(gameObject, !was);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void SetParentOnly(Transform value)
		{
			if (!ReferenceEquals(_parent, null)) Host.RemoveRef(_parent.children, this);
			_parent = value;
			if (!ReferenceEquals(value, null)) value.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (!ReferenceEquals(t._parent, null)) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>A descendant by name or by a path of names ("A/B"), inactive ones too.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return ReferenceEquals(_parent, null) ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(_parent, null) ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = ReferenceEquals(_parent, null) ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 lossyScale { get { return ReferenceEquals(_parent, null) ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		/// <summary>Moves along the object's own axes (Space.Self).</summary>
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

		/// <summary>Rotates about the object's own axes (Space.Self).</summary>
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
