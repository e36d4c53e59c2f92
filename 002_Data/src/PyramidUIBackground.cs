/*
 * Copies the serialized liquid animation into a static on awake so GetPyramidLiquid can hand it
 * out; it returns null until then.
 */
using UnityEngine;

public class PyramidUIBackground : UIBackgroundScene {
	[SerializeField] private PyramidLiquidAnimation liquid;
	private static PyramidLiquidAnimation m_liquid; 	// to avoid calling Instance every frame

	public static PyramidLiquidAnimation GetPyramidLiquid() {
		return m_liquid;
	}

	protected override void OnAwake() {
		m_liquid = liquid;
	}
}
