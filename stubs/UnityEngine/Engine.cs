// Stand-in for the Unity engine (UnityEngine): the player loop, messages, coroutines, Instantiate/Destroy and scenes.
// `Engine` is the host's handle on it (the engine's own player would do this part): register scenes and prefabs, run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool buildingAsset;
		static int loadingDepth;
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;
		static float fixedTime;

		/// <summary>The social page: receives Application.ExternalCall.</summary>
		public static Action<string, object[]> Page;
		public static int frameCount { get; private set; }

		/// <summary>Registers the builder of a scene under its build index and name.</summary>
		public static void RegisterScene(int index, string name, Action build)
		{
			while (scenes.Count <= index) scenes.Add(new KeyValuePair<string, Action>(null, null));
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		/// <summary>Builds a prefab (an asset, outside the scene: it gets no messages) and registers it for Resources.Load.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			buildingAsset = true;
			try
			{
				var go = new GameObject(name);
				build(go);
				prefabs[name] = go;
				return go;
			}
			finally { buildingAsset = false; }
		}

		/// <summary>Builds scene objects as a scene load does: Awake and OnEnable only once all are built and set.</summary>
		public static void Loading(Action build)
		{
			loadingDepth++;
			try { build(); }
			finally
			{
				if (--loadingDepth == 0)
					while (pendingAwake.Count > 0)
					{
						var list = pendingAwake.ToArray();
						pendingAwake.Clear();
						foreach (Behaviour b in list) Wake(b);
					}
			}
		}

		public static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed).ToArray(); }
		internal static void Register(GameObject go) { live.Add(go); }
		internal static void Added(Component c)
		{
			if (c.go.isAsset || !(c is Behaviour)) return;
			pendingAwake.Add((Behaviour)c);
			if (loadingDepth == 0) Loading(delegate { });
		}
		static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awoken || !b.go.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabledFlag && !b.destroyed) Call(b, "OnEnable", null);
		}
		static bool IsRunning(Behaviour b) { return b.awoken && b.enabledFlag && !b.destroyed && b.go.activeInHierarchy; }
		internal static List<Behaviour> Running(GameObject go)
		{
			return go.isAsset ? new List<Behaviour>() : go.transform.All<Behaviour>(true).Where(IsRunning).ToList();
		}
		internal static void ActiveChanged(GameObject go, List<Behaviour> before)
		{
			if (go.isAsset) return;
			foreach (Behaviour b in go.transform.All<Behaviour>(true))
			{
				if (!b.awoken) { Wake(b); continue; }
				bool now = IsRunning(b);
				if (now && !before.Contains(b)) Call(b, "OnEnable", null);
				if (!now && before.Contains(b))
				{
					Call(b, "OnDisable", null);
					if (!b.go.activeInHierarchy) StopCoroutines(b as MonoBehaviour, null);
				}
			}
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		internal static MethodInfo Method(Type type, string name, bool withArgument = false)
		{
			string key = type.FullName + "." + name + withArgument;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToArray();
					m = found.FirstOrDefault(x => x.GetParameters().Length == (withArgument ? 1 : 0)) ?? found.FirstOrDefault();
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message on one component, as the engine does: private methods too, the argument or none.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name, arg != null);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i == 0 && arg != null ? arg : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b != null && IsRunning(b))
					{
						if (!b.started && message != "Start") continue;
						if (message == "Start") { if (b.started) continue; b.started = true; }
						Call(b, message, null);
					}
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { routine = routine, owner = owner, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			co.steppedFrame = frameCount;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Debug.LogException(e); return; }
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
		}
		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return Time.time >= co.until;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value, null included, resumes on the next frame after Update.
			// Unity resumes WaitForFixedUpdate after a physics step and WaitForEndOfFrame at the
			// end of the same frame, so both come later here than there.
			return true;
		}
		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.steppedFrame != frameCount && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
		}
		internal static IEnumerator Later(MonoBehaviour m, string name, float time, float repeat)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Call(m, name, null);
				if (repeat < 0f) yield break;
				yield return new WaitForSeconds(repeat);
			}
		}

		internal static void QueueDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			var c = obj as Component;
			// Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
			// a Transform component and logs an error instead.
			if (c is Transform) go = c.go;
			if (go != null)
			{
				Behaviour[] all = go.isAsset ? new Behaviour[0] : go.transform.All<Behaviour>(true);
				foreach (Behaviour b in all) if (IsRunning(b)) Call(b, "OnDisable", null);
				foreach (Behaviour b in all) if (b.awoken) Call(b, "OnDestroy", null);
				foreach (Transform t in go.transform.All<Transform>(true))
				{
					t.go.destroyed = true;
					foreach (Component x in t.go.components) x.destroyed = true;
				}
				go.transform.SetParentKeepLocal(null);
				live.RemoveAll(g => g.destroyed);
			}
			else if (c != null)
			{
				var b = c as Behaviour;
				if (b != null && IsRunning(b)) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		/// <summary>Instantiate: a deep copy of an object tree; references that point inside the copied tree point into the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var root = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			// An Object that is neither a GameObject nor a Component is copied shallowly, so
			// arrays and lists it holds are shared with the original. Unity's Instantiate gives
			// such an asset its own copy of its serialized data.
			if (root == null) return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			var map = new Dictionary<object, object>();
			Loading(delegate
			{
				GameObject top = CopyTree(root.transform, null, map);
				top.name = root.name + "(Clone)";
				if (position.HasValue) top.transform.localPosition = position.Value;
				if (rotation.HasValue) top.transform.localRotation = rotation.Value;
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, pair.Key.GetType());
			});
			return (Object)map[original];
		}
		static GameObject CopyTree(Transform t, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(t.name) { tag = t.go.tag, layer = t.go.layer, isStatic = t.go.isStatic, activeFlag = t.go.activeFlag };
			map[t.go] = go;
			map[t] = go.transform;
			go.transform.SetParentKeepLocal(parent);
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (Component c in t.go.components)
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType());
					if (c is Behaviour) ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
					map[c] = copy;
					go.Add(copy);
				}
			foreach (Transform child in t.children) CopyTree(child, go.transform, map);
			return go;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
		{
			bool engine = type.Assembly == typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine ? !f.IsNotSerialized : f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField), false))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}
		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate) && value.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(value.GetType());
				CopyFields(value, copy, map, value.GetType());
				return copy;
			}
			// A value of a non-serializable class, or one with no parameterless constructor, is
			// shared by reference between the original and the clone. Unity does not serialize
			// such fields, so the clone would keep whatever its own initializers set.
			return value;
		}

		internal static AsyncOperation LoadLevel(int index)
		{
			if (index < 0 || index >= scenes.Count || scenes[index].Value == null)
			{
				Debug.LogError("Level " + index + " couldn't be loaded: it is not in the build.");
				return new AsyncOperation { isDone = true };
			}
			pendingLevel = index;
			return pendingOperation = new AsyncOperation();
		}
		static void DoLoadLevel()
		{
			int index = pendingLevel;
			AsyncOperation op = pendingOperation;
			pendingLevel = -1;
			foreach (GameObject go in Live())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Time.levelLoadTime = Time.time;
			Loading(scenes[index].Value);
			foreach (GameObject go in Live()) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
			FlushDestroys();
			op.isDone = true;
		}
		public static bool isLoadingLevel { get { return pendingLevel >= 0; } }

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.BeginFrame();
			Broadcast("Start");
			int steps = 0;
			while (fixedTime + Time.fixedDeltaTime <= Time.time && steps++ < 10)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step();
				Time.inFixedStep = false;
			}
			// Once ten fixed steps have run in one frame, the rest of the backlog is dropped, for
			// example after a long stall. Unity limits this catch-up by Time.maximumDeltaTime
			// rather than by a step count.
			if (steps >= 10) fixedTime = Time.time;
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			FlushDestroys();
			Input.EndFrame();
			if (pendingLevel >= 0) DoLoadLevel();
		}
		/// <summary>Objects destroyed during a load (as by a persistent object's twin) go before they Start.</summary>
		static void FlushDestroys()
		{
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
		}

		/// <summary>Runs frames at about 60 a second for the given seconds of wall-clock time.</summary>
		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			do
			{
				float start = Time.realtimeSinceStartup;
				Frame();
				int rest = (int)((1f / 60f - (Time.realtimeSinceStartup - start)) * 1000f);
				if (rest > 0) System.Threading.Thread.Sleep(rest);
			} while (Time.realtimeSinceStartup < end);
		}

		/// <summary>Runs frames until the condition holds or the seconds run out; tells which.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (!condition())
			{
				if (Time.realtimeSinceStartup > end) return false;
				Run(0f);
			}
			return true;
		}

		/// <summary>The player quits: every object gets OnApplicationQuit.</summary>
		public static void Quit()
		{
			foreach (GameObject go in Live()) go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Destroys every object, kept ones too, and forgets scenes and prefabs: a fresh engine (for a new start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Live()) if (go.transform.parent == null) DestroyNow(go);
			coroutines.Clear();
			destroyQueue.Clear();
			prefabs.Clear();
			scenes.Clear();
			pendingLevel = -1;
			Page = null;
		}
	}
}
