// Stand-in for Unity's GameObject (engine not on this machine): name, tag, layer, active state, components, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// An object in the scene (or a prefab asset): a Transform plus components.
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefabAsset;
		[NonSerialized] bool _active = true;
		[NonSerialized] Transform _transform;

		/// Defaults to "Untagged".
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _active; } }
		/// Active itself and all its parents.
		public bool activeInHierarchy { get { return _active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		/// Not under a prefab asset.
		internal bool inScene { get { return !_transform.root.gameObject.prefabAsset; } }
		/// Alive, active in hierarchy and in the scene: gets lifecycle calls and messages.
		internal bool live { get { return !destroyed && activeInHierarchy && inScene; } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// Activates or deactivates; OnEnable (after Awake the first time) or OnDisable follow.
		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = live;
			_active = value;
			Host.LiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// Adds a component; on a live object a MonoBehaviour gets Awake, then OnEnable if enabled.
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && live) mb.Activate();
			return c;
		}
		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(l, false, false); return l.ToArray(); }
		/// The first one on this object or an active child (depth first), if this object is active.
		public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
		public Component GetComponentInChildren(Type type) { foreach (Component c in GetComponentsInChildren<Component>()) if (type.IsInstanceOfType(c)) return c; return null; }
		/// This object's and its children's (depth first); inactive objects only with includeInactive.
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(l, true, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T) l.Add((T)(object)c);
			if (children) foreach (Transform t in _transform.children.ToArray()) t.gameObject.Collect(l, true, includeInactive);
		}

		/// Calls the method on every MonoBehaviour of this object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Messages.Send(new[] { this }, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// Calls the method on this object and every ancestor.
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> l = new List<GameObject>();
			for (Transform t = _transform; t != null; t = t.parent) l.Add(t.gameObject);
			Messages.Send(l, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		/// Calls the method on this object and every descendant.
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (Transform t in GetComponentsInChildren<Transform>()) l.Add(t.gameObject);
			Messages.Send(l, methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// The first active in-scene object with this name, or null.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects) if (go.name == name && go.live) return go;
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
