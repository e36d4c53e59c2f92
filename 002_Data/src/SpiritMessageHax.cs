/*
 * Debug overlay that steps a SpiritGateMessageGenerator through its messages with the arrow keys
 * and shows editable timing and scale fields for the chosen one. Arrow presses change the
 * generator's forced index, regenerate the message and copy its values into string fields. OnGUI
 * draws those fields while a message is forced, and Apply Changes parses them back into the
 * message and regenerates it. Right Shift replays the current message without touching the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class SpiritMessageHax : MonoBehaviour {

	public GUIStyle haxStyle, boxStyle;
	
	private SpiritGateMessageGenerator m_messageGenerator;
	
	/// <summary>
	/// Text buffers edited by the overlay, keyed by line index for the current message; they are
	/// parsed only on Apply.
	/// </summary>
	private string lineInterval;
	private Dictionary<int, string> extraDelays, scales;
	
	
	void Awake ()
	{
		m_messageGenerator = GetComponent<SpiritGateMessageGenerator>();
		
		lineInterval = string.Empty;
		extraDelays = new Dictionary<int, string>();
		scales = new Dictionary<int, string>();
	}
	
	void Update ()
	{
		// Starting from -1 (nothing forced), Down selects message 0 and Up is clamped to 0.
		int newIndex = m_messageGenerator.forceMessageIndex;
		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			newIndex++;
			// Clamps to the last message: with 5 messages, index 4 stays 4.
			if(newIndex >= m_messageGenerator.messages.Length - 1)
			{
				newIndex = m_messageGenerator.messages.Length - 1;
			}
			m_messageGenerator.forceMessageIndex = newIndex;
			m_messageGenerator.GenerateMessage();
			// Refreshes the buffers so OnGUI finds a key for every line of the newly selected
			// message.
			UpdateProperties();
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			newIndex--;
			if(newIndex < 0)
			{
				newIndex = 0;
			}
			m_messageGenerator.forceMessageIndex = newIndex;
			m_messageGenerator.GenerateMessage();
			UpdateProperties();
		}
		
		if(Input.GetKeyDown(KeyCode.RightShift))
		{
			m_messageGenerator.GenerateMessage();
		}
	}
	
	private void UpdateProperties()
	{
		// Cleared first because Add throws on a key that already exists.
		extraDelays.Clear();
		scales.Clear();
		
		lineInterval = m_messageGenerator.globalLineInterval.ToString();
		
		SpiritGateMessage message = m_messageGenerator.messages[m_messageGenerator.forceMessageIndex];
		for(int i = 0; i < message.messageLines.Length; i++)
		{
			SpiritGateMessageLine line = message.messageLines[i];
			extraDelays.Add(i, line.extraDelay.ToString());
			scales.Add(i, line.scale.ToString());
		}
	}
	
	private void ApplyProperties()
	{
		m_messageGenerator.globalLineInterval = GlobalFunctions.ConvertStringToFloat(lineInterval, System.Globalization.CultureInfo.CurrentCulture);
		
		SpiritGateMessage message = m_messageGenerator.messages[m_messageGenerator.forceMessageIndex];
		for(int i = 0; i < message.messageLines.Length; i++)
		{
			SpiritGateMessageLine line = message.messageLines[i];
			line.extraDelay = GlobalFunctions.ConvertStringToFloat(extraDelays[i], System.Globalization.CultureInfo.CurrentCulture);
			line.scale = GlobalFunctions.ConvertStringToFloat(scales[i], System.Globalization.CultureInfo.CurrentCulture);
		}
		
		m_messageGenerator.GenerateMessage();
	}
	
	private void OnGUI()
	{
		// -1 means no forced message, so the overlay stays hidden.
		if(m_messageGenerator.forceMessageIndex == -1)
			return;
		
		GUILayout.BeginArea(new Rect(15, Screen.height - 200, Screen.width - 15, 200));
		int index = m_messageGenerator.forceMessageIndex;
		SpiritGateMessage message = m_messageGenerator.messages[index];
		if(extraDelays.Count != message.messageLines.Length)
		{
			UpdateProperties();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("MESSAGE #" + (index + 1), haxStyle);
		GUILayout.Space(Screen.width - 250);
		if(GUILayout.Button("Apply Changes"))
		{
			ApplyProperties();
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginArea(new Rect(0, 17, 150, 30));
		GUILayout.BeginHorizontal();
		GUILayout.Label("Line Interval:", haxStyle);
		lineInterval = GUILayout.TextArea(lineInterval, boxStyle);
		GUILayout.Label("seconds", haxStyle);
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		GUILayout.BeginVertical();
		for(int i = 0; i < message.messageLines.Length; i++)
		{
			GUILayout.BeginArea(new Rect(0, 40 + 17 * i, Screen.width, 30));
			GUILayout.BeginHorizontal();
			SpiritGateMessageLine line = message.messageLines[i];
			GUILayout.Label("Line " + (i+1) + " | Extra Delay: ", haxStyle);
			extraDelays[i] = GUILayout.TextArea(extraDelays[i], boxStyle);
			GUILayout.Label(" | Scale: ", haxStyle);
			scales[i] = GUILayout.TextArea(scales[i], boxStyle);
			GUILayout.Label(" | Text: " + line.text, haxStyle);
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}
}
