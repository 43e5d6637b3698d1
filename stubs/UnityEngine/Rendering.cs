// Stand-in for Unity's assets (Material, Mesh, Sprite...) and rendering components (renderers, ParticleSystem, Animator, Camera): plain state, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { name = source.name; }
	}

	public sealed class Mesh : Object { public Mesh() { } }
	public sealed class Sprite : Object { public Sprite() { } }
	public sealed class Font : Object { public Font() { } }
	public class Texture : Object { public Texture() { } }
	public sealed class AudioClip : Object { public AudioClip() { } }

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		float TanHalf { get { return MathF.Tan(fieldOfView * MathF.PI / 360f); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float z = Dot(d, t.forward);
			float h = z * TanHalf, w = h * aspect;
			return new Vector3(Screen.width * 0.5f * (1 + Dot(d, t.right) / w), Screen.height * 0.5f * (1 + Dot(d, t.up) / h), z);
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
