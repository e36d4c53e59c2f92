/*
 * Stand-in for the InControl game-controller plug-in, written for this game's headless build from its
 * callers (UISelectGraph, UIRoot). No controller is ever attached here: the active device is one whose
 * buttons are never pressed, and the input module does nothing beyond being a UI input module.
 */
using UnityEngine.EventSystems;

namespace InControl
{
	public class InputControl
	{
		public bool WasPressed { get; internal set; }
	}

	public class InputDevice
	{
		public readonly InputControl DPadUp = new InputControl();
		public readonly InputControl DPadDown = new InputControl();
		public readonly InputControl DPadLeft = new InputControl();
		public readonly InputControl DPadRight = new InputControl();
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly InputControl Action3 = new InputControl();
	}

	public static class InputManager
	{
		static readonly InputDevice s_none = new InputDevice();

		public static InputDevice ActiveDevice { get { return s_none; } }
	}

	public class InControlInputModule : BaseInputModule
	{
	}
}
