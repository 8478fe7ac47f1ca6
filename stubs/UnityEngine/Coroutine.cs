// Stand-in for Unity's UnityEngine.Coroutine: a running coroutine (nested IEnumerators run inside it), stepped by Host.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		// After Update: null, WaitForSeconds (game time), a WWW until done, a Coroutine until it ends. At the end of the frame: WaitForEndOfFrame.
		internal bool Ready(bool endOfFrame)
		{
			if (done || owner.destroyed) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame == Host.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is WWW www) return www.isDone;
			if (wait is Coroutine co) return co.done;
			return true;
		}

		internal void Step()
		{
			frame = Host.frameCount;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Host.Error(e); break; }
				if (!more) { stack.Pop(); continue; }
				wait = top.Current;
				if (wait is IEnumerator nested) { stack.Push(nested); continue; }
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}
}
