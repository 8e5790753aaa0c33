// Stand-in for the engine's (UnityEngine) object model: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, with messages, coroutines and Invoke. The Engine class runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		[NonSerialized] string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			// Two different objects that are both destroyed compare equal here, since each counts
			// as null; Unity treats a destroyed object as equal to null but two distinct destroyed
			// objects as unequal.
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.DontDestroyOnLoad(obj); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] internal bool isAsset;
		/// <summary>
		/// Any string is accepted as a tag here; in Unity, setting a tag that is not defined in the
		/// tag manager throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value); }
		}
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in transform.SelfAndDescendants()) go.active = state;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component
		{
			return transform.SelfAndDescendants().Where(g => g.active).Select(g => g.GetComponent<T>()).FirstOrDefault(c => (object)c != null);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return transform.SelfAndDescendants().Where(g => includeInactive || g.active).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(new[] { this }, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; (object)t != null; t = t.parent) chain.Add(t.gameObject);
			Engine.Send(chain, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(transform.SelfAndDescendants().Where(g => g.active), methodName, value, options);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { owner.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { owner.SendMessageUpwards(methodName, value); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; Engine.EnabledChanged(this); } }
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal int startFrame;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName)) c.done = true;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }
		/// <summary>
		/// When the behaviour has no method of that name, the call fires and does nothing, because
		/// Call just returns false; Unity logs an error that the method couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { Engine.Invoke(this, () => Engine.Call(this, methodName, null, false), time); }
		public void CancelInvoke() { Engine.CancelInvoke(this); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// World position and rotation are kept across the reparenting, but localScale is
				// left as it is, so the world scale changes under a scaled parent; Unity also
				// adjusts localScale to keep the world scale.
				Vector3 p = position; Quaternion r = rotation;
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { return (object)parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotation * turn;
			else rotation = turn * rotation;
		}
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return gameObject;
			foreach (Transform c in children.ToList())
				foreach (GameObject g in c.SelfAndDescendants()) yield return g;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
