// Stand-in for Unity's engine: assets and built-in components (textures, materials, audio, renderers, camera, ...).
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture {
		public int byteCount;		// bytes it was loaded from (nothing is decoded)
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Unlike Unity, which decodes PNG or JPG data, resizes the texture to match and returns
		/// false for data it can't read, this gives true for any non-null array and keeps the size.
		/// </summary>
		public bool LoadImage(byte[] data) { byteCount = data is null ? 0 : data.Length; return data is not null; }
		public void Apply() { }
		/// <summary>
		/// SetPixel stores nothing and GetPixel always gives Color.clear, where Unity reads back
		/// the pixels written.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; shader = source.shader; name = source.name; }
	}
	public class Shader : Object {
		/// <summary>
		/// Unity gives null for a shader name it doesn't know; here every name gives a new Shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class AudioClip : Object {
		public float length { get; set; }
	}
	public class Sprite : Object {
		public Texture2D texture { get; set; }
	}

	public class Renderer : Component {
		Material shared;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial { get { return shared ?? (shared = new Material((Shader)null)); } set { shared = value; } }
		/// <summary>
		/// Unity's material gives the renderer its own copy of the shared material on first use;
		/// here it is the shared material itself, so a change reaches every user of it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { shared = value; } }
	}
	public class SpriteRenderer : Renderer {
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}
	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component {
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		void Awake() { if (playOnAwake) isPlaying = true; }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}
	public class Rigidbody : Component {
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
	}

	// Plays nothing; keeps its state. Enabling it (or activating its object) plays the clip, as play-on-awake does.
	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		public void Play() { isPlaying = clip is not null && enabled; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip is not null && enabled; }
		public void Stop() { isPlaying = false; time = 0f; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { isPlaying = false; }
	}
	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = Color.black;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = -10f;
		public float farClipPlane { get; set; } = 10f;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		/// <summary>
		/// Unity gives the first enabled camera tagged MainCamera; here it is whatever camera
		/// FindObjectOfType finds, with the tag ignored.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		public static Camera[] allCameras { get { List<Camera> l = new List<Camera>(); foreach (Object o in FindObjectsOfType(typeof(Camera))) l.Add((Camera)o); return l.ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		// Orthographic mapping: world (relative to the camera) <-> screen pixels and 0..1 viewport.
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = transform.InverseTransformPoint(p);
			float h = orthographicSize, w = h * aspect;
			return new Vector3(l.x / (2 * w) + 0.5f, l.y / (2 * h) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float h = orthographicSize, w = h * aspect;
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}

	public static class Resources {
		static readonly Dictionary<string, Texture2D> loaded = new Dictionary<string, Texture2D>();
		internal static void Clear() { loaded.Clear(); }
		// Art is not here: every path gives a blank texture named after it (the same one each time).
		public static Object Load(string path) {
			Texture2D t;
			if (!loaded.TryGetValue(path, out t)) loaded[path] = t = new Texture2D(2, 2) { name = path };
			return t;
		}
		public static Object Load(string path, System.Type type) {
			if (type.IsAssignableFrom(typeof(Texture2D))) return Load(path);
			if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) {
				Object o = (Object)System.Activator.CreateInstance(type, true);
				o.name = path;
				return o;
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static void UnloadUnusedAssets() { }
	}
}
