// Engine stand-in (UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation, WWW):
// coroutines and Invoke, advanced by the frame loop (Host.Step) through the Scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits the given seconds of scaled time (so it waits while Time.timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes at the end of the frame, after LateUpdate and the frame's destroys.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}

	/// <summary>A level load started by Application.LoadLevelAsync (or an operation that is already done).</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool _isDone;
		internal float _progress;

		public bool isDone { get { return _isDone; } }
		public float progress { get { return _progress; } }
	}

	/// <summary>Local files (file:// URLs or paths) are done at once (their bytes are not read: no caller reads them);
	/// this stand-in has no network, so any other URL ends with an error.</summary>
	public class WWW
	{
		readonly string _url;
		readonly string _error;

		public WWW(string url)
		{
			_url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://")) _error = "Couldn't resolve host (no network in the engine stand-in)";
			else if (!File.Exists(path)) _error = "Couldn't open file " + path;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get { return _url; } }
		public bool isDone { get { return true; } }
		public string error { get { return _error; } }
		public Texture2D texture { get { return _error == null ? new Texture2D(1, 1) : null; } }

		/// <summary>Images are not decoded: the texture is left as it is.</summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
	}

	/// <summary>Runs coroutines and Invoke calls for the frame loop.</summary>
	internal static class Scheduler
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static bool inEndPass;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, name = name };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in running.ToArray())
				if (ReferenceEquals(co.owner, owner) && co.name == name) End(co);
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co)
		{
			if (co != null && ReferenceEquals(co.owner, owner)) End(co);
		}

		/// <summary>Stops every coroutine of the behaviour (destroyed, or its object deactivated).</summary>
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running.ToArray())
				if (ReferenceEquals(co.owner, owner)) End(co);
		}

		static void End(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Host.Report(e); End(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { End(co); ResumeWaiters(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				if (y is WaitForEndOfFrame) co.frame = Time.frameCount + (Host.inFrame && !inEndPass ? 0 : 1);
				else co.frame = Time.frameCount + 1;
				if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		/// <summary>A coroutine that yielded this one resumes as soon as it ends.</summary>
		static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine w in running.ToArray())
				if (!w.done && ReferenceEquals(w.wait, finished) && Time.frameCount >= w.frame) Advance(w);
		}

		static bool Ready(Coroutine co, bool endPass)
		{
			object w = co.wait;
			if (Time.frameCount < co.frame) return false;
			if (w is WaitForEndOfFrame) return endPass;
			if (endPass) return false;
			if (w is WaitForSeconds) return Time.time + 1e-5f >= co.until;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		/// <summary>After Update: due Invoke calls, then coroutines waiting on null, seconds, other coroutines, loads, WWW.</summary>
		internal static void UpdatePass()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time + 1e-5f < inv.due || !invokes.Contains(inv)) continue;
				if (inv.rate >= 0f) inv.due += inv.rate;
				else invokes.Remove(inv);
				inv.owner.Message(inv.method);
			}
			Pass(false);
		}

		/// <summary>At the end of the frame: coroutines waiting on WaitForEndOfFrame.</summary>
		internal static void EndOfFramePass()
		{
			inEndPass = true;
			try { Pass(true); }
			finally { inEndPass = false; }
		}

		static void Pass(bool endPass)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { End(co); continue; }
				if (Ready(co, endPass)) Advance(co);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void Reset()
		{
			running.Clear();
			invokes.Clear();
			inEndPass = false;
		}
	}
}
