/*
 * Picks UI input modules at start: with useControllers fixed to false, standalone and touch input
 * are enabled and the InControl module is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using InControl;

public class UIRoot : MonoBehaviour
{
	public StandaloneInputModule standaloneInputModule;
	public TouchInputModule touchInputModule;
	public InControlInputModule inControlInputModule;

	void Start()
	{
		bool useControllers = false;
		
		standaloneInputModule.enabled = !useControllers;
		touchInputModule.enabled = !useControllers;
		inControlInputModule.enabled = useControllers;
	}
}
