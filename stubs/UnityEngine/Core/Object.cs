// Stand-in for Unity's Object (engine not on this machine): names, "destroyed equals null", Instantiate, Destroy and the Find*OfType lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// Base of everything the engine owns; a destroyed object compares equal to null.
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed, destroying;
		[NonSerialized] string _name = "";

		/// The object's name (a component's is its GameObject's).
		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// False when null or destroyed.
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// Copies a GameObject (or a component's GameObject) with its hierarchy, at the original's place.
		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		/// Copies a GameObject (or a component's GameObject) with its hierarchy, placed at position/rotation.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }

		/// Destroys the object at the end of the frame.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		/// Destroys the object at the end of the frame once t seconds have passed.
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Host.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Host.now + Math.Max(0f, t)));
		}
		/// Destroys the object at once.
		public static void DestroyImmediate(Object obj) { if (obj != null) Host.DestroyNow(obj); }
		/// Keeps the object's root GameObject across Host.LoadLevel.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) Host.keep.Add(go.transform.root.gameObject);
		}

		/// The first component of the type on an active in-scene object, or null.
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// Every component of the type on active in-scene objects (disabled components included).
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			bool gos = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in Host.objects)
			{
				if (!go.live) continue;
				if (gos) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}
}
