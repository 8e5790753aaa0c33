// Small helpers the scene builders use to make objects and wire their inspector fields.
using UnityEngine;

namespace Example
{
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent)
		{
			var go = new GameObject(name);
			// A null parent leaves the object at the scene root, and the local position is zeroed
			// only after parenting, so it sits on its parent's origin.
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Obj(name, parent);
			// This overwrites the zero position that the first overload just set.
			go.transform.localPosition = localPosition;
			return go;
		}

		public static T Add<T>(string name, Transform parent) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		public static Transform Point(string name, Transform parent, Vector3 position)
		{
			return Obj(name, parent, position).transform;
		}

		public static SpriteText Text(string name, Transform parent)
		{
			return Add<SpriteText>(name, parent);
		}

		// A control that runs a method of the script when pressed.
		public static T Control<T>(string name, Transform parent, MonoBehaviour script, string method) where T : UIButton
		{
			T button = Add<T>(name, parent);
			button.scriptWithMethodToInvoke = script;
			// A null method name is stored as an empty string. Panel buttons built with null for
			// both script and method get that empty string.
			button.methodToInvoke = method ?? "";
			return button;
		}

		public static UIButton Button(string name, Transform parent, MonoBehaviour script, string method)
		{
			return Control<UIButton>(name, parent, script, method);
		}

		public static UIStateToggleBtn Toggle(string name, Transform parent, MonoBehaviour script, string method)
		{
			return Control<UIStateToggleBtn>(name, parent, script, method);
		}

		// A button that brings in a panel, then runs a method of the script.
		public static UIBtnChangePanel PanelButton(string name, Transform parent, string panel, MonoBehaviour script, string method)
		{
			UIBtnChangePanel button = Control<UIBtnChangePanel>(name, parent, script, method);
			button.panel = panel;
			return button;
		}

		public static UIPanel Panel(string name, Transform manager)
		{
			return Add<UIPanel>(name, manager);
		}

		public static AudioSource Audio(GameObject go)
		{
			// This reuses the object's AudioSource if it already has one and adds one otherwise.
			// Calling it twice on the same object therefore leaves a single source.
			return go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
		}

		public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		public static AudioClip Clip(string name)
		{
			// The cast passes a null load through as null, but it throws if the loaded asset is
			// not an AudioClip.
			return (AudioClip)Resources.Load(name);
		}

		public static AudioClip[] Clips(string name, int count)
		{
			var clips = new AudioClip[count];
			// Numbering starts at 1. For example, Clips("sfx", 3) loads sfx1, sfx2 and sfx3.
			for (int i = 0; i < count; i++) clips[i] = Clip(name + (i + 1));
			return clips;
		}

		public static Texture[] Textures(int count)
		{
			var textures = new Texture[count];
			for (int i = 0; i < count; i++) textures[i] = new Texture();
			return textures;
		}

		public static T[] Fill<T>(int count, T value)
		{
			var values = new T[count];
			// Every slot holds the same value. For a reference type, all slots point at one shared
			// object.
			for (int i = 0; i < count; i++) values[i] = value;
			return values;
		}

		public static Renderer Renderer(GameObject go)
		{
			// This is the same get-or-add pattern as Audio, so an existing Renderer is kept.
			return go.GetComponent<Renderer>() ?? go.AddComponent<Renderer>();
		}
	}
}
