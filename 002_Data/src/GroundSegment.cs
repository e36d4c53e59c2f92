/*
 * Scene component for a ground segment that builds its BuildGroundSegment through the factory for
 * its map type.
 */
using UnityEngine;

public class GroundSegment : GenericSegment {
	
	protected BuildGroundSegment m_buildSegment;
	
	// Maptype selected
	protected MapType mapType;

	#region setParams
	/// <summary>
	/// Loads the build segment on first use; a size of 0 is reported as a width of 300.
	/// </summary>
	public override float segmentWidth { 
		get {
			if (m_buildSegment == null) {
				LoadBuildElementFromScene();
			}
			if(m_buildSegment.GetSize() == 0) {
				return 300;
			} else {
				return m_buildSegment.GetSize();
			}
		}
	}

	public MapType GetMapType() {
		return mapType;
	}
	#endregion
	
	#region BuildElementFunctions
	public override BuildElement GetBuildElement() {
		return GetBuildSegment ();
	}

	public BuildGroundSegment GetBuildSegment() {
		return m_buildSegment;
	}

	public override void LoadBuildElementFromScene() {
		// The factory falls back to HEART if mapType holds no listed value.
		m_buildSegment = BuildSegmentFactory.CreateBuildSegment (mapType, "test");
		m_buildSegment.LoadFromScene(gameObject);
	}
	#endregion
}
