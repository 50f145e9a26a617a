// Stand-in for Unity's coroutine types (engine not on this machine): YieldInstruction, WaitForSeconds and Coroutine, stepped by Host.
using System;
using System.Collections;

namespace UnityEngine
{
	/// Base of what a coroutine may yield.
	public class YieldInstruction { }

	/// Yielded, resumes the coroutine after the given seconds.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		readonly IEnumerator routine;
		internal bool done;
		int resumeFrame;
		double resumeTime;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) { this.owner = owner; this.routine = routine; this.name = name; }

		/// Ready to go on: the frame and time it waits for have come and a coroutine it waits on has ended.
		internal bool due { get { return Host.frame >= resumeFrame && Host.now >= resumeTime - Host.Epsilon && (waitFor == null || waitFor.done); } }

		/// Runs to the next yield; ends when the routine ends, throws, or was stopped meanwhile.
		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (done) return;
			if (!more) { Finish(); return; }
			object y = routine.Current;
			resumeFrame = Host.inStep ? Host.frame + 1 : Host.frame;
			resumeTime = y is WaitForSeconds ? Host.now + ((WaitForSeconds)y).seconds : 0;
			waitFor = y as Coroutine;
		}

		internal void Finish() { done = true; owner.routines.Remove(this); }
	}
}
