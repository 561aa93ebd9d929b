// Engine stand-in (UnityEngine.Physics, Rigidbody, Collider, BoxCollider, Collision, ContactPoint, RaycastHit, ForceMode):
// plain physics. Rigidbodies integrate forces, gravity and angular drag; colliders are their world axis-aligned boxes;
// each fixed step overlaps give Unity's trigger/collision messages and solid bodies are pushed apart; queries test the same shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		Vector3 _velocity, _angularVelocity, _centerOfMass;
		bool _centerOfMassSet;
		[NonSerialized] internal Vector3 pendingVelocity, pendingAngular;
		[NonSerialized] internal bool sleeping;

		/// <summary>Unity's default; no caller sets drag, angular drag, useGravity (on) or isKinematic (off).</summary>
		internal const float AngularDrag = 0.05f;

		public float mass = 1f;
		/// <summary>Radians per second.</summary>
		public float maxAngularVelocity = 7f;

		public Vector3 velocity { get { return _velocity; } set { _velocity = value; sleeping = false; } }
		/// <summary>Radians per second about each world axis.</summary>
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; sleeping = false; } }

		/// <summary>Local; by default the centre of the body's colliders.</summary>
		public Vector3 centerOfMass
		{
			get
			{
				if (_centerOfMassSet) return _centerOfMass;
				Bounds b;
				return Physics.BodyBounds(this, out b) ? transform.InverseTransformPoint(b.center) : Vector3.zero;
			}
			set { _centerOfMass = value; _centerOfMassSet = true; }
		}

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void Sleep() { sleeping = true; _velocity = _angularVelocity = pendingVelocity = pendingAngular = Vector3.zero; }
		public void WakeUp() { sleeping = false; }

		/// <summary>Forces take effect at the next fixed step, as in Unity; a plain force acts over one fixed step.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			pendingVelocity += Change(force, mode, mass);
			sleeping = false;
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>The force, and the torque it makes about the centre of mass (over one fixed step, by the body's inertia).</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force, ForceMode.Force);
			Vector3 c = Change(Vector3.Cross(position - worldCenterOfMass, force), ForceMode.Force, 1f), i = Inertia();
			pendingAngular += new Vector3(c.x / i.x, c.y / i.y, c.z / i.z);
		}

		/// <summary>Pushes away from position, falling off linearly to nothing at radius (radius 0: no fall-off).</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			Vector3 com = worldCenterOfMass, d = com - (position - Vector3.up * upwardsModifier);
			float dist = (com - position).magnitude;
			if (radius > 0f && dist > radius) return;
			float k = radius > 0f ? 1f - dist / radius : 1f;
			AddForce(d.normalized * (force * k), mode);
		}

		/// <summary>Moves the body's solid colliders (as one box) along direction and reports the first solid collider met.</summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo)
		{
			return Physics.Sweep(this, direction, Mathf.Infinity, out hitInfo);
		}

		static Vector3 Change(Vector3 f, ForceMode mode, float m)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: return f * (dt / m);
				case ForceMode.Acceleration: return f * dt;
				case ForceMode.Impulse: return f / m;
				default: return f;
			}
		}

		/// <summary>Diagonal inertia about world axes, from the box around the body's colliders (a 1 m ball without any).</summary>
		internal Vector3 Inertia()
		{
			Bounds b;
			Vector3 s = Physics.BodyBounds(this, out b) ? b.size : Vector3.zero;
			Vector3 i = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
			float min = 0.1f * mass;
			return new Vector3(Mathf.Max(i.x, min), Mathf.Max(i.y, min), Mathf.Max(i.z, min));
		}
	}

	public class Collider : Component
	{
		static int counter;
		[NonSerialized] internal int id = ++counter;
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest one above it.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>The world axis-aligned box around the collider.</summary>
		public Bounds bounds { get { return Shape(); } }

		/// <summary>World box (a point at the object for a plain Collider).</summary>
		internal virtual Bounds Shape() { return new Bounds(transform.position, Vector3.zero); }

		internal bool Live { get { return !destroyed && enabled && gameObject != null && !gameObject.destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds Shape()
		{
			Transform t = transform;
			Quaternion q = t.rotation;
			Vector3 h = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Vector3 ax = q * Vector3.right * h.x, ay = q * Vector3.up * h.y, az = q * Vector3.forward * h.z;
			Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}
	}

	public struct ContactPoint
	{
		internal Vector3 _point;

		public Vector3 point { get { return _point; } }
	}

	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider, its body, and the contact.</summary>
	public class Collision
	{
		internal Collider _collider;
		internal Rigidbody _rigidbody;
		internal Vector3 _relativeVelocity;
		internal ContactPoint[] _contacts;

		/// <summary>The other body's velocity minus this one's.</summary>
		public Vector3 relativeVelocity { get { return _relativeVelocity; } }
		public ContactPoint[] contacts { get { return _contacts; } }
		public Transform transform { get { return _rigidbody != null ? _rigidbody.transform : _collider.transform; } }
		public GameObject gameObject { get { return _rigidbody != null ? _rigidbody.gameObject : _collider.gameObject; } }
	}

	public struct RaycastHit
	{
		internal Vector3 _point, _normal;
		internal float _distance;
		internal Collider _collider;

		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }
		public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
		/// <summary>The hit body's transform, or the collider's when it has none (as Unity).</summary>
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : (_collider != null ? _collider.transform : null);
			}
		}
	}

	public static class Physics
	{
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly int[] ignored = new int[32];
		static Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();

		class Shape
		{
			public Collider c;
			public Rigidbody rb;
			public Bounds b;
			public bool trigger;
			public int layer;
		}

		class Pair
		{
			public Collider a, b;
			public bool trigger;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
			else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
		}

		/// <summary>Forgets contacts and layer ignores (for a fresh host).</summary>
		internal static void Reset()
		{
			Array.Clear(ignored, 0, ignored.Length);
			contacts = new Dictionary<long, Pair>();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		/// <summary>The live colliders on the layers of the mask, measured now.</summary>
		static List<Shape> Shapes(int layerMask)
		{
			List<Shape> list = new List<Shape>();
			List<GameObject> all = Host.objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if ((layerMask & (1 << go.layer)) == 0 || go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component comp in go.components)
				{
					Collider c = comp as Collider;
					if (c == null || !c.Live) continue;
					list.Add(new Shape { c = c, rb = c.attachedRigidbody, b = c.Shape(), trigger = c.isTrigger, layer = go.layer });
				}
			}
			return list;
		}

		internal static bool BodyBounds(Rigidbody rb, out Bounds b)
		{
			b = new Bounds();
			bool any = false;
			foreach (Collider c in rb.gameObject.GetComponentsInChildren<Collider>())
			{
				if (!c.Live || c.isTrigger || c.attachedRigidbody != rb) continue;
				if (any) b.Encapsulate(c.bounds);
				else { b = c.bounds; any = true; }
			}
			return any;
		}

		// ---- the fixed step ----

		/// <summary>Called by the host once per fixed step after FixedUpdate: moves the bodies, then finds contacts,
		/// pushes solid bodies apart and sends OnTrigger*/OnCollision* to both sides (and to the bodies' objects).</summary>
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Rigidbody && !c.destroyed) bodies.Add((Rigidbody)c);
			foreach (Rigidbody rb in bodies) Integrate(rb, dt);

			List<Shape> shapes = Shapes(AllLayers);
			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<KeyValuePair<string, Pair>> events = new List<KeyValuePair<string, Pair>>();
			Dictionary<long, Vector3> hits = new Dictionary<long, Vector3>();
			Dictionary<long, Vector3[]> velocities = new Dictionary<long, Vector3[]>();

			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (a.rb == null && b.rb == null) continue;
					if (a.rb != null && a.rb == b.rb) continue;
					if ((ignored[a.layer] & (1 << b.layer)) != 0) continue;
					bool trigger = a.trigger || b.trigger;
					Vector3 normal, point;
					float depth;
					if (!Overlap(a, b, out normal, out depth, out point)) continue;
					long key = Key(a.c, b.c);
					Pair p = new Pair { a = a.c, b = b.c, trigger = trigger };
					now[key] = p;
					if (!trigger)
					{
						Vector3 va = a.rb != null ? a.rb.velocity : Vector3.zero, vb = b.rb != null ? b.rb.velocity : Vector3.zero;
						hits[key] = point;
						velocities[key] = new Vector3[] { va, vb };
						Separate(a, b, normal, depth, shapes);
					}
				}

			foreach (KeyValuePair<long, Pair> old in contacts)
				if (!now.ContainsKey(old.Key) && old.Value.a.Live && old.Value.b.Live)
					events.Add(new KeyValuePair<string, Pair>("Exit", old.Value));
			foreach (KeyValuePair<long, Pair> cur in now)
				if (!contacts.ContainsKey(cur.Key)) events.Add(new KeyValuePair<string, Pair>("Enter", cur.Value));
			foreach (KeyValuePair<long, Pair> cur in now)
				if (contacts.ContainsKey(cur.Key)) events.Add(new KeyValuePair<string, Pair>("Stay", cur.Value));
			contacts = now;

			foreach (KeyValuePair<string, Pair> e in events)
			{
				Pair p = e.Value;
				if (p.trigger)
				{
					Deliver(p.a, "OnTrigger" + e.Key, p.b);
					Deliver(p.b, "OnTrigger" + e.Key, p.a);
					continue;
				}
				long key = Key(p.a, p.b);
				Vector3 point;
				Vector3[] vel;
				bool touching = hits.TryGetValue(key, out point);
				if (!velocities.TryGetValue(key, out vel))
					vel = new Vector3[] { Velocity(p.a), Velocity(p.b) };
				Deliver(p.a, "OnCollision" + e.Key, MakeCollision(p.b, vel[1] - vel[0], touching, point));
				Deliver(p.b, "OnCollision" + e.Key, MakeCollision(p.a, vel[0] - vel[1], touching, point));
			}
		}

		static long Key(Collider a, Collider b)
		{
			int lo = Math.Min(a.id, b.id), hi = Math.Max(a.id, b.id);
			return ((long)lo << 32) | (uint)hi;
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null ? rb.velocity : Vector3.zero;
		}

		/// <summary>One contact at point while touching (none on Exit).</summary>
		static Collision MakeCollision(Collider other, Vector3 relative, bool touching, Vector3 point)
		{
			ContactPoint[] cps = touching ? new ContactPoint[] { new ContactPoint { _point = point } } : new ContactPoint[0];
			return new Collision { _collider = other, _rigidbody = other.attachedRigidbody, _relativeVelocity = relative, _contacts = cps };
		}

		/// <summary>To the collider's object and, when the collider belongs to a body on another object, to that object too.</summary>
		static void Deliver(Collider self, string message, object arg)
		{
			if (self.destroyed || self.gameObject == null) return;
			GameObject go = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			Host.Send(go, message, arg);
			if (rb != null && rb.gameObject != go) Host.Send(rb.gameObject, message, arg);
		}

		static void Integrate(Rigidbody rb, float dt)
		{
			if (rb.sleeping) return;
			Vector3 v = rb.velocity + rb.pendingVelocity, w = rb.angularVelocity + rb.pendingAngular;
			rb.pendingVelocity = rb.pendingAngular = Vector3.zero;
			v += gravity * dt;
			w *= Mathf.Clamp01(1f - Rigidbody.AngularDrag * dt);
			if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
			rb.velocity = v;
			rb.angularVelocity = w;
			Transform t = rb.transform;
			if (w.sqrMagnitude > 0f)
			{
				Vector3 com = rb.worldCenterOfMass;
				Quaternion q = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w);
				t.position = com + q * (t.position - com);
				t.rotation = q * t.rotation;
			}
			t.position = t.position + v * dt;
		}

		/// <summary>normal points from b towards a; depth is how far they overlap along it; point is the contact.</summary>
		static bool Overlap(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			normal = Vector3.up; depth = 0f; point = Vector3.zero;
			if (!a.b.Intersects(b.b)) return false;
			BoxAxis(a.b, b.b, out normal, out depth);
			Vector3 lo = Vector3.Max(a.b.min, b.b.min), hi = Vector3.Min(a.b.max, b.b.max);
			point = (lo + hi) * 0.5f;
			return true;
		}

		/// <summary>The axis of least overlap between two boxes, pointing from b towards a.</summary>
		static void BoxAxis(Bounds a, Bounds b, out Vector3 normal, out float depth)
		{
			Vector3 d = a.center - b.center, o = a.extents + b.extents - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
			if (o.y <= o.x && o.y <= o.z) { normal = new Vector3(0, d.y >= 0f ? 1 : -1, 0); depth = o.y; }
			else if (o.x <= o.z) { normal = new Vector3(d.x >= 0f ? 1 : -1, 0, 0); depth = o.x; }
			else { normal = new Vector3(0, 0, d.z >= 0f ? 1 : -1); depth = o.z; }
		}

		/// <summary>Moves awake (or woken) dynamic bodies out along the normal, shared by inverse mass, and stops their
		/// approach along it (a shared speed when both move, as a plain inelastic contact).</summary>
		static void Separate(Shape a, Shape b, Vector3 normal, float depth, List<Shape> shapes)
		{
			Rigidbody ra = a.rb, rb = b.rb;
			if (ra != null && rb != null)
			{
				if (ra.sleeping && !rb.sleeping) ra.WakeUp();
				if (rb.sleeping && !ra.sleeping) rb.WakeUp();
			}
			if (ra != null && ra.sleeping) ra = null;
			if (rb != null && rb.sleeping) rb = null;
			if (ra == null && rb == null) return;
			float ia = ra != null ? 1f / Mathf.Max(ra.mass, 1e-6f) : 0f, ib = rb != null ? 1f / Mathf.Max(rb.mass, 1e-6f) : 0f;
			float sa = ia / (ia + ib), sb = ib / (ia + ib);
			if (ra != null) Shift(ra, normal * (depth * sa), shapes);
			if (rb != null) Shift(rb, -normal * (depth * sb), shapes);
			Vector3 va = ra != null ? ra.velocity : (a.rb != null ? a.rb.velocity : Vector3.zero);
			Vector3 vb = rb != null ? rb.velocity : (b.rb != null ? b.rb.velocity : Vector3.zero);
			float na = Vector3.Dot(va, normal), nb = Vector3.Dot(vb, normal);
			if (na - nb >= 0f) return;
			float common = ra != null && rb != null ? (na * ra.mass + nb * rb.mass) / (ra.mass + rb.mass) : (ra != null ? nb : na);
			if (ra != null) ra.velocity = va + normal * (common - na);
			if (rb != null) rb.velocity = vb + normal * (common - nb);
		}

		static void Shift(Rigidbody body, Vector3 offset, List<Shape> shapes)
		{
			body.transform.position = body.transform.position + offset;
			foreach (Shape s in shapes)
				if (s.rb == body) s.b.center += offset;
		}

		// ---- queries ----

		static bool RayShape(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0f; n = Vector3.zero;
			if (b.Contains(o)) return false;
			if (!b.IntersectRay(new Ray(o, d), out t)) return false;
			Vector3 p = o + d * t, lo = b.min, hi = b.max;
			float[] dist = { Mathf.Abs(p.x - lo.x), Mathf.Abs(p.x - hi.x), Mathf.Abs(p.y - lo.y), Mathf.Abs(p.y - hi.y), Mathf.Abs(p.z - lo.z), Mathf.Abs(p.z - hi.z) };
			int k = 0;
			for (int i = 1; i < 6; i++) if (dist[i] < dist[k]) k = i;
			Vector3[] normals = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, Vector3.back, Vector3.forward };
			n = normals[k];
			return true;
		}

		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Shape s in Shapes(layerMask))
			{
				float t; Vector3 n;
				if (!RayShape(s.b, origin, d, out t, out n) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { _point = origin + d * t, _normal = n, _distance = t, _collider = s.c };
			}
			return found;
		}

		/// <summary>Nearest collider (triggers too, as in Unity 4) in the mask along the ray; colliders the ray starts
		/// inside are not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask, out hitInfo);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo); }

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, out hitInfo);
		}

		/// <summary>Whether any collider in the mask touches the sphere.</summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Shape s in Shapes(layerMask))
				if (s.b.SqrDistance(position) <= radius * radius) return true;
			return false;
		}

		/// <summary>Sweeps the box around the body's solid colliders: a ray from its centre against the other solid boxes
		/// grown by its half size. Colliders it already overlaps and layers set to ignore each other are skipped.</summary>
		internal static bool Sweep(Rigidbody body, Vector3 direction, float distance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Bounds mine;
			Vector3 d = direction.normalized;
			if (!BodyBounds(body, out mine) || d == Vector3.zero) return false;
			int layer = body.gameObject.layer;
			float best = distance;
			bool found = false;
			foreach (Shape s in Shapes(AllLayers))
			{
				if (s.trigger || (s.rb != null && s.rb == body) || (ignored[layer] & (1 << s.layer)) != 0) continue;
				Bounds grown = new Bounds(s.b.center, s.b.size + mine.size);
				float t; Vector3 n;
				if (!RayShape(grown, mine.center, d, out t, out n) || t > best) continue;
				best = t;
				found = true;
				Vector3 c = mine.center + d * t;
				hitInfo = new RaycastHit { _point = c - Vector3.Scale(n, mine.extents), _normal = n, _distance = t, _collider = s.c };
			}
			return found;
		}
	}
}
