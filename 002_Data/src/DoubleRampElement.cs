/*
 * Path element for double ramps; its BuildDoubleRamp is created from this GameObject on first
 * request or on an explicit reload.
 */
using UnityEngine;

[RequireComponent(typeof(GenericParts))]
public class DoubleRampElement : PathElement
{
    private BuildDoubleRamp m_buildDoubleRamp;

    public BuildDoubleRamp GetBuildElement() {
        if (m_buildDoubleRamp == null) {
            LoadBuildElementFromScene();
        }
		
        return m_buildDoubleRamp;
    }

    public void LoadBuildElementFromScene() {
        m_buildDoubleRamp = new BuildDoubleRamp();
        m_buildDoubleRamp.LoadFromScene(gameObject);
    }
}
