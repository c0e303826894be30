// Stand-in for Unity's physics: each collider is an axis-aligned box (rotation ignored); rigidbodies
// take gravity and their velocity in fixed steps and land on solid colliders under them; overlaps
// that begin send OnTriggerEnter or OnCollisionEnter; rays hit the nearest enabled collider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		private static int count;
		internal readonly int id = ++count;
		public bool enabled = true;
		public bool isTrigger;

		static Collider() { Host.FixedStep += Physics.Step; }
		public Collider() { Physics.allColliders.Add(this); }

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalHalf { get { return Vector3.zero; } }

		/// <summary>The world box: min x, y, z then max x, y, z.</summary>
		internal float[] Box()
		{
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, LocalCenter);
			Vector3 h = Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), LocalHalf);
			return new float[] { c.x - h.x, c.y - h.y, c.z - h.z, c.x + h.x, c.y + h.y, c.z + h.z };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalf { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalf { get { return new Vector3(radius, radius, radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		/// <summary>The axis the capsule lies along: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalf
		{
			get
			{
				float l = Mathf.Max(radius, height * 0.5f);
				return new Vector3(direction == 0 ? l : radius, direction == 1 ? l : radius, direction == 2 ? l : radius);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Rigidbody() { Physics.allBodies.Add(this); }
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		// Where its bottom was at the end of the last step: a body whose shape changed (a capsule laid
		// down, then raised) stays on what it stood on.
		internal float bottom = float.MinValue;
	}

	public struct ContactPoint
	{
		public Collider thisCollider { get; set; }
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		// Touch: boxes this close are in contact. Skin: how far a body may have sunk into what it lands on
		// (ground that was away for a frame).
		private const float Gravity = -9.81f, Touch = 0.001f, Skin = 0.05f;
		private static HashSet<long> touching = new HashSet<long>();

		// Every collider and rigidbody made, those of templates and destroyed objects too.
		internal static readonly List<Collider> allColliders = new List<Collider>();
		internal static readonly List<Rigidbody> allBodies = new List<Rigidbody>();

		private static List<T> Live<T>(List<T> made) where T : Component
		{
			made.RemoveAll(c => c.destroyed);
			return made.Where(c => c.gameObject != null && c.gameObject.activeInHierarchy && Host.InScene(c.gameObject)).ToList();
		}

		private static List<Collider> Colliders() { return Live(allColliders).Where(c => c.enabled).ToList(); }

		private static Rigidbody BodyOf(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
				if (r != null) return r;
			}
			return null;
		}

		private static float[] Axes(Vector3 v) { return new float[] { v.x, v.y, v.z }; }

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			float[] o = Axes(ray.origin), d = Axes(ray.direction);
			foreach (Collider c in Colliders())
			{
				float[] box = c.Box();
				float near = 0f, far = float.MaxValue;
				bool inside = true, miss = false;
				for (int a = 0; a < 3 && !miss; a++)
				{
					inside &= o[a] > box[a] && o[a] < box[a + 3];
					if (Mathf.Abs(d[a]) < 1E-06f)
					{
						miss = o[a] < box[a] || o[a] > box[a + 3];
						continue;
					}
					float t1 = (box[a] - o[a]) / d[a], t2 = (box[a + 3] - o[a]) / d[a];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
					miss = near > far;
				}
				// A ray that starts inside a collider does not hit it, as in Unity.
				if (miss || inside || near >= best) continue;
				best = near;
				hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}

		internal static void Step()
		{
			List<Collider> all = Colliders();
			Dictionary<Collider, Rigidbody> bodyOf = all.ToDictionary(c => c, BodyOf);
			Dictionary<Collider, float[]> boxes = all.ToDictionary(c => c, c => c.Box());
			List<Rigidbody> bodies = Live(allBodies);
			List<Collider>[] own = bodies.Select(b => all.Where(c => bodyOf[c] == b).ToList()).ToArray();
			List<Collider> solids = all.Where(c => !c.isTrigger).ToList();
			for (int i = 0; i < bodies.Count; i++) if (!bodies[i].isKinematic) Move(bodies[i], own[i], solids, bodyOf, boxes);

			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < bodies.Count; i++)
			{
				foreach (Collider a in own[i])
				{
					foreach (Collider b in all)
					{
						Rigidbody other = bodyOf[b];
						if (other == bodies[i] || (other != null && bodies.IndexOf(other) < i) || !Overlap(boxes[a], boxes[b])) continue;
						long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
						now.Add(key);
						if (!touching.Contains(key)) Enter(a, bodies[i], b, other);
					}
				}
			}
			touching = now;
		}

		// Gravity and velocity for one step; a body that comes down onto the top of a solid collider
		// under it stops there.
		private static void Move(Rigidbody body, List<Collider> own, List<Collider> solids, Dictionary<Collider, Rigidbody> bodyOf, Dictionary<Collider, float[]> boxes)
		{
			if (body.useGravity) body.velocity += new Vector3(0f, Gravity * Time.fixedDeltaTime, 0f);
			Vector3 step = body.velocity * Time.fixedDeltaTime;
			float[] was = null;
			foreach (Collider c in own.Where(c => !c.isTrigger))
			{
				float[] b = boxes[c];
				if (was == null) was = (float[])b.Clone();
				else for (int a = 0; a < 3; a++) { was[a] = Mathf.Min(was[a], b[a]); was[a + 3] = Mathf.Max(was[a + 3], b[a + 3]); }
			}
			body.transform.position += step;
			if (was != null) Land(body, step, was, solids, bodyOf, boxes);
			foreach (Collider c in own) boxes[c] = c.Box();
		}

		private static void Land(Rigidbody body, Vector3 step, float[] was, List<Collider> solids, Dictionary<Collider, Rigidbody> bodyOf, Dictionary<Collider, float[]> boxes)
		{
			float bottom = was[1] + step.y, floor = float.MinValue, stood = Mathf.Max(was[1], body.bottom);
			body.bottom = bottom;
			if (step.y > 0f) return;
			foreach (Collider c in solids)
			{
				if (bodyOf[c] == body) continue;
				float[] b = boxes[c];
				bool under = b[0] < was[3] + step.x && b[3] > was[0] + step.x && b[2] < was[5] + step.z && b[5] > was[2] + step.z;
				if (under && b[4] <= stood + Skin && b[4] >= bottom - Touch) floor = Mathf.Max(floor, b[4]);
			}
			if (floor == float.MinValue) return;
			body.bottom = floor;
			body.transform.position += new Vector3(0f, floor - bottom, 0f);
			body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
		}

		// Boxes that overlap or touch.
		private static bool Overlap(float[] a, float[] b)
		{
			for (int i = 0; i < 3; i++) if (a[i] > b[i + 3] + Touch || b[i] > a[i + 3] + Touch) return false;
			return true;
		}

		private static void Enter(Collider a, Rigidbody bodyA, Collider b, Rigidbody bodyB)
		{
			if (!Touchable(a) || !Touchable(b)) return;
			Tell(a, bodyA, b);
			if (Touchable(a) && Touchable(b)) Tell(b, bodyB, a);
		}

		private static bool Touchable(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

		// The collider's object and its body's object hear of it, with the other side as argument.
		private static void Tell(Collider self, Rigidbody body, Collider other)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			object arg = other;
			if (!trigger) arg = new Collision { collider = other, contacts = new ContactPoint[] { new ContactPoint { thisCollider = self } } };
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			self.gameObject.SendMessage(message, arg);
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
		}
	}
}
