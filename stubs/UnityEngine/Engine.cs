// Stand-in for the engine's player loop (UnityEngine): the scene's objects, their life cycle in the
// engine's order, messages by reflection, coroutines, Invoke, Instantiate, Destroy and level loads.
// The example program drives it: it registers scene builders and prefabs and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Where every line the engine and the stand-ins print goes.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>The example's builders, one for each scene name.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool HasQuit { get; internal set; }
		public static int FrameCount { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static int loading;
		static string pendingLevel;
		static float fixedTime;

		class Invocation { public MonoBehaviour owner; public Action action; public float time; }

		public static void Print(string line) { Output(line); }

		/// <summary>Every object of the scene, active or not, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToList(); } }

		/// <summary>Clears the scene, the clock, the stored prefs and the sign-in, for a new run in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear(); destroyQueue.Clear(); invocations.Clear(); Scenes.Clear();
			Resources.Clear(); PlayerPrefs.Clear(); Input.Clear(); TwitterAndroid.signedIn = false;
			Time.Reset(); pendingLevel = null; loading = 0; fixedTime = 0; HasQuit = false; FrameCount = 0;
		}

		/// <summary>Builds objects as a scene load does: their Awake and OnEnable come once all are built and wired.</summary>
		public static void Build(Action build)
		{
			int from = objects.Count;
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading == 0) AwakeAll(objects.Skip(from).ToList());
		}

		public static void LoadScene(string name)
		{
			// All objects not kept across loads are destroyed before the scene name is checked, so
			// a name with no builder leaves the scene emptied; Unity logs an error for a level
			// that can't be loaded and keeps the current scene.
			foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.keepOnLoad).ToList()) DestroyNow(go);
			Action builder;
			if (!Scenes.TryGetValue(name, out builder)) { Print("Scene " + name + " is not there"); return; }
			Application.loadedLevelName = name;
			Print("Loaded scene " + name);
			Build(builder);
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		public static void Frame(float realDelta)
		{
			FrameCount++;
			Time.Advance(realDelta);
			List<MonoBehaviour> live = Running().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started && IsRunning(b)))
			{
				b.started = true;
				Call(b, "Start", null, false);
			}
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Running().ToList()) if (IsRunning(b)) Call(b, "FixedUpdate", null, false);
				Physics.Simulate(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour b in Running().ToList()) if (b.started && IsRunning(b)) Call(b, "Update", null, false);
			foreach (Invocation i in invocations.Where(i => Time.time >= i.time).ToList())
			{
				invocations.Remove(i);
				if ((object)i.owner == null || !i.owner.destroyed) Guard(i.action);
			}
			foreach (MonoBehaviour b in Running().Where(b => b.coroutines.Count > 0).ToList())
			{
				foreach (Coroutine c in b.coroutines.ToList())
				{
					if (c.done || !IsLive(b)) continue;
					if (c.waitFor != null && !c.waitFor.done) continue;
					c.waitFor = null;
					if (Time.time < c.waitUntil || c.startFrame == FrameCount) continue;
					Step(c);
				}
				b.coroutines.RemoveAll(c => c.done);
			}
			foreach (Animation a in objects.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components.OfType<Animation>()).ToList()) a.Sample();
			foreach (MonoBehaviour b in Running().ToList()) if (b.started && IsRunning(b)) Call(b, "LateUpdate", null, false);
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Running().ToList()) if (IsRunning(b)) Call(b, "OnApplicationPause", paused, true);
		}

		internal static void ApplicationQuit()
		{
			foreach (MonoBehaviour b in Running().ToList()) if (IsRunning(b)) Call(b, "OnApplicationQuit", null, false);
			HasQuit = true;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.Where(g => g.activeSelf && !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>());
		}
		static bool IsLive(MonoBehaviour b) { return !b.destroyed && !b.owner.destroyed && b.owner.activeSelf; }
		static bool IsRunning(MonoBehaviour b) { return b.awoken && b.enabled && IsLive(b); }

		internal static void Register(GameObject go) { objects.Add(go); }

		static void AwakeAll(IEnumerable<GameObject> created)
		{
			foreach (GameObject go in created.ToList())
				if (go.activeSelf && !go.isAsset && !go.destroyed) Wake(go);
		}
		static void Wake(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed || !go.activeSelf) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
				if (b.enabled && !b.destroyed && go.activeSelf) Call(b, "OnEnable", null, false);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value) return;
			go.activeSelf = value;
			if (loading > 0 || go.isAsset || go.destroyed) return;
			if (value) { Wake(go); return; }
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.awoken && b.enabled) Call(b, "OnDisable", null, false);
				b.StopAllCoroutines();
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if ((object)b == null || !b.awoken || loading > 0 || !IsLive(b)) return;
			Call(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && go.activeSelf && loading == 0 && !go.isAsset)
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
				if (b.enabled && IsLive(b)) Call(b, "OnEnable", null, false);
			}
			return c;
		}

		internal static GameObject Find(string name)
		{
			// Only an exact whole-name match is found here; Unity's GameObject.Find also reads a
			// name containing slashes as a path down the hierarchy.
			return objects.FirstOrDefault(g => g.activeSelf && !g.destroyed && !g.isAsset && g.name == name);
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = objects.Where(g => g.activeSelf && !g.destroyed && !g.isAsset)
				.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		/// <summary>Takes a built object out of the scene, as an asset that Resources.Load and Instantiate give.</summary>
		internal static void MakeAsset(GameObject go)
		{
			foreach (GameObject g in go.transform.SelfAndDescendants()) { g.isAsset = true; objects.Remove(g); }
		}

		internal static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			Component component = obj as Component;
			if ((object)component != null)
			{
				// Destroying a Transform here takes its whole GameObject with it, while Unity
				// refuses to destroy a Transform and logs an error instead.
				if (component is Transform) { DestroyNow(component.gameObject); return; }
				Retire(component);
				component.owner.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
			{
				foreach (Component c in g.components.ToList()) Retire(c);
				g.destroyed = true;
				objects.Remove(g);
			}
			Transform parent = go.transform.parentTransform;
			if ((object)parent != null) parent.children.Remove(go.transform);
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && b.awoken)
			{
				if (b.enabled && b.owner.activeSelf) Call(b, "OnDisable", null, false);
				Call(b, "OnDestroy", null, false);
				b.StopAllCoroutines();
			}
			c.destroyed = true;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, bool hasValue)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methodCache[key] = found = list.ToArray();
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == (hasValue ? 1 : 0)) ?? found.FirstOrDefault();
		}

		/// <summary>Calls a method by name on one behaviour, as the engine does; false when it has none.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(b.GetType(), name, hasValue);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			object result = null;
			Guard(() => result = m.Invoke(b, args));
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(b, routine, null);
			return true;
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed && Call(b, name, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.owner.activeSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName, startFrame = FrameCount };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				bool moved = false;
				Guard(() => moved = top.MoveNext());
				if (!moved) { c.stack.Pop(); continue; }
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null) { c.stack.Push(nested); continue; }
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null) c.waitUntil = Time.time + wait.seconds;
				c.waitFor = current as Coroutine;
				c.startFrame = FrameCount;
				break;
			}
		}

		internal static void Invoke(MonoBehaviour owner, Action action, float delay)
		{
			invocations.Add(new Invocation { owner = owner, action = action, time = Time.time + delay });
		}
		internal static void CancelInvoke(MonoBehaviour owner) { invocations.RemoveAll(i => i.owner == owner); }

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			int from = objects.Count;
			loading++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { loading--; }
			if (loading == 0) AwakeAll(objects.Skip(from).ToList());
			return map[original];
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			c.activeSelf = g.activeSelf;
			map[g] = c; map[g.transform] = c.transform;
			Transform t = c.transform;
			t.localPosition = g.transform.localPosition; t.localRotation = g.transform.localRotation; t.localScale = g.transform.localScale;
			if ((object)parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			foreach (Component comp in g.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
				n.owner = c;
				c.components.Add(n);
				map[comp] = n;
			}
			foreach (Transform child in g.transform.children.ToList()) CloneTree(child.gameObject, t, map);
			return c;
		}

		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && t.Assembly != engine) continue;
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference value, such as an instance of a plain class or a Dictionary, is
			// handed over as is, so the clone and the original share one object; Unity gives the
			// clone its own copy of a serializable class and does not copy a Dictionary at all.
			return value;
		}
	}
}
