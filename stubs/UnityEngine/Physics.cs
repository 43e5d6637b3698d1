// Stand-in for Unity's physics API: bodies, colliders and queries as plain state (the fixed step lives in the engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 a = min, b = max;
			return new Vector3(Math.Clamp(point.x, a.x, b.x), Math.Clamp(point.y, a.y, b.y), Math.Clamp(point.z, a.z, b.z));
		}

		public float SqrDistance(Vector3 point) { return (ClosestPoint(point) - point).sqrMagnitude; }
	}

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		// World axis-aligned box around a local box of half size e at local point c.
		internal Bounds Box(Vector3 c, Vector3 e)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			e = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
			Vector3 r = t.right, u = t.up, f = t.forward;
			Vector3 ext = new Vector3(
				Math.Abs(r.x) * e.x + Math.Abs(u.x) * e.y + Math.Abs(f.x) * e.z,
				Math.Abs(r.y) * e.x + Math.Abs(u.y) * e.y + Math.Abs(f.y) * e.z,
				Math.Abs(r.z) * e.x + Math.Abs(u.z) * e.y + Math.Abs(f.z) * e.z);
			return new Bounds(t.TransformPoint(c), ext * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size * 0.5f); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
		/// <summary>
		/// The mesh is ignored: bounds are always a unit box scaled and rotated by the transform,
		/// whereas Unity takes them from the assigned mesh.
		/// </summary>
		internal override Bounds WorldBounds() { return Box(Vector3.zero, Vector3.one * 0.5f); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void WakeUp() { }

		/// <summary>
		/// Velocity changes at once here, whereas Unity collects the force and applies it in the
		/// next physics step. Force mode scales by fixedDeltaTime and mass, and Impulse mode by
		/// mass alone.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: force = force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: force = force / mass; break;
			}
			Vector3 v = velocity + force;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			velocity = v;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>
		/// The position is ignored, so only the linear push is applied, whereas Unity also adds the
		/// torque that comes from applying the force away from the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		// Falls linearly from the centre to zero at the radius (full force when radius is 0); the direction
		// is taken from a centre moved down by upwardsModifier.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			if (!gameObject.activeInHierarchy) return;
			Vector3 p = transform.position;
			float dist = (p - explosionPosition).magnitude;
			if (explosionRadius > 0)
			{
				if (dist > explosionRadius) return;
				explosionForce *= 1f - dist / explosionRadius;
			}
			Vector3 dir = p - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			AddForce(dir.normalized * explosionForce, mode);
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public struct ContactPoint
	{
		internal ContactPoint(Vector3 point) { this.point = point; }
		public Vector3 point { get; }
	}

	public class Collision
	{
		internal Collision(Vector3 relativeVelocity, ContactPoint[] contacts, Rigidbody rigidbody, Collider collider)
		{
			this.relativeVelocity = relativeVelocity; this.contacts = contacts; this.rigidbody = rigidbody; this.collider = collider;
		}
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
		public Rigidbody rigidbody { get; }
		public Collider collider { get; }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { Rigidbody r = rigidbody; return r != null ? r.transform : m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Vector3 point { get; set; }
	}

	public class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		/// <summary>
		/// Each enabled collider is tested by its world axis-aligned bounds, not by its real shape
		/// as in Unity, so a sphere or a rotated box is hit as the larger box around it.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction.normalized;
			float best = maxDistance;
			bool any = false;
			foreach (Collider c in Colliders(layerMask))
			{
				float t;
				if (Enter(c.bounds, o, d, out t) && t <= best)
				{
					best = t; any = true;
					hitInfo = new RaycastHit { m_Collider = c, point = o + d * t };
				}
			}
			return any;
		}

		// Slab test: distance at which the ray enters the box (a ray starting inside hits nothing).
		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (di == 0) { if (oi < l || oi > h) { t = 0; return false; } continue; }
				float t1 = (l - oi) / di, t2 = (h - oi) / di;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return tmin >= 0 && tmin <= tmax;
		}
	}
}
