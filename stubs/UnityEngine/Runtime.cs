// Stand-in for the Unity engine (UnityEngine): Time, Application, Resources, Debug, Input, Screen, PlayerPrefs, Random.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Static engine services that the host both reads and feeds: the frame clock, scene loading,
	/// logging, input, screen, saved preferences and random numbers. Time.BeginFrame and
	/// Input.EndFrame mark the edges of each frame, and scene loading goes through Engine.
	/// deltaTime here ignores timeScale, whereas Unity scales it.
	/// </summary>
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float frameTime, lastFrameTime;
		internal static bool inFixedStep;
		internal static float levelLoadTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float time { get { return frameTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameTime - lastFrameTime; } }
		/// <summary>
		/// Here this is the same as deltaTime, whereas Unity smooths it over several frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeSinceLevelLoad { get { return frameTime - levelLoadTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
		internal static void BeginFrame()
		{
			lastFrameTime = frameTime;
			frameTime = realtimeSinceStartup;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isEditor { get; set; }
		/// <summary>
		/// This is always LinuxPlayer, whatever machine runs the program.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isLoadingLevel { get { return Engine.isLoadingLevel; } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevel(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(Engine.SceneIndex(name)); }
		/// <summary>A call into the page that hosts the player: handed to the page the host registered.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			if (Engine.Page != null) Engine.Page(functionName, args);
			else Debug.Log("ExternalCall " + functionName + " (no page)");
		}
		/// <summary>
		/// In this stub Quit only logs, whereas a Unity player quits.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		/// <summary>A prefab the host registered by that name, else a TextAsset from Resources/&lt;name&gt;.txt beside the program.</summary>
		public static Object Load(string path)
		{
			Object found;
			if (Engine.prefabs.TryGetValue(path, out found)) return found;
			string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"), path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes (the console by default); every line also reaches Logged.</summary>
		public static TextWriter output = Console.Out;
		public static event Action<string> Logged;
		static void Write(string level, object message)
		{
			string line = level + message;
			lock (output) output.WriteLine(line);
			if (Logged != null) Logged(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
		/// <summary>
		/// These draw calls do nothing here, whereas Unity draws them in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public enum KeyCode
	{
		None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Input fed by the host: keys pressed for a frame or held, the mouse and the axes.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		/// <summary>
		/// This is always zero here, so no touch is ever reported.
		/// </summary>
		public static int touchCount { get { return 0; } }

		/// <summary>Host: presses a key (held until Release).</summary>
		public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		/// <summary>Host: sets an axis that no key drives (mouse axes, the scroll wheel).</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Only Jump and Fire1 are known here, and any other name gives false, whereas Unity throws
		/// for a button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return name == "Jump" ? GetKey(KeyCode.Space) : name == "Fire1" && GetKey(KeyCode.Mouse0); }
		public static float GetAxis(string name)
		{
			// Keys give 0 or ±1 at once, without the smoothing Unity applies, and an axis that was
			// never set gives 0, whereas Unity throws for an axis that is not set up.
			if (name == "Horizontal") return Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
			if (name == "Vertical") return Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}
		static float Key(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen, lockCursor, showCursor = true;
		/// <summary>
		/// This is fixed at 1920 x 1080 and 60 Hz here, not the real display.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	/// <summary>Kept in a file (key=type:value lines) that the host names; in memory until then.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		public static void Open(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int eq = line.IndexOf('='), colon = line.IndexOf(':', eq + 1);
					if (eq < 0 || colon < 0) continue;
					string type = line.Substring(eq + 1, colon - eq - 1), v = line.Substring(colon + 1);
					values[line.Substring(0, eq)] = type == "i" ? (object)int.Parse(v) : type == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
				}
		}
		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(p => p.Key + "=" + (p.Value is int ? "i:" : p.Value is float ? "f:" : "s:") + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
		}
		/// <summary>
		/// Every set or delete writes the file at once, whereas Unity writes on Save or on quit.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		/// <summary>The upper bound is exclusive for ints, as in the engine.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
		public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
		public static Vector3 onUnitSphere { get { return insideUnitSphere.normalized; } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static bool supportsImageEffects { get { return false; } }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static bool fog;
		public static float fogStartDistance, fogEndDistance = 300f, fogDensity;
		public static Material skybox;
	}
}
