// The device's stand-in: plays commands as touches, button presses and time, and prints what the screen shows
// (the renderer's stand-in: the active panels with their texts and buttons).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Device
{
	public const float FrameTime = 1f / 30f;
	static int s_fingerId;

	// runs frames for the given seconds of real time
	public static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameTime)
			Engine.RunFrame(FrameTime);
	}

	public static bool Command(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
		try
		{
			switch (words[0].ToLowerInvariant())
			{
				case "click": Console.WriteLine(Click(arg) ? "clicked " + arg : "no button " + arg); break;
				case "swipe": Swipe(arg); break;
				case "tap": for (int i = 0, n = arg == null ? 1 : int.Parse(arg); i < n; i++) Tap(); break;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "screen": Console.Write(Screen()); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e);
		}
		Engine.RunFrame(FrameTime);
		return true;
	}

	// the app going to the background, then exit
	public static void Quit()
	{
		Engine.ApplicationPause(true);
		Engine.RunFrame(FrameTime);
	}

	#region Touches
	static Vector2 Centre { get { return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); } }

	static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
	{
		Input.SetTouches(new Touch { fingerId = s_fingerId, phase = phase, position = position, deltaPosition = delta });
		Input.SetMouse(position, phase != TouchPhase.Ended);
		Engine.RunFrame(FrameTime);
	}

	public static void Tap()
	{
		s_fingerId++;
		Touch(TouchPhase.Began, Centre, Vector2.zero);
		Touch(TouchPhase.Ended, Centre, Vector2.zero);
		Input.SetTouches();
		Engine.RunFrame(FrameTime);
	}

	public static void Swipe(string direction)
	{
		Vector2 dir;
		switch (direction)
		{
			case "left": dir = new Vector2(-1f, 0f); break;
			case "right": dir = new Vector2(1f, 0f); break;
			case "up": dir = new Vector2(0f, 1f); break;
			case "down": dir = new Vector2(0f, -1f); break;
			default: Console.WriteLine("swipe left|right|up|down"); return;
		}
		s_fingerId++;
		Vector2 step = dir * (UnityEngine.Screen.width / 8f);
		Vector2 position = Centre;
		Touch(TouchPhase.Began, position, Vector2.zero);
		for (int i = 0; i < 3; i++)
		{
			position += step;
			Touch(TouchPhase.Moved, position, step);
		}
		Touch(TouchPhase.Ended, position, Vector2.zero);
		Input.SetTouches();
		Engine.RunFrame(FrameTime);
	}
	#endregion

	#region Screen
	// the game's scripts under the UI that are shown: the newest first, as the top of the screen
	static List<MonoBehaviour> Shown()
	{
		List<MonoBehaviour> shown = new List<MonoBehaviour>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (mb.GetType().Assembly == typeof(GameLogic).Assembly && mb.isActiveAndEnabled && mb.transform.root.GetComponent<newUIManager>() != null)
				shown.Add(mb);
		shown.Reverse();
		return shown;
	}

	static readonly HashSet<string> s_notButtons = new HashSet<string> { "Init", "Finish", "IsActive", "Show", "Hide", "SwipeUp",
		"SwipeDown", "SwipeLeft", "SwipeRight", "SubmitPressed", "MenuPressed", "RegisterEvents", "UnregisterEvents", "OnGUI",
		"Initialize", "Startup", "PanelStartup", "ExecuteOnHide", "CompareTo", "SelectState" };

	static IEnumerable<MethodInfo> Buttons(MonoBehaviour mb)
	{
		for (Type t = mb.GetType(); t != typeof(MonoBehaviour) && t != typeof(newMenuScript) && t != typeof(ModalView); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] p = m.GetParameters();
				if (!m.IsSpecialName && !s_notButtons.Contains(m.Name) && !m.Name.StartsWith("Get") && !m.Name.StartsWith("Set")
					&& (p.Length == 0 || (p.Length == 1 && p[0].ParameterType == typeof(bool))))
					yield return m;
			}
	}

	public static bool Click(string name)
	{
		string[] words = name.Split(' ');
		string target = words[0];
		object[] args = words.Length > 1 ? new object[] { bool.Parse(words[1]) } : new object[0];
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (b.isActiveAndEnabled && b.name == target && b.onClick.ListenerCount > 0)
			{
				b.onClick.Invoke();
				return true;
			}
		foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
			if (toggle.isActiveAndEnabled && toggle.name == target)
			{
				toggle.isOn = !toggle.isOn;
				return true;
			}
		string type = target.Contains('.') ? target.Substring(0, target.IndexOf('.')) : null;
		string method = type != null ? target.Substring(type.Length + 1) : target;
		foreach (MonoBehaviour mb in Shown())
			if (type == null || mb.GetType().Name == type || mb.name == type)
				foreach (MethodInfo m in Buttons(mb))
					if (m.Name == method && m.GetParameters().Length == args.Length)
					{
						m.Invoke(mb, args);
						return true;
					}
		return false;
	}

	public static string Screen()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		List<MonoBehaviour> shown = Shown();
		foreach (MonoBehaviour panel in shown)
		{
			if (!(panel is newMenuScript) || panel is mainUI || panel is ingameUI)
				continue;
			sb.Append("[").Append(panel.GetType().Name).Append("]\n");
			foreach (Text text in panel.GetComponentsInChildren<Text>())
				if (!string.IsNullOrEmpty(text.text))
					sb.Append("  ").Append(text.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append("\n");
			List<string> buttons = new List<string>();
			foreach (MonoBehaviour part in panel.GetComponentsInChildren<MonoBehaviour>())
				if (part.GetType().Assembly == typeof(GameLogic).Assembly && (part == panel || !(part is newMenuScript)))
					foreach (MethodInfo m in Buttons(part))
						buttons.Add((part == panel ? "" : part.GetType().Name + ".") + m.Name + (m.GetParameters().Length == 1 ? " true|false" : ""));
			foreach (Button b in panel.GetComponentsInChildren<Button>())
				if (b.onClick.ListenerCount > 0)
					buttons.Add(b.name);
			if (buttons.Count > 0)
				sb.Append("  buttons: ").Append(string.Join(", ", buttons.Distinct())).Append("\n");
		}
		GameLogic gl = GameLogic.GetInstance();
		if (gl != null && gl.playerInfo != null)
			sb.Append("state: ").Append(gl.gameState).Append("\n");
		sb.Append(Track());
		return sb.ToString();
	}

	static readonly string[] s_lanes = { "left rail", "left", "centre", "right", "right rail" };

	// in a run, what the player would see of the track: the player's lane (and the power-ups on, as the HUD's icons), and
	// in each lane the nearest objects ahead (their pool key and the distance to their front)
	static string Track()
	{
		GameLogic gl = GameLogic.GetInstance();
		if (gl == null || gl.playerInfo == null || gl.gameState != GameLogic.GameState.GAME)
			return "";
		Vector3 player = gl.playerInfo.Position;
		System.Text.StringBuilder sb = new System.Text.StringBuilder("track: lane ").Append(s_lanes[(int)gl.playerInfo.currentLane + 2])
			.Append(", height ").Append(player.y.ToString("0.#", CultureInfo.InvariantCulture));
		IEnumerable<string> powerUps = gl.stateMachine.GetActiveStates().Where(t => typeof(StatePW).IsAssignableFrom(t)).Select(t => t.Name.Substring(5));
		if (powerUps.Any())
			sb.Append(", power-ups ").Append(string.Join(" ", powerUps));
		sb.Append("\n");
		for (int lane = -2; lane <= 2; lane++)
		{
			float x = lane * 2f;
			IEnumerable<string> ahead = UnityEngine.Object.FindObjectsOfType<Visibility>()
				.Select(v => (v, collider: v.GetComponent<Collider>()))
				.Where(o => o.collider != null && o.collider.enabled && !o.v.CompareTag("Floor"))
				.Select(o => (key: o.v.name.ToUpper().Replace("(CLONE)", ""), box: o.collider.bounds))
				.Where(o => o.box.max.z > player.z && o.box.min.z < player.z + 100f && o.box.min.x < x + 0.5f && o.box.max.x > x - 0.5f)
				.OrderBy(o => o.box.min.z).Take(3).Select(o => o.key + " " + Mathf.Max(0f, o.box.min.z - player.z).ToString("0", CultureInfo.InvariantCulture));
			if (ahead.Any())
				sb.Append("  ").Append(s_lanes[lane + 2]).Append(": ").Append(string.Join(", ", ahead)).Append("\n");
		}
		return sb.ToString();
	}
	#endregion
}
