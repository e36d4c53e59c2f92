/*
 * Gives menu code per-frame checks for the four directions, select, pause and menu. Each check is
 * true on the frame that either the matching button on InControl's active device or the matching
 * keyboard key goes down.
 */
using InControl;
using UnityEngine;

public class UISelectGraph : MonoBehaviour
{
	public UISelectGraph()
	{
	}
	
	public bool LeftPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		// Controller and keyboard are ORed, so either one triggers; holding the button gives true
		// only on the first frame.
		return inputDevice.DPadLeft.WasPressed || Input.GetKeyDown(KeyCode.LeftArrow);
	}
	
	public bool RightPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.DPadRight.WasPressed || Input.GetKeyDown(KeyCode.RightArrow);
	}
	
	public bool DownPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.DPadDown.WasPressed || Input.GetKeyDown(KeyCode.DownArrow);
	}
	
	public bool UpPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.DPadUp.WasPressed || Input.GetKeyDown(KeyCode.UpArrow);
	}
	
	public bool SelectPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.Action1.WasPressed || Input.GetKeyDown(KeyCode.Space);
	}

	public bool PausePlayPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.Action3.WasPressed || Input.GetKeyDown(KeyCode.Pause);
	}

	public bool MenuPressed()
	{
		var inputDevice = InControl.InputManager.ActiveDevice;
		return inputDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Return);
	}
}
