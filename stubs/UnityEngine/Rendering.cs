// Stand-in for Unity's assets (Material, Mesh, Sprite...) and rendering components (renderers, ParticleSystem, Animator with its clip's events, Camera): plain state, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Material has no public parameterless constructor and is built from a shader or
	/// another material; this stub builds one from nothing.
	/// </summary>
	public class Material : Object
	{
		public Material() { }
	}

	public sealed class Mesh : Object { public Mesh() { } }
	/// <summary>
	/// Unity's Sprite has no public constructor, since sprites come from Sprite.Create; this stub's
	/// constructor is public.
	/// </summary>
	public sealed class Sprite : Object { public Sprite() { } }
	public sealed class Font : Object { public Font() { } }
	public class Texture : Object { public Texture() { } }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public int intParameter { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> list = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { list.Add(evt); list.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	// Plays its clip once (scaled time) and sends each event whose time has passed to the scripts of its object.
	public class Animator : Behaviour
	{
		public AnimationClip clip; // stands for the clip the editor sets (the state of its controller)
		float time = -1f;
		int next;

		internal static void Tick()
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
			{
				if (!a || !a.enabled || a.clip == null) continue;
				float to = a.time = a.time < 0 ? 0f : a.time + Time.deltaTime;
				for (List<AnimationEvent> l = a.clip.list; a.next < l.Count && l[a.next].time <= to; a.next++)
					if (a && a.isActiveAndEnabled) a.Send(l[a.next]);
			}
		}

		void Send(AnimationEvent e)
		{
			bool found = false;
			foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == e.functionName && x.GetParameters().Skip(1).All(p => p.IsOptional))
					.OrderBy(x => x.GetParameters().Length == 0 ? 1 : Arg(x.GetParameters()[0], e) == null ? 2 : 0).FirstOrDefault();
				if (m == null || b.destroyed) continue;
				found = true;
				try { m.Invoke(b, m.GetParameters().Select((p, i) => i == 0 ? Arg(p, e) ?? (p.IsOptional ? p.DefaultValue : null) : p.DefaultValue).ToArray()); }
				catch (TargetInvocationException x) { Debug.LogError(x.InnerException.GetType().Name + " in " + b.GetType().Name + "." + m.Name + ": " + x.InnerException.Message); }
			}
			if (!found) Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' has no receiver!");
		}

		// The event's parameter of the type the method takes (none for other types).
		static object Arg(ParameterInfo p, AnimationEvent e)
		{
			// Only int and AnimationEvent parameters get a value here, and a float, string or
			// Object parameter gets null or its default in this stub, whereas Unity passes the
			// event's floatParameter, stringParameter or objectReferenceParameter.
			Type t = p.ParameterType;
			return t == typeof(int) ? e.intParameter : t == typeof(AnimationEvent) ? e : (object)null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		float TanHalf { get { return MathF.Tan(fieldOfView * MathF.PI / 360f); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float z = Vector3.Dot(d, t.forward);
			float h = z * TanHalf, w = h * aspect;
			return new Vector3(Screen.width * 0.5f * (1 + Vector3.Dot(d, t.right) / w), Screen.height * 0.5f * (1 + Vector3.Dot(d, t.up) / h), z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float h = position.z * TanHalf, w = h * aspect;
			float x = (position.x / (Screen.width * 0.5f) - 1) * w, y = (position.y / (Screen.height * 0.5f) - 1) * h;
			return t.position + t.right * x + t.up * y + t.forward * position.z;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(p, (p - transform.position).normalized);
		}
	}
}
