// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and WrapMode (engine not on this machine): keeps states and their speed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// How time past the end of a clip or path is treated (Unity's values).
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// An animation asset; the stand-in holds no curves.
	public class AnimationClip : Object { }

	/// One clip's playback on an Animation: name, speed and whether it plays.
	[Serializable]
	public class AnimationState
	{
		/// The state's name.
		public string name;
		/// The clip it plays.
		public AnimationClip clip;
		/// Playback speed (1 = normal).
		public float speed = 1f;
		/// Whether the state is playing.
		public bool enabled;
	}

	/// Legacy animation player: its states (foreach gives them), Play and Stop.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		/// The default clip Play() plays.
		public AnimationClip clip { get; set; }

		/// The state of that name, or null.
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		/// Adds (or replaces) the state of that name for the clip.
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		/// Plays the default clip's state (the first state when no default clip is set); false when there is none.
		public bool Play()
		{
			AnimationState st = clip != null ? states.Find(s => s.clip == clip) : null;
			if (st == null && clip != null) { AddClip(clip, clip.name); st = this[clip.name]; }
			if (st == null && states.Count > 0) st = states[0];
			return st != null && Play(st.name);
		}

		/// Plays the named state, stopping the others; false when there is no such state.
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states) s.enabled = s == st;
			return true;
		}

		/// Stops every state.
		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }

		/// The states, in the order they were added.
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
