/*
 * Builder for a sky segment whose width is read from the scene's SkySegment on load and can be
 * changed later through Resize.
 */
using UnityEngine;

public class BuildSkySegment : GenericBuildSegment
{
    public static float PART_SIZE = 12.5f;
	
	
	public BuildSkySegment(string name) : base(PART_SIZE) {
	}

    protected float m_size;
    
    public override float GetSize() {
        return m_size;
    }

    public void Resize(float newSize) {
        m_size = newSize;
    }

    public override string LoadFromScene(GameObject parent) {
        base.LoadFromScene(parent);

        m_size = m_parent.GetComponent<SkySegment>().segmentWidth;

        return m_parent.gameObject.name;
    }

    /// <summary>
    /// Sky elements always get a plain PathElement in sky mode, whatever their name.
    /// </summary>
    protected override void AddPathComponent(GameObject go) {
        go.AddComponent<PathElement>().isSkySegment = true;
    }
}
