// Stand-in for the Unity player's frame loop (Unity is not rebuilt): the host builds the scene, then runs frames.
// A frame advances Time.time by 1/60 s and runs each live script's Start (once) and Update, then due Invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public string method;
			public float wake;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static int frame;

		public static void Frame()
		{
			frame++;
			Time.time = frame / 60f;
			MonoBehaviour[] live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.Live).ToArray();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.Live)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in live)
				if (b.Live) b.Call("Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && Time.time + 0.0001f >= r.wake) Resume(r);
			Input.pressed = KeyCode.None;
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * 60); n > 0 && !Application.quitRequested; n--) Frame();
		}

		// Ends the scene: every object is gone, the clock and the host's flags start again.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) g.Kill();
			routines.Clear();
			frame = 0;
			Time.time = 0;
			Input.pressed = KeyCode.None;
			Application.quitRequested = false;
		}

		// A script's exception is printed and the frame goes on, as in Unity.
		public static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Console.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
		}

		internal static void Resume(Routine r)
		{
			if (r.method != null)
			{
				routines.Remove(r);
				r.owner.Call(r.method);
				return;
			}
			bool more = false;
			Guard(() => more = r.it.MoveNext());
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds w = r.it.Current as WaitForSeconds;
			r.wake = Time.time + (w != null ? w.seconds : 0.001f);
		}

		internal static void Stop(Component owner)
		{
			routines.RemoveAll(r => r.owner == owner);
		}
	}
}
