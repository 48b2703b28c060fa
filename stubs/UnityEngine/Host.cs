// Stand-in for the Unity engine (not Unity's code): Host, the host side: frame loop, Build, scenes, prefabs, input, screen lines, messages, log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float Step = 0.02f;
		public static bool Echo = true;
		public static bool Quitting { get; internal set; }
		public static List<string> ScreenLines { get; private set; } = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string levelToLoad;
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly List<string> Logged = new List<string>();

		static List<GameObject> prefabs = new List<GameObject>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilders = new List<Action>();
		static bool building;
		static List<Component> awakeLater = new List<Component>();
		internal static int frame;
		static List<KeyValuePair<int, Action>> scheduled = new List<KeyValuePair<int, Action>>();
		static List<string> clicks = new List<string>(), frameClicks = new List<string>();
		static Dictionary<int, string> typed = new Dictionary<int, string>(), frameTyped = new Dictionary<int, string>();
		static List<string> lines = new List<string>();
		static int textFields;
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static readonly object logLock = new object();

		// Frame loop

		public static void Frame()
		{
			frame++;
			down.Clear();
			up.Clear();
			foreach (KeyValuePair<int, Action> s in scheduled.ToArray())
				if (s.Key == frame) s.Value();
			scheduled.RemoveAll(s => s.Key <= frame);
			frameClicks = clicks;
			clicks = new List<string>();
			frameTyped = typed;
			typed = new Dictionary<int, string>();

			// Every frame advances by the fixed Step times timeScale and FixedUpdate runs exactly
			// once. Unity uses the measured frame time and runs FixedUpdate zero or more times per
			// frame on its own fixed step.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;

			Each("FixedUpdate");
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
				{
					Rigidbody body = c as Rigidbody;
					// Bodies move by their velocity only. Gravity and collisions are not applied,
					// whereas Unity pulls a body with useGravity downward.
					if (body != null) body.transform.position += body.velocity * Time.deltaTime;
					ParticleEmitter emitter = c as ParticleEmitter;
					if (emitter != null) emitter.Simulate(Time.deltaTime);
				}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Due(c)) Resume(c);
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			lines = new List<string>();
			textFields = 0;
			// OnGUI runs once per frame here; Unity calls it several times a frame, for layout,
			// repaint and each input event.
			Each("OnGUI");
			ScreenLines = lines;
			lines = new List<string>();

			float now = Time.time + 1e-4f;
			List<KeyValuePair<Object, float>> due = destroys.FindAll(d => d.Value <= now);
			destroys.RemoveAll(d => d.Value <= now);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);

			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				Load(name);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		static void Each(string message)
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && Ready(b)) Invoke(b, message, null, false);
				}
		}

		static bool Ready(MonoBehaviour b)
		{
			if (b.destroyed || !b.enabled || !b.go.inScene) return false;
			if (!b.started)
			{
				b.started = true;
				Invoke(b, "Start", null, true);
			}
			return !b.destroyed && b.enabled;
		}

		// Coroutines

		internal static void Resume(Coroutine c)
		{
			object current;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
				current = c.routine.Current;
			}
			catch (Exception e)
			{
				Log("Exception: " + e);
				c.done = true;
				return;
			}
			c.wait = current;
			c.frame = frame + 1;
			WaitForSeconds w = current as WaitForSeconds;
			if (w != null) c.until = Time.time + w.seconds;
		}

		static bool Due(Coroutine c)
		{
			if (c.owner.destroyed)
			{
				c.done = true;
				return false;
			}
			if (frame < c.frame) return false;
			if (c.wait is WaitForSeconds) return Time.time + 1e-4f >= c.until;
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return true;
		}

		// Messages

		static MethodInfo Method(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.ContainsGenericParameters)
					{
						m = mi;
						break;
					}
			methods[key] = m;
			return m;
		}

		static void Invoke(Component c, string message, object arg, bool routine)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = Argument(i == 0 ? arg : null, ps[i].ParameterType);
			object result;
			try
			{
				result = m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Log("Exception: " + e.InnerException);
				return;
			}
			if (routine && result is IEnumerator && c is MonoBehaviour)
				((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
		}

		static object Argument(object arg, Type type)
		{
			GameObject g = arg as GameObject;
			if (!ReferenceEquals(g, null) && type == typeof(Collision)) return new Collision(g);
			if (!ReferenceEquals(g, null) && typeof(Collider).IsAssignableFrom(type)) return g.GetComponent(type);
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			return arg;
		}

		public static void Send(GameObject target, string message, object arg)
		{
			// A message with no matching method does nothing here. Unity's SendMessage with
			// default options logs an error when nothing receives it.
			if (target.destroyed) return;
			foreach (Component c in target.components.ToArray())
				if (!c.destroyed) Invoke(c, message, arg, true);
		}

		// Objects, Build, scenes

		internal static IEnumerable<GameObject> Live()
		{
			return objects.ToArray();
		}

		internal static void Awake(Component c)
		{
			// While Build runs, Awake waits until the build ends. Unity's AddComponent calls Awake
			// at once on an active object.
			if (building) awakeLater.Add(c);
			else if (c.go.inScene) Invoke(c, "Awake", null, false);
		}

		public static void Build(Action build)
		{
			if (building)
			{
				build();
				return;
			}
			List<Component> added;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
				added = awakeLater;
				awakeLater = new List<Component>();
			}
			foreach (Component c in added)
				if (!c.destroyed && c.go.inScene) Invoke(c, "Awake", null, false);
		}

		public static void AddScene(string name, Action builder)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(builder);
		}

		static void Load(string name)
		{
			int index = sceneNames.IndexOf(name);
			if (index < 0)
			{
				Log("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Live())
			{
				Transform t = go.transform;
				while (t.parent != null) t = t.parent;
				if (!t.gameObject.kept) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Build(sceneBuilders[index]);
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed) Invoke(c, "OnLevelWasLoaded", index, false);
		}

		public static GameObject Prefab(GameObject go)
		{
			TakeOut(go);
			prefabs.Add(go);
			return go;
		}

		static void TakeOut(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) TakeOut(child.gameObject);
		}

		internal static void DestroyLater(Object obj, float time)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				Transform t = go.transform;
				foreach (Transform child in t.children.ToArray()) DestroyNow(child.gameObject);
				Transform p = t.parent;
				if (p != null) p.children.Remove(t);
				foreach (Component k in go.components) k.destroyed = true;
				objects.Remove(go);
				prefabs.Remove(go);
			}
			else if (c != null)
			{
				// Destroying a Transform is silently ignored here, whereas Unity reports an error.
				if (c is Transform) return;
				c.go.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject;
			if (ReferenceEquals(src, null)) src = ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			CopyObjects(src, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			foreach (Component c in root.components) c.name = root.name;
			root.transform.parent = null;
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (Component c in made) Awake(c);
			return map[original];
		}

		static void CopyObjects(GameObject src, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject copy = new GameObject(src.name);
			copy.tag = src.tag;
			map[src] = copy;
			map[src.transform] = copy.transform;
			foreach (Component c in src.components)
				if (c != src.transform)
				{
					Component k = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(k);
					map[c] = k;
					made.Add(k);
				}
			foreach (Transform child in src.transform.children) CopyObjects(child.gameObject, map, made);
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Copies every instance field, private and unserialized ones included, except those
			// declared on MonoBehaviour itself. Unity's Instantiate carries over only serialized
			// fields.
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		// References to the source's own objects go to the copy's; arrays and lists are copied.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			Array a = value as Array;
			if (a != null && a.Rank == 1)
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in (IList)value) n.Add(Remap(e, map));
				return n;
			}
			return value;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			foreach (GameObject go in prefabs.ToArray()) DestroyNow(go);
			objects.Clear();
			prefabs.Clear();
			destroys.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			coroutines.Clear();
			awakeLater.Clear();
			levelToLoad = null;
			held.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			scheduled.Clear();
			clicks.Clear();
			frameClicks.Clear();
			typed.Clear();
			frameTyped.Clear();
			ScreenLines = new List<string>();
			lines = new List<string>();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Application.platform = RuntimePlatform.WindowsEditor;
			Application.srcValue = "";
			Application.loadedLevelName = "";
			Quitting = false;
			Screen.fullScreen = false;
		}

		// Screen (IMGUI) and what is shown of the GUITexts

		internal static void Line(string line)
		{
			lines.Add(line);
		}

		internal static bool Button(string caption)
		{
			lines.Add("Button: " + caption);
			return frameClicks.Remove(caption);
		}

		internal static string TextField(string value, int maxLength)
		{
			textFields++;
			string text;
			if (frameTyped.TryGetValue(textFields, out text))
			{
				frameTyped.Remove(textFields);
				value = maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
			}
			lines.Add("TextField " + textFields + ": " + value);
			return value;
		}

		public static List<string> Texts()
		{
			List<string> shown = new List<string>();
			foreach (GameObject go in Live())
				foreach (Component c in go.components)
				{
					GUIText g = c as GUIText;
					if (g != null && g.enabled) shown.Add("GUIText " + go.name + ": " + g.text);
				}
			return shown;
		}

		// Input for the next frame(s)

		public static void Click(string caption)
		{
			clicks.Add(caption);
		}

		public static void Type(int n, string text)
		{
			typed[n] = text;
		}

		public static void Key(string name)
		{
			At(frame + 1, () => { down.Add(name); held.Add(name); });
			At(frame + 2, () => { held.Remove(name); up.Add(name); });
		}

		public static void Hold(string name)
		{
			At(frame + 1, () => { down.Add(name); held.Add(name); });
		}

		public static void Release(string name)
		{
			At(frame + 1, () => { held.Remove(name); up.Add(name); });
		}

		public static void Axis(string name, float value)
		{
			axes[name] = value;
		}

		static void At(int when, Action action)
		{
			scheduled.Add(new KeyValuePair<int, Action>(when, action));
		}

		// Log (Debug.Log comes here; any thread)

		public static void Log(string message)
		{
			lock (logLock)
			{
				Logged.Add(message);
				if (Echo) Console.Out.WriteLine(message);
			}
		}

		public static List<string> LogLines()
		{
			lock (logLock) return new List<string>(Logged);
		}

		public static void ClearLog()
		{
			lock (logLock) Logged.Clear();
		}
	}
}
