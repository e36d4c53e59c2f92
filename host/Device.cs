// The device's stand-in: plays commands as touches, button presses, keys held and time, and prints what the screen shows
// (the renderer's stand-in: the active panels with their texts, toggles and the buttons that can be pressed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
				case "set": Console.WriteLine(Set(arg) ? "set " + arg : "no field " + arg); break;
				case "hold": Hold(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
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

	// holds a key (its KeyCode's name: LeftArrow, A, ...) for the given seconds
	public static void Hold(string key, float seconds)
	{
		KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
		Input.SetKey(code, true);
		Wait(seconds);
		Input.SetKey(code, false);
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
	// the game's screens that are shown: the newest first, as the top of the screen
	static List<newMenuScript> Shown()
	{
		List<newMenuScript> shown = new List<newMenuScript>();
		foreach (newMenuScript panel in UnityEngine.Object.FindObjectsOfType<newMenuScript>())
			if (panel.isActiveAndEnabled && !(panel is mainUI) && !(panel is ingameUI) && panel.transform.root.GetComponent<newUIManager>() != null)
				shown.Add(panel);
		shown.Reverse();
		return shown;
	}

	// a press reaches a control that is shown and interactable, and not under what covers the screen: the modals shown (in
	// a run they are banners the run goes on under) and the purchase lock
	static bool Pressable(Selectable control)
	{
		if (!control.isActiveAndEnabled || !control.interactable || (control is Button && ((Button)control).onClick.ListenerCount == 0))
			return false;
		List<Transform> covers = new List<Transform>();
		if (GameLogic.GetInstance().gameState != GameLogic.GameState.GAME)
			foreach (ModalView modal in (List<ModalView>)SceneBuilder.Get(UnityEngine.Object.FindObjectOfType<ModalQueue>(), "m_modalsShown"))
				if (modal.gameObject.activeInHierarchy)
					covers.Add(modal.transform);
		foreach (IAPScreenLock screenLock in UnityEngine.Object.FindObjectsOfType<IAPScreenLock>())
			if (screenLock.background.activeInHierarchy)
				covers.Add(screenLock.transform);
		for (Transform t = control.transform; t != null; t = t.parent)
			if (covers.Contains(t))
				return true;
		return covers.Count == 0;
	}

	// presses the button of that name, or flips the toggle (or sets it to the state given after its name)
	public static bool Click(string name)
	{
		foreach (GUI.Control control in GUI.Drawn)
			if (control.button && GuiName(control) == name)
			{
				GUI.Press(control);
				Engine.RunFrame(FrameTime);
				return true;
			}
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (b.name == name && Pressable(b))
			{
				b.onClick.Invoke();
				return true;
			}
		string[] words = name.Split(' ');
		foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
			if (toggle.name == words[0] && Pressable(toggle))
			{
				toggle.isOn = words.Length > 1 ? bool.Parse(words[1]) : !toggle.isOn;
				return true;
			}
		return false;
	}

	// sets the OnGUI slider, toggle or text field named at the start of the line to the value after its name
	public static bool Set(string line)
	{
		foreach (GUI.Control field in GUI.Drawn.Where(c => c.value != null))
		{
			string name = GuiName(field);
			if ((line + " ").StartsWith(name + " "))
			{
				GUI.Set(field, Convert.ChangeType(line.Substring(name.Length).Trim(), field.value.GetType(), CultureInfo.InvariantCulture));
				Engine.RunFrame(FrameTime);
				return true;
			}
		}
		return false;
	}

	public static string Screen()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (newMenuScript panel in Shown())
		{
			List<string> lines = new List<string>();
			foreach (Text text in panel.GetComponentsInChildren<Text>())
				if (text.enabled && !string.IsNullOrEmpty(text.text))
					lines.Add("  " + text.name + ": " + text.text.Replace("\n", " / ") + "\n");
			List<string> toggles = new List<string>(), buttons = new List<string>();
			foreach (Toggle toggle in panel.GetComponentsInChildren<Toggle>())
				if (Pressable(toggle))
					toggles.Add(toggle.name + (toggle.isOn ? " on" : " off"));
			foreach (Button b in panel.GetComponentsInChildren<Button>())
				if (Pressable(b))
					buttons.Add(b.name);
			if (toggles.Count > 0)
				lines.Add("  toggles: " + string.Join(", ", toggles) + "\n");
			if (buttons.Count > 0)
				lines.Add("  buttons: " + string.Join(", ", buttons.Distinct()) + "\n");
			// a panel showing nothing is not seen
			if (lines.Count > 0)
				sb.Append("[").Append(panel.GetType().Name).Append("]\n").Append(string.Concat(lines));
		}
		if (GUI.Drawn.Count > 0)
		{
			// the labels, a line a row
			sb.Append("[OnGUI]");
			float? y = null;
			foreach (GUI.Control control in GUI.Drawn)
				if (!control.button && control.value == null && !string.IsNullOrEmpty(control.text))
				{
					sb.Append(control.rect.y == y ? " " : "\n  ").Append(control.text.Trim());
					y = control.rect.y;
				}
			sb.Append("\n");
			sb.Append("  buttons: ").Append(string.Join(", ", GUI.Drawn.Where(c => c.button).Select(GuiName))).Append("\n");
			foreach (IGrouping<float, GUI.Control> row in GUI.Drawn.Where(c => c.value != null).GroupBy(c => c.rect.y))
				sb.Append("  fields: ").Append(string.Join(", ", row.Select(c => GuiName(c) + " = " + Convert.ToString(c.value, CultureInfo.InvariantCulture)))).Append("\n");
		}
		Example example = UnityEngine.Object.FindObjectOfType<Example>();
		if (example != null)
			sb.Append("cube: ").Append(example.transformExample.position).Append("\n");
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

	// an OnGUI button by its label, a slider, toggle or text field by its place in its row (1, 2, ...), after the row's label
	// where there is one: the nearest on the left of the button or of the row's first field ("Save All: 1", "Int Array: 2")
	static string GuiName(GUI.Control control)
	{
		IEnumerable<GUI.Control> fields = GUI.Drawn.Where(c => c.value != null && c.rect.y == control.rect.y);
		float x = control.button ? control.rect.x : fields.Min(c => c.rect.x), y = control.rect.y + control.rect.height / 2f;
		GUI.Control? row = null;
		foreach (GUI.Control c in GUI.Drawn)
			if (!c.button && c.value == null && c.rect.y <= y && y < c.rect.y + c.rect.height && c.rect.x < x && (row == null || c.rect.x > row.Value.rect.x))
				row = c;
		string name = control.button ? control.text : (fields.Count(c => c.rect.x < control.rect.x) + 1).ToString();
		return row == null ? name : row.Value.text.Trim() + " " + name;
	}
	#endregion
}
