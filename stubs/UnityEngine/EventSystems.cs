// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, input modules, event data), written for this game's
// headless build. There is no pointer raycasting: the start presses buttons itself. The EventSystem keeps the
// selected object, and the last enabled one is EventSystem.current, as in Unity.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		[System.NonSerialized] GameObject m_selected;

		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get { return m_selected; } }
		// no select/deselect handlers run here, so a selection is never in progress
		public bool alreadySelecting { get { return false; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { m_selected = selected; }

		void OnEnable() { current = this; }
		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public class StandaloneInputModule : BaseInputModule
	{
	}

	public class TouchInputModule : BaseInputModule
	{
	}
}
