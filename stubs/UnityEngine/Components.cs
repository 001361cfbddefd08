// Stand-in for the Unity engine (UnityEngine): cameras, renderers, materials, textures, sound, lights, particles
// and IMGUI. Nothing is drawn or heard: each holds the values set on it, and sounds play for their clip's length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps what a game sets on engine objects; computed results include camera projections from
	/// Screen size, per-renderer material copies, audio play time from Time.time and Hermite curve
	/// values.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor, Depth, Nothing }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }

		/// <summary>x, y in 0..1 across the view, z the distance along the view direction.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z, h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + l.x / (h * aspect) * 0.5f, 0.5f + l.y / h * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var l = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		/// <summary>
		/// Rays start at the camera's position toward the point one unit ahead, even when
		/// orthographic; Unity starts them on the near clip plane, parallel to the view when
		/// orthographic.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - transform.position); }
		public Ray ViewportPointToRay(Vector3 v) { return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, where Unity returns null for a shader it cannot find; the
		/// global setters below store nothing.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalColor(string name, Color c) { }
		public static void SetGlobalVector(string name, Vector4 v) { }
		public static void SetGlobalTexture(string name, Texture t) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) { shader = source.shader; name = source.name; values = new Dictionary<string, object>(source.values); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { object v; return values.TryGetValue("_Scale", out v) ? (Vector2)v : Vector2.one; } set { values["_Scale"] = value; } }
		public Vector2 mainTextureOffset { get { object v; return values.TryGetValue("_Offset", out v) ? (Vector2)v : Vector2.zero; } set { values["_Offset"] = value; } }
		public void SetColor(string name, Color c) { values[name] = c; }
		public Color GetColor(string name) { object v; return values.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture t) { values[name] = t; }
		public Texture GetTexture(string name) { object v; return values.TryGetValue(name, out v) ? (Texture)v : null; }
		public void SetFloat(string name, float f) { values[name] = f; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) ? (float)v : 0f; }
		public void SetVector(string name, Vector4 v) { values[name] = v; }
		/// <summary>
		/// Always true, where Unity answers false for a property the material's shader lacks.
		/// </summary>
		public bool HasProperty(string name) { return true; }
	}

	public class Renderer : Component
	{
		Material[] mMaterials = { new Material((Shader)null) };
		[NonSerialized] bool mInstanced;
		public bool enabled = true, castShadows = true, receiveShadows = true;
		/// <summary>As in the engine, the first use gives this renderer its own copies of the (shared) materials.</summary>
		public Material material { get { return materials[0]; } set { mMaterials[0] = value; mInstanced = true; } }
		public Material sharedMaterial { get { return mMaterials[0]; } set { mMaterials[0] = value; } }
		public Material[] materials
		{
			get
			{
				if (!mInstanced) mMaterials = mMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
				mInstanced = true;
				return mMaterials;
			}
			set { mMaterials = value; mInstanced = true; }
		}
		public Material[] sharedMaterials { get { return mMaterials; } set { mMaterials = value; } }
		/// <summary>The world bounds: a unit cube scaled with the transform.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// True for any enabled renderer in an active object; Unity instead asks whether some
		/// camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 p) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float a, float b) { }
		public void SetColors(Color a, Color b) { }
	}
	public class TrailRenderer : Renderer { public float time, startWidth, endWidth; }
	public class ParticleRenderer : Renderer { public float lengthScale, velocityScale, maxParticleSize; }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode;
	}
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color c) { pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)] = c; }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// True for any non-empty data, with nothing decoded and size and pixels unchanged; Unity
		/// decodes PNG or JPG data and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public class RenderTexture : Texture { }
	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length = 1f;
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Plays nothing aloud: `isPlaying` holds for the clip's length after Play.</summary>
	public class AudioSource : Behaviour
	{
		float playingUntil;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f;
		public bool loop, mute, playOnAwake = true, bypassEffects, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get { return clip != null && (loop && playingUntil > 0f || Time.time < playingUntil); } }
		public void Play() { playingUntil = clip == null ? 0f : Time.time + clip.length; }
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity, which waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { playingUntil = 0f; }
		public void Pause() { playingUntil = 0f; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		void Awake() { if (playOnAwake) Play(); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum LightType { Spot, Directional, Point }
	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f, shadowStrength = 1f;
		public LightType type = LightType.Point;
		public LightShadows shadows;
	}

	public struct Particle { public Vector3 position, velocity; public float energy, size; public Color color; }
	public class ParticleEmitter : Component
	{
		public bool emit = true, useWorldSpace, enabled = true;
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		/// <summary>
		/// Always 0 and Emit adds nothing, unlike Unity's emitter, which counts and spawns
		/// particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public Particle[] particles { get; set; }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Color[] colorAnimation; public Vector3 force, rndForce; public float damping = 1f, sizeGrow; }

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		/// <summary>
		/// Play reports success and isPlaying stays false, where Unity returns false without a clip
		/// and reports true while one plays.
		/// </summary>
		public bool Play() { return true; }
		public bool Play(string name) { return true; }
		public void Stop() { }
		public bool isPlaying { get { return false; } }
	}

	public class Projector : Behaviour { public Material material; public float fieldOfView, orthographicSize; }
	public class LensFlare : Behaviour { public float brightness; public Color color; }

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[Serializable]
	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public int fontSize;
		public Font font;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background }; alignment = other.alignment; fontStyle = other.fontStyle; fontSize = other.fontSize; font = other.font; wordWrap = other.wordWrap; }
		public static GUIStyle none { get { return new GUIStyle(); } }
		/// <summary>A fixed-width estimate: no font is measured.</summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2((content.text ?? "").Length * Mathf.Max(fontSize, 12) * 0.6f, Mathf.Max(fontSize, 12) * 1.2f); }
	}

	public class GUISkin : Object { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(); }

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }
	public class Event
	{
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public KeyCode keyCode;
		/// <summary>
		/// One Repaint event that never changes; in Unity this holds the event being processed.
		/// </summary>
		public static Event current = new Event();
		public void Use() { }
	}

	/// <summary>Immediate-mode GUI: accepted, nothing is drawn, no button is ever pressed.</summary>
	public static class GUI
	{
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix;
		public static void Label(Rect r, string text) { }
		/// <summary>Tells the host each label text drawn (nothing is drawn).</summary>
		public static event Action<string> Drawn;
		public static void Label(Rect r, string text, GUIStyle style) { if (Drawn != null) Drawn(text); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void Box(Rect r, string text) { }
		public static bool Button(Rect r, string text) { return false; }
		public static bool Button(Rect r, string text, GUIStyle style) { return false; }
		public static bool Button(Rect r, Texture image) { return false; }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return false; }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return false; }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { }
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
		public static string TextField(Rect r, string text) { return text; }
		public static bool Toggle(Rect r, bool value, string text) { return value; }
		public static float HorizontalSlider(Rect r, float value, float min, float max) { return value; }
	}
	public static class GUILayout
	{
		public static void Label(string text) { }
		public static bool Button(string text) { return false; }
	}

	/// <summary>
	/// The identity here is all zeros, unlike Unity's, which has ones on the diagonal.
	/// </summary>
	public struct Matrix4x4 { public static Matrix4x4 identity { get { return new Matrix4x4(); } } }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>Hermite curve through its keys, clamped at both ends.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public AnimationCurve() { keys = new Keyframe[0]; }
		public int length { get { return keys.Length; } }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		/// <summary>
		/// A key at a time already present is added beside it and the index of the first equal key
		/// is returned; Unity adds nothing then and returns -1.
		/// </summary>
		public int AddKey(Keyframe key) { keys = keys.Concat(new[] { key }).OrderBy(k => k.time).ToArray(); return Array.IndexOf(keys, key); }
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
					return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
