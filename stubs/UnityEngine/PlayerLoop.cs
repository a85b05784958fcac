// Stand-in for Unity's player loop: one call of Frame() is one frame (time, Start, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		// the project's Script Execution Order: scripts of a type listed here run by its number, the others at 0, in the order they woke
		public static Dictionary<System.Type, int> executionOrder = new Dictionary<System.Type, int>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> endOfFrame = new List<Coroutine>();

		public static void Frame() { Frame(1f / 30f); }
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.frameCount++;
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour b in Live())
			{
				if (!b.started) { b.started = true; b.Call("Start"); }
			}
			foreach (MonoBehaviour b in Live()) if (b.started) b.Call("Update");
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed) continue;
				foreach (Coroutine c in b.coroutines.ToArray()) Resume(c);
			}
			foreach (MonoBehaviour b in Live()) if (b.started) b.Call("LateUpdate");
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Live()) if (b.started) b.Call("OnGUI");
			GUI.clicks.Clear();
			foreach (Coroutine c in endOfFrame.ToArray()) { c.endOfFrame = false; Step(c); }
			endOfFrame.Clear();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value <= Time.time) { destroyQueue.Remove(d); d.Key.DestroyNow(); }
			}
			TouchScreenKeyboard.EndOfFrame();
			Input.NextFrame();
		}

		static List<MonoBehaviour> Live()
		{
			return behaviours.Where(b => !b.destroyed && b.enabledSelf && b.gameObject.activeInHierarchy).OrderBy(b => executionOrder.ContainsKey(b.GetType()) ? executionOrder[b.GetType()] : 0).ToList();
		}

		static void Resume(Coroutine c)
		{
			if (c.done || c.endOfFrame || c.lastFrame == Time.frameCount) return;
			if (!c.owner.gameObject.activeInHierarchy) { c.done = true; c.owner.coroutines.Remove(c); return; }
			if (Time.time < c.waitUntil) return;
			if (c.waitFor is Coroutine && !((Coroutine)c.waitFor).done) return;
			if (c.waitFor is WWW && !((WWW)c.waitFor).isDone) return;
			c.waitFor = null;
			Step(c);
		}

		// Runs a coroutine to its next yield and records what it waits for.
		internal static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) { c.stack.Push((IEnumerator)current); continue; }
				if (current is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
				else if (current is WaitForEndOfFrame) { c.endOfFrame = true; endOfFrame.Add(c); }
				else if (current is Coroutine || current is WWW) c.waitFor = current;
				return;
			}
		}

		// Removes every object and the script order, for a fresh scene in tests.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) go.DestroyNow();
			behaviours.Clear();
			executionOrder.Clear();
			destroyQueue.Clear();
			endOfFrame.Clear();
			Input.touchList.Clear();
			GUI.clicks.Clear();
			GUI.typed.Clear();
			TouchScreenKeyboard.current = null;
		}
	}

	public static partial class Input
	{
		// What the host does: a finger goes down, moves, and is lifted at a screen position; each holds until the next frame.
		public static void TouchDown(int finger, float x, float y) { SetTouch(finger, new Vector2(x, y), TouchPhase.Began); }
		public static void TouchMove(int finger, float x, float y) { SetTouch(finger, new Vector2(x, y), TouchPhase.Moved); }
		public static void TouchUp(int finger, float x, float y) { SetTouch(finger, new Vector2(x, y), TouchPhase.Ended); }
		static void SetTouch(int finger, Vector2 p, TouchPhase phase)
		{
			int i = touchList.FindIndex(t => t.fingerId == finger);
			Touch touch = i >= 0 ? touchList[i] : new Touch();
			touch.deltaPosition = i >= 0 ? p - touch.position : Vector2.zero;
			touch.fingerId = finger;
			touch.position = p;
			touch.phase = phase;
			// tapCount is fixed at 1 in this stub, unlike Unity, which counts successive quick
			// taps of the same finger.
			touch.tapCount = 1;
			if (i >= 0) touchList[i] = touch; else touchList.Add(touch);
			if (finger != 0) return;
			mousePosition = p;
			mouseDown[0] = phase == TouchPhase.Began;
			mouseUp[0] = phase == TouchPhase.Ended;
			mouseButton[0] = phase != TouchPhase.Ended;
		}
		internal static void NextFrame()
		{
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
			mouseDown[0] = mouseUp[0] = false;
		}
	}
}
