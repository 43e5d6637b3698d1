// Stand-in for Unity's physics engine, plain (no solver): each fixed step moves the bodies by velocity, gravity,
// ConstantForce and the push of a kinematic body moved into them, stops them against colliders without a moving body,
// and sends OnCollisionEnter / OnTriggerEnter the first step two colliders touch (two moving bodies then share their
// speed along the line between them).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Simulation
	{
		const float Skin = 0.001f;
		static readonly Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<Collider, (Vector3, float)> held = new Dictionary<Collider, (Vector3, float)>();

		static bool Moves(Rigidbody r) { return r != null && !r.isKinematic; }

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			Component[] found = Object.FindObjectsOfType<Component>();
			Collider[] all = found.OfType<Collider>().Where(c => c.enabled).ToArray();
			Rigidbody[] body = all.Select(c => c.attachedRigidbody).ToArray();
			int[] solid = Enumerable.Range(0, all.Length).Where(i => !all[i].isTrigger).ToArray();
			Bounds[] wb = solid.Where(i => !Moves(body[i])).Select(i => all[i].bounds).ToArray();
			var owned = solid.Where(i => Moves(body[i])).ToLookup(i => body[i], i => all[i]);
			Carry(all, body);
			var before = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody rb in found.OfType<Rigidbody>().Where(Moves))
			{
				Vector3 v = rb.velocity;
				if (rb.useGravity) v += Physics.gravity * dt;
				ConstantForce cf = rb.GetComponent<ConstantForce>();
				if (cf != null && cf.enabled) v += cf.force / rb.mass * dt;
				RigidbodyConstraints k = rb.constraints;
				v *= Mathf.Clamp01(1f - rb.drag * dt);
				v = new Vector3((k & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x, (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : v.y, (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
				before[rb] = v;
				foreach (Vector3 e in axes)
				{
					float d = Vector3.Dot(v, e) * dt, move = d;
					if (d == 0) continue;
					foreach (Collider c in owned[rb])
					{
						Bounds a = c.bounds;
						for (int i = 0; i < wb.Length; i++)
						{
							if (!Across(a, wb[i], e)) continue;
							float gap = d > 0 ? Vector3.Dot(wb[i].min - a.max, e) : Vector3.Dot(wb[i].max - a.min, e);
							if (d > 0 ? gap > -Skin && gap < move : gap < Skin && gap > move) move = d > 0 ? Mathf.Max(gap, 0) : Mathf.Min(gap, 0);
						}
					}
					rb.transform.position += e * move;
					if (move != d) v -= e * Vector3.Dot(v, e);
				}
				rb.velocity = v;
			}
			Contacts(all, body, before);
		}

		// A kinematic body moved by its transform pushes the moving bodies it touches at its own speed (as Unity's solver does).
		static void Carry(Collider[] all, Rigidbody[] body)
		{
			var now = new Dictionary<Collider, (Vector3, float)>();
			for (int i = 0; i < all.Length; i++)
			{
				Collider k = all[i];
				if (k.isTrigger || body[i] == null || !body[i].isKinematic) continue;
				Bounds kb = k.bounds;
				now[k] = (kb.center, Time.time);
				if (!held.TryGetValue(k, out var was) || was.Item1 == kb.center || Time.time <= was.Item2) continue;
				Vector3 u = (kb.center - was.Item1) / (Time.time - was.Item2), n = u.normalized;
				for (int j = 0; j < all.Length; j++)
				{
					Collider c = all[j];
					Rigidbody r = body[j];
					float s = Moves(r) && !c.isTrigger && Touch(c.bounds, kb) ? u.magnitude - Vector3.Dot(r.velocity, n) : 0;
					if (s > 0) r.velocity += n * s;
				}
			}
			held = now;
		}

		// Whether a and b overlap (by more than the skin) across the two axes other than e.
		static bool Across(Bounds a, Bounds b, Vector3 e)
		{
			foreach (Vector3 f in axes)
				if (f != e && (Vector3.Dot(a.min - b.max, f) > -Skin || Vector3.Dot(b.min - a.max, f) > -Skin)) return false;
			return true;
		}

		static bool Touch(Bounds a, Bounds b)
		{
			foreach (Vector3 f in axes)
				if (Vector3.Dot(a.min - b.max, f) > Skin || Vector3.Dot(b.min - a.max, f) > Skin) return false;
			return true;
		}

		static void Contacts(Collider[] all, Rigidbody[] body, Dictionary<Rigidbody, Vector3> before)
		{
			var now = new HashSet<(Collider, Collider)>();
			Bounds[] bs = all.Select(c => c.bounds).ToArray();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = body[i], rb = body[j];
					if (ra == rb || !a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Touch(bs[i], bs[j])) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Send(a, ra, "OnTriggerEnter", b);
						Send(b, rb, "OnTriggerEnter", a);
					}
					else if (Moves(ra) || Moves(rb))
					{
						Vector3 va = Speed(ra, before), vb = Speed(rb, before);
						Send(a, ra, "OnCollisionEnter", Hit(b, rb, bs[i], bs[j], va - vb));
						Send(b, rb, "OnCollisionEnter", Hit(a, ra, bs[j], bs[i], vb - va));
						if (Moves(ra) && Moves(rb)) Push(ra, rb, (bs[j].center - bs[i].center).normalized);
					}
				}
			touching = now;
		}

		static Vector3 Speed(Rigidbody r, Dictionary<Rigidbody, Vector3> before)
		{
			Vector3 v;
			return r == null ? Vector3.zero : before.TryGetValue(r, out v) ? v : r.velocity;
		}

		static Collision Hit(Collider other, Rigidbody rigidbody, Bounds mine, Bounds its, Vector3 relative)
		{
			Vector3 p = its.ClosestPoint(mine.center);
			return new Collision(relative, new[] { new ContactPoint(p) }, rigidbody, other);
		}

		// Perfectly inelastic along n (from a to b): both leave with the same speed along n.
		static void Push(Rigidbody a, Rigidbody b, Vector3 n)
		{
			float vn = Vector3.Dot(a.velocity - b.velocity, n);
			if (vn <= 0) return;
			Vector3 j = n * (vn / (1 / a.mass + 1 / b.mass));
			a.AddForce(-j, ForceMode.Impulse);
			b.AddForce(j, ForceMode.Impulse);
		}

		// To the collider's object, and to its body's object when that is another (as Unity does).
		static void Send(Collider c, Rigidbody r, string message, object arg)
		{
			Send(c.gameObject, message, arg);
			if (r != null && r.gameObject != c.gameObject) Send(r.gameObject, message, arg);
		}

		static void Send(GameObject g, string message, object arg)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) Engine.Call(m, message, arg);
		}

	}
}
