// Stand-in for Unity's player loop and scene (engine not on this machine): the host's entry to step frames, load levels and make prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// Drives the stand-in engine: frames, scene reset and loads, prefab assets, input and gizmos.
	public static class Host
	{
		internal const double FrameSeconds = 0.02, Epsilon = 1e-4;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		/// Frames stepped so far (the number of the frame being stepped).
		internal static int frame;
		internal static bool inStep;
		/// Time.time of the current (or next) frame, as a double.
		internal static double now { get { return frame * FrameSeconds; } }
		static string _persistentDataPath;

		/// A pending Invoke.
		internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public bool done; }

		/// One frame: destroys asked for since the last frame, Starts, physics, FixedUpdate, Update, coroutines and invokes, LateUpdate, destroys; then Time.time advances 0.02.
		public static void Step()
		{
			Time.deltaTime = Time.fixedDeltaTime = (float)FrameSeconds;
			Time.time = (float)now;
			Input.BeginFrame();
			inStep = true;
			try
			{
				RunDestroys();
				foreach (MonoBehaviour b in behaviours.ToArray()) if (b.runnable) b.EnsureStarted();
				Physics.Simulate();
				Phase(0);
				Phase(1);
				RunCoroutines();
				RunInvokes();
				Phase(2);
				RunDestroys();
			}
			finally
			{
				inStep = false;
				frame++;
				Time.time = (float)now;
				Input.EndFrame();
			}
		}

		/// Steps until that many seconds have passed.
		public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds / FrameSeconds - 1e-3); n > 0; n--) Step(); }

		/// FixedUpdate (0), Update (1) or LateUpdate (2) on every runnable behaviour, Start first if it has not run.
		static void Phase(int which)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				System.Reflection.MethodInfo m = which == 0 ? b.info.FixedUpdate : which == 1 ? b.info.Update : b.info.LateUpdate;
				if (m == null || !b.runnable) continue;
				b.EnsureStarted();
				if (b.runnable) b.Call(m);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.live) c.Finish();
				else if (c.due) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.done || (!i.owner.destroyed && now < i.due - Epsilon)) continue;
				i.done = true;
				if (i.owner.destroyed) continue;
				System.Reflection.MethodInfo m = i.owner.info.Plain(i.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else i.owner.Call(m);
			}
			invokes.RemoveAll(i => i.done);
		}

		/// Destroys what is due (and what those destroys schedule for now).
		static void RunDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<Object> due = new List<Object>();
				pendingDestroys.RemoveAll(p => { bool d = now >= p.Value - Epsilon; if (d) due.Add(p.Key); return d; });
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		/// Empties the scene (prefabs too) and resets time, input, prefs, physics, gizmos and Random.
		public static void Reset()
		{
			inStep = false;
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
				foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); keep.Clear();
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = Time.fixedDeltaTime = (float)FrameSeconds;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Physics.Reset();
			Gizmos.Reset();
			Random.Reset();
		}

		/// Destroys every in-scene root not kept by DontDestroyOnLoad, then sets the loaded level.
		public static void LoadLevel(int index, string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.inScene && !keep.Contains(go)) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
		}

		/// Takes go out of the scene as a prefab asset (for Instantiate): it and its children get no calls and are not found.
		public static GameObject Prefab(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent = null;
			bool was = go.live;
			go.prefabAsset = true;
			LiveChanged(go, was);
			return go;
		}

		/// Input.GetKeyDown(key) is true during the next Step.
		public static void PressKey(KeyCode key) { Input.pending.Add(key); }
		/// Input.GetAxis(name) returns value until changed.
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		/// OnDrawGizmos on every behaviour of active in-scene objects, enabled or not, as the editor does.
		public static void DrawGizmos()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.info.OnDrawGizmos != null && !b.destroyed && b.gameObject.live) b.Call(b.info.OnDrawGizmos);
		}

		/// What Application.persistentDataPath returns; defaults to a folder under the system temp dir, created when read.
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null) _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		/// After go's active state or parent changed: Awake/OnEnable when it became live, OnDisable when it stopped being.
		internal static void LiveChanged(GameObject go, bool was)
		{
			bool isLive = go.live;
			if (isLive && !was) Activate(go);
			else if (was && !isLive) Deactivate(go);
		}

		/// Awake (first time) and OnEnable on the behaviours of go and its active children, depth first.
		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.live) return;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) b.Activate();
			}
			foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
		}

		/// OnDisable and the end of the coroutines on go and its children that were active.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) b.Deactivate();
			}
			foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		/// Destroys at once: a GameObject with its children (OnDisable, OnDestroy), a component, or any other object.
		internal static void DestroyNow(Object o)
		{
			if (o == null || o.destroying) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (go == null && comp == null) { o.destroyed = true; return; }
			if (comp != null)
			{
				comp.destroying = true;
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null) Ending(b);
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			Transform[] all = go.GetComponentsInChildren<Transform>(true);
			foreach (Transform t in all) t.gameObject.destroying = true;
			foreach (Transform t in all) foreach (Component c in t.gameObject.components.ToArray()) { MonoBehaviour b = c as MonoBehaviour; if (b != null && b.onEnabled) b.Deactivate(); }
			foreach (Transform t in all) foreach (Component c in t.gameObject.components.ToArray()) { MonoBehaviour b = c as MonoBehaviour; if (b != null) Ending(b); }
			go.transform.Unlink();
			foreach (Transform t in all)
			{
				GameObject g = t.gameObject;
				g.destroyed = true;
				objects.Remove(g);
				keep.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
			}
		}

		/// OnDisable, OnDestroy (if it was awoken), coroutines stopped, out of the update list.
		static void Ending(MonoBehaviour b)
		{
			if (b.destroyed) return;
			b.Deactivate();
			if (b.awoken) b.Call(b.info.OnDestroy);
			b.StopAllCoroutines();
			behaviours.Remove(b);
		}
	}
}
