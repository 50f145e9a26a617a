// Stand-in for Unity's MonoBehaviour (engine not on this machine): the script lifecycle by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// Base of the game's scripts.
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal readonly ScriptInfo info;
		[NonSerialized] internal bool awoken, onEnabled, started;
		[NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();

		public MonoBehaviour() { info = ScriptInfo.Of(GetType()); }

		/// Awake the first time, then OnEnable if enabled (the object has just become live).
		internal void Activate()
		{
			if (!awoken) { awoken = true; Call(info.Awake); }
			if (enabled && !onEnabled && !destroyed && gameObject.live) { onEnabled = true; Call(info.OnEnable); }
		}
		/// OnDisable if OnEnable was called; the coroutines end (the object is no longer live).
		internal void Deactivate()
		{
			StopAllCoroutines();
			if (onEnabled) { onEnabled = false; Call(info.OnDisable); }
		}
		internal override void EnabledChanged()
		{
			if (enabled && awoken && !onEnabled && gameObject.live) { onEnabled = true; Call(info.OnEnable); }
			else if (!enabled && onEnabled) { onEnabled = false; Call(info.OnDisable); }
		}
		/// Enabled, awoken and on a live object: gets Start and the updates.
		internal bool runnable { get { return enabled && awoken && !destroyed && gameObject.live; } }
		/// Start once, if it has not run yet.
		internal void EnsureStarted() { if (!started) { started = true; Call(info.Start); } }
		internal void Call(MethodInfo m) { if (m != null) ScriptInfo.Call(this, m, null); }

		/// Runs the coroutine to its first yield at once; it goes on each frame until it ends.
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		/// Starts the IEnumerator method with that name (any access level); StopCoroutine(methodName) stops it.
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = info.For(methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null); }
			catch (Exception ex) { Debug.LogError(ex.ToString()); return null; }
			return Begin(e, methodName);
		}
		Coroutine Begin(IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (destroyed || !gameObject.live) { Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine(this, routine, name);
			routines.Add(c);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
		/// Stops the coroutines started by this name on this behaviour (a running one ends at its next yield).
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in routines.ToArray()) if (c.name == methodName) c.Finish();
		}
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Finish(); }

		/// Calls the method with that name (any access level, no parameter) after time seconds.
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.now + time }); }
		/// Cancels the pending Invokes of that method on this behaviour.
		public void CancelInvoke(string methodName) { foreach (Host.Invocation i in Host.invokes) if (i.owner == this && i.method == methodName) i.done = true; }
	}
}
