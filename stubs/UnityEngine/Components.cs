// Stand-in for Unity 4's built-in components (UnityEngine is not available here): colliders and the
// physics queries, Rigidbody, and plain-data renderers, lights, audio, text, GUI and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public bool Intersects(Bounds b)
		{
			return min.x < b.max.x && b.min.x < max.x && min.y < b.max.y && b.min.y < max.y && min.z < b.max.z && b.min.z < max.z;
		}

		/// <summary>Distance along the ray to where it enters the box, or -1 when it misses or starts inside.</summary>
		internal float Entry(Vector3 origin, Vector3 dir)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
				float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f) {
					if (o < lo || o > hi) { return -1; }
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter > 0 && enter <= exit ? enter : -1;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled { get { return en; } set { en = value; } }
		internal virtual Bounds bounds { get { Vector3 p = transform.position; return new Bounds { min = p, max = p }; } }
	}

	/// <summary>A box around center, size and position, scaled by lossyScale; rotation is not applied.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds bounds
		{
			get {
				Vector3 scale = transform.lossyScale;
				Vector3 c = transform.position + Vector3.Scale(center, scale);
				Vector3 s = Vector3.Scale(size, scale) / 2;
				s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds { min = c - s, max = c + s };
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public Collision(Collider other) { collider = other; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider the ray enters; one it starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 dir = direction.normalized;
			foreach (Collider c in UnityHost.LiveColliders()) {
				float t = c.bounds.Entry(origin, dir);
				if (t > 0 && t < hit.distance) { hit = new RaycastHit { distance = t, point = origin + dir * t, collider = c }; }
			}
			return hit.collider != null;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>Keeps velocities; forces change them over one fixed step of a unit mass. Nothing is integrated.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force : force * 0.02f; }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) * 0.02f; }
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Texture : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
		public bool enabled { get { return en; } set { en = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	/// <summary>Keeps its positions; nothing is drawn.</summary>
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		/// <summary>The Camera on the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g ? g.GetComponent<Camera>() : null;
			}
		}
	}

	/// <summary>Keeps the parameters set; no animation plays.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
		public void SetInteger(string name, int value) { _parameters[name] = value; }
		public void SetTrigger(string name) { _parameters[name] = true; }
		public bool GetBool(string name) { return _parameters.TryGetValue(name, out object v) && (bool)v; }
		public float GetFloat(string name) { return _parameters.TryGetValue(name, out object v) ? (float)v : 0; }
		public int GetInteger(string name) { return _parameters.TryGetValue(name, out object v) ? (int)v : 0; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Records what is played; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioRolloffMode rolloffMode;
		public float maxDistance = 500;
		public float dopplerLevel = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public Color startColor = Color.white;
		public void Simulate(float t) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Texture texture;

		/// <summary>The screen rect is the position in screen fractions plus the pixel inset.</summary>
		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	/// <summary>Keeps the frame's draws in place of a renderer.</summary>
	public static class GUI
	{
		public static readonly List<KeyValuePair<Rect, Texture>> draws = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { draws.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}
}
