// Stand-in for the Unity engine's cameras, renderers, assets and physics: Unity can't run here,
// so nothing is drawn; cameras keep Unity's projection maths and Physics.Raycast hits box colliders.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		Matrix4x4? customProjection;

		/// <summary>Unity 4's name of the orthographic flag.</summary>
		public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
		/// <summary>
		/// Read-only here, while Unity's Camera.aspect can also be set.
		/// </summary>
		public float aspect => Screen.width * rect.width / (Screen.height * rect.height);

		public Matrix4x4 projectionMatrix
		{
			get => customProjection ?? (orthographic
				? Matrix4x4.Ortho(orthographicSize * aspect, orthographicSize, nearClipPlane, farClipPlane)
				: Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
			set => customProjection = value;
		}

		public void ResetProjectionMatrix() => customProjection = null;

		/// <summary>Pixels from the bottom-left of the screen; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector3 ndc = projectionMatrix.MultiplyPoint(new Vector3(local.x, local.y, -local.z));
			return new Vector3(((ndc.x + 1) / 2 * rect.width + rect.x) * Screen.width, ((ndc.y + 1) / 2 * rect.height + rect.y) * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x / Screen.width - rect.x) / rect.width * 2 - 1, ny = (position.y / Screen.height - rect.y) / rect.height * 2 - 1;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize), transform.forward);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * t * aspect, ny * t, 1));
		}

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		/// <summary>On first read the renderer gets its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (instance == null)
					sharedMaterial = instance = new Material(sharedMaterial ?? new Material());
				return instance;
			}
			set => sharedMaterial = instance = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component { }

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Only BoxCollider overrides this, so Physics.Raycast never hits other colliders here,
		/// unlike Unity, where sphere, capsule and mesh colliders are hit too.
		/// </summary>
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > hs[i])
						near = float.PositiveInfinity;
					continue;
				}
				float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object along the ray.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
				if (c.Hit(ray, out float d) && d <= maxDistance && d < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + ray.direction * d, collider = c, distance = d };
			return hitInfo.collider != null;
		}
	}
}
