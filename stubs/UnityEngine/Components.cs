// Stand-in for the Unity engine's built-in components and assets: renderers, text, particles, sound, camera,
// colliders, bodies and joints. Plain state, no rendering, no sound; the physics step is in Player.cs.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared = new Material();
		bool own;
		/// <summary>The renderer's own instance: the first read copies the shared material.</summary>
		public Material material
		{
			get { if (!own) { shared = shared.Copy(); own = true; } return shared; }
			set { shared = value; own = true; }
		}
		internal override void AfterCopy() { own = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	/// <summary>Its rectangle is its position in screen fractions, plus or minus half its scale.</summary>
	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public bool HitTest(Vector3 screenPosition)
		{
			float x = screenPosition.x / Screen.width, y = screenPosition.y / Screen.height;
			Vector3 p = transform.position, s = transform.localScale;
			return Math.Abs(x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(y - p.y) <= Math.Abs(s.y) / 2;
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing;
		float elapsed;
		public bool isPlaying { get { return playing; } }
		public void Play() { if (!playing && (elapsed >= duration)) elapsed = 0; playing = true; }
		public void Pause() { playing = false; }
		internal void Tick(float deltaTime)
		{
			if (!playing) return;
			elapsed += deltaTime;
			if (elapsed >= duration)
			{
				if (loop) elapsed -= duration;
				else playing = false;
			}
		}
		internal override void EngineAwake() { playing = false; elapsed = 0; if (playOnAwake) Play(); }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { }
	}

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
	}

	/// <summary>Orthographic, centred on its object, orthographicSize being half the view's height.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Player.objects)
					if (g.activeInHierarchy && g.camera != null && g.camera.enabled) return g.camera;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * halfWidth,
				c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
		}
		internal Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(((world.x - c.x) / halfWidth + 1) / 2 * Screen.width, ((world.y - c.y) / orthographicSize + 1) / 2 * Screen.height, 0);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}
		/// <summary>Half extents in x and y of the box, or the radius in x of the circle.</summary>
		internal virtual Vector3 Extents() { return Vector3.zero; }
		internal bool Contains(float x, float y) { return Overlaps(this, x, y, 0f); }

		/// <summary>Whether the collider overlaps the circle of this radius around x, y (a point at radius 0).</summary>
		internal static bool Overlaps(Collider a, float x, float y, float radius)
		{
			Vector3 p = a.transform.position, e = a.Extents();
			if (a is SphereCollider)
			{
				float dx = x - p.x, dy = y - p.y, r = e.x + radius;
				return dx * dx + dy * dy <= r * r;
			}
			float cx = Mathf.Clamp(x, p.x - e.x, p.x + e.x), cy = Mathf.Clamp(y, p.y - e.y, p.y + e.y);
			return (cx - x) * (cx - x) + (cy - y) * (cy - y) <= radius * radius;
		}
		internal bool Overlaps(Collider other)
		{
			Vector3 p = other.transform.position, e = other.Extents();
			if (other is SphereCollider) return Overlaps(this, p.x, p.y, e.x);
			if (this is SphereCollider) return other.Overlaps(this);
			Vector3 q = transform.position, f = Extents();
			return Math.Abs(p.x - q.x) <= e.x + f.x && Math.Abs(p.y - q.y) <= e.y + f.y;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents()
		{
			Vector3 s = transform.localScale;
			return new Vector3(Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2, Math.Abs(s.z * size.z) / 2);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents() { float r = Math.Abs(radius * transform.localScale.x); return new Vector3(r, r, r); }
	}

	/// <summary>No gravity and no solid contacts: the body moves by its velocity, which forces and drag change.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float mass = 1f;
		internal Vector3 force;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void WakeUp() { }
		public void SetDensity(float density)
		{
			Collider c = collider;
			Vector3 e = c != null ? c.Extents() : transform.localScale / 2;
			mass = c is SphereCollider ? density * 4.18879f * e.x * e.x * e.x : density * 8 * e.x * e.y * Math.Max(e.z, 1e-3f);
		}
		public void AddForce(Vector3 f) { force += f; }
		/// <summary>Pushes away from the centre, fading to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			force += away.normalized * explosionForce * (1f - distance / explosionRadius);
		}
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float bounciness;
		public float spring;
		public float damper;
	}

	/// <summary>Keeps its body within linearLimit.limit of connectedAnchor along x.</summary>
	public class ConfigurableJoint : Component
	{
		public SoftJointLimit linearLimit;
		public Vector3 connectedAnchor;
	}
}
