// Stand-in for the Unity engine (not Unity itself): animation, physics, rendering and audio
// components with no renderer, physics engine or sound behind them; they keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps its parameters; the host reads them with the getters.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		/// <summary>
		/// Here a trigger is a bool that stays true until it is set again; Unity resets a trigger
		/// once a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public int GetInteger(string name) { return parameters.ContainsKey(name) ? (int) parameters[name] : 0; }
		public float GetFloat(string name) { return parameters.ContainsKey(name) ? (float) parameters[name] : 0; }
		public bool GetBool(string name) { return parameters.ContainsKey(name) && (bool) parameters[name]; }
		internal override void Cloned()
		{
			base.Cloned();
			parameters = new Dictionary<string, object>(parameters);
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between its keys and clamped outside them.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		/// <summary>
		/// Unity interpolates with each key's tangents; this is straight-line between keys, which
		/// agrees with Unity only for curves like those from Linear.
		/// </summary>
		public float Evaluate(float time)
		{
			if(keys.Length == 0)
				return 0;
			if(time <= keys[0].time)
				return keys[0].value;
			for(int i = 1; i < keys.Length; i++)
				if(time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public float maxAngularVelocity = 7;
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity += transform.rotation * torque * Time.deltaTime;
			if(angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(2 * radius, height, 2 * radius)); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Here reading material returns the shared one; in Unity the getter first gives this
		/// renderer its own copy, so edits would not reach other renderers.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object { }
	public class Sprite : Object { }

	public class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		static Dictionary<string, int> ids = new Dictionary<string, int>();

		/// <summary>Makes a shader known to Find under its name, as the host's project would hold it.</summary>
		public Shader(string name)
		{
			this.name = name;
			known[name] = this;
		}
		public static Shader Find(string name) { return known.ContainsKey(name) ? known[name] : null; }
		public static int PropertyToID(string name)
		{
			if(!ids.ContainsKey(name))
				ids[name] = ids.Count + 1;
			return ids[name];
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		Dictionary<int, float> floats = new Dictionary<int, float>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
		public float GetFloat(int nameID) { return floats.ContainsKey(nameID) ? floats[nameID] : 0; }
	}

	public enum TextureFormat { RGB24 }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		/// <summary>
		/// Nothing is uploaded, whereas Unity sends the pixels to the GPU here.
		/// </summary>
		public void Apply() { }
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera on the object tagged "MainCamera".</summary>
		public static Camera main
		{
			get {
				// Unlike Unity, this does not check whether the camera is enabled.
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
	}

	/// <summary>Keeps each shape drawn: its kind, colour and two points (a centre and a size for cubes and spheres).</summary>
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<(string shape, Color color, Vector3 a, Vector3 b)> drawn = new List<(string, Color, Vector3, Vector3)>();
		public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add(("line", color, from, to)); }
		public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add(("cube", color, center, size)); }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add(("sphere", color, center, Vector3.one * radius)); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float) lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing; keeps the last clip played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		public AudioClip lastPlayed;
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
		public void Stop() { }
	}
}
