// Stand-in for Unity's script reflection (engine not on this machine): the per-type cache of lifecycle and message methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// The lifecycle methods of one MonoBehaviour type, and its methods by name, looked up once.
	internal sealed class ScriptInfo
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();
		readonly Type type;
		readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
		public readonly MethodInfo Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy, OnDrawGizmos;

		ScriptInfo(Type t)
		{
			type = t;
			Awake = Plain("Awake"); OnEnable = Plain("OnEnable"); OnDisable = Plain("OnDisable"); Start = Plain("Start");
			FixedUpdate = Plain("FixedUpdate"); Update = Plain("Update"); LateUpdate = Plain("LateUpdate");
			OnDestroy = Plain("OnDestroy"); OnDrawGizmos = Plain("OnDrawGizmos");
		}

		public static ScriptInfo Of(Type t)
		{
			ScriptInfo info;
			if (!cache.TryGetValue(t, out info)) cache[t] = info = new ScriptInfo(t);
			return info;
		}

		/// Methods with this name and at most one parameter, most derived first (up to MonoBehaviour).
		public MethodInfo[] Methods(string name)
		{
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
			return byName[name] = l.ToArray();
		}

		/// The parameterless method with this name, or null.
		public MethodInfo Plain(string name)
		{
			foreach (MethodInfo m in Methods(name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		/// The method that takes this argument: a parameterless one, or one whose parameter accepts it.
		public MethodInfo For(string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			return arg != null ? one ?? none : none ?? one;
		}

		/// Calls m on b (arg if it takes one); an exception is logged as Unity does; a returned IEnumerator runs as a coroutine.
		public static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				IEnumerator e = r as IEnumerator;
				if (e != null) b.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogError(e.ToString()); }
		}
	}

	/// SendMessage and its kin: by name on every MonoBehaviour of live objects.
	internal static class Messages
	{
		public static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			int received = 0;
			foreach (GameObject go in targets)
			{
				if (!go.live) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || c.destroyed) continue;
					MethodInfo m = b.info.For(name, arg);
					if (m == null) continue;
					received++;
					ScriptInfo.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
				}
			}
			if (received == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
