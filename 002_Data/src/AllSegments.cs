/*
 * Holds prefab references set in the Inspector: a list of ordinary segments plus one prefab each
 * for the double, hole, super jump and hole start or end pieces. Its getters return those prefabs'
 * object names, and getNameAtIndex takes an index from 0 to getCount() minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllSegments : PSBehaviour {
    public List<GameObject> m_segments;
	
	public GameObject m_lowDoubleSegment;
	public GameObject m_highDoubleSegment;
	public GameObject m_startHole;
	public GameObject m_hole;
	public GameObject m_endHole;
	public GameObject m_superJump;

    public string getNameAtIndex(int index) {
        return m_segments[index].name;
    }

    public int getCount() {
        return m_segments.Count;
    }
	
	public string GetLowDoubleSegmentName() {
		return m_lowDoubleSegment.name;
	}

	public string GetHighDoubleSegmentName() {
		return m_highDoubleSegment.name;
	}
	
	public string GetNameHole() {
		return m_hole.name;
	}

	public string GetNameStartHole() {
		return m_startHole.name;
	}
	
	public string GetNameEndHole() {
		return m_endHole.name;
	}
	
	public string GetSuperJumpName() {
		return m_superJump.name;
	}
}
