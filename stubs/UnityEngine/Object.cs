// Stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutine types, RequireComponent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// This is plain reference equality, so a destroyed object does not Equals null as it does
		/// with Unity's Equals.
		/// </summary>
		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Host.DestroyLater(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).go;
			if (go != null) go.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Copy(original, position, rotation);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Live())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		internal bool kept;
		Transform t;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			t = new Transform();
			Attach(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return t; } }

		internal void Attach(Component c)
		{
			c.go = this;
			// The name is copied once, so renaming the GameObject later leaves its components'
			// names behind; in Unity a component's name is always its GameObject's.
			c.name = name;
			components.Add(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in t.children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Compares the whole name only; Unity also accepts a path with '/' to reach a child.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.Live())
				if (go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Host.Live())
				if (go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.Live())
				if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Light light { get { return GetComponent(typeof(Light)) as Light; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
		public GUIText guiText { get { return GetComponent(typeof(GUIText)) as GUIText; } }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return (T)go.GetComponentInChildren(typeof(T)); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Light light { get { return go.light; } }
		public Collider collider { get { return go.collider; } }
	}

	public class Behaviour : Component
	{
		bool on = true;
		/// <summary>
		/// Setting enabled only stores the flag; Unity also calls OnEnable or OnDisable when the
		/// value changes.
		/// </summary>
		public bool enabled { get { return on; } set { on = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = this;
			Host.coroutines.Add(c);
			Host.Resume(c);
			return c;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
