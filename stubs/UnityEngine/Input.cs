// Stand-in for the Unity engine's Input, written for this game's headless build: there is no device, so the start feeds
// touches, the mouse and keys (SetTouches, SetMouse, SetKey, stand-in only); the Down/Up flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Return = 13, Pause = 19, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303 }

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static bool s_mouseHeld, s_mouseDown, s_mouseUp;

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

		// the arrow keys or wasd
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			return 0f;
		}

		// stand-in only: the device's feed, read during the next frame
		public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }

		public static void SetKey(KeyCode key, bool held)
		{
			if (!held)
				s_held.Remove(key);
			else if (s_held.Add(key))
				s_down.Add(key);
		}

		public static void SetMouse(Vector3 position, bool held)
		{
			mousePosition = position;
			s_mouseDown |= held && !s_mouseHeld;
			s_mouseUp |= !held && s_mouseHeld;
			s_mouseHeld = held;
		}

		// end of frame: Down/Up flags clear; ended touches go, the others stay as stationary
		internal static void EndFrame()
		{
			s_down.Clear();
			s_mouseDown = s_mouseUp = false;
			List<Touch> left = new List<Touch>();
			foreach (Touch t in s_touches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				{
					Touch held = t;
					held.phase = TouchPhase.Stationary;
					held.deltaPosition = Vector2.zero;
					left.Add(held);
				}
			s_touches = left.ToArray();
		}

		internal static void Reset()
		{
			s_held.Clear();
			EndFrame();
			s_touches = new Touch[0];
			s_mouseHeld = false;
			mousePosition = Vector3.zero;
		}
	}
}
