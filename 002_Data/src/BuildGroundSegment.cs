/*
 * Editor-side builder for a ground segment: parts are instantiated from prefabs or Resources under
 * "BuildingTool/<map type>/" and parented to the segment object, and the GameObjects that carry
 * SegmentPart are tracked in m_segments. Hole and super jump parts come in begin/end pairs, so
 * m_currentJump and m_currentSuperJump hold the open BirdJump or SuperJump between calls.
 * StartHole or NewPart(HOLE_BEGIN) must come before HOLE_BIRD/HOLE_END parts, and StartSuperJump
 * before EndSuperJump. Removing parts rewinds that state, and removing the first part slides
 * everything left under the segment back along z.
 */
using UnityEngine;

public abstract class BuildGroundSegment : GenericBuildSegment {
	public BuildGroundSegment(string name) : base(PART_SIZE) {
	}
	
	/// <summary>
	/// Length of one standard part along z; it is passed up as the base part size.
	/// </summary>
	public static float PART_SIZE = 12.5f;
	
	/// <summary>
	/// Set by each map-specific subclass constructor; CreatePart uses it to build the Resources
	/// folder path.
	/// </summary>
	protected MapType m_mapType;
	
	/// <summary>
	/// Non-null only while a super jump is open, from StartSuperJump until EndSuperJump or a
	/// removal that rewinds past it.
	/// </summary>
	private SuperJump m_currentSuperJump;
	
	/// <summary>
	/// Non-null only while a hole is open, from its begin part until its HOLE_END part.
	/// </summary>
	private BirdJump m_currentJump;

	/// <summary>
	/// After the base load, every direct child that has a SegmentPart component is appended to
	/// m_segments in hierarchy order, so index 0 is the first part.
	/// </summary>
	public override string LoadFromScene(GameObject parent) {
		string str = base.LoadFromScene (parent);
		m_parent = parent.gameObject;

		foreach (Transform child in m_parent.transform) {
			if(child.GetComponent<SegmentPart>()!=null) {
				m_segments.Add(child.gameObject);
			}
		}

		return str;
	}

	public int GetDificulty() {
		return m_parent.GetComponent<GroundSegment> ().difficulty;
	}

    public virtual void NewPart(SegmentPartType type, GameObject prefab=null) {
        GameObject newPart = CreatePart(type, prefab);
		// Build parts are locked against editing in the Inspector.
		newPart.hideFlags = HideFlags.NotEditable;

		// Removes the GroundSegment component the prefab carries, so the new part is not a segment
		// of its own.
		if (newPart.GetComponent<GroundSegment> ()) {
					GameObject.DestroyImmediate(newPart.GetComponent<GroundSegment>());
				}

        switch (type)
        {
            case SegmentPartType.DEFAULT:
				// Child indices are fixed by the part prefabs: a default part shows child 1, a
				// double part shows children 2 and 3.
				newPart.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case SegmentPartType.DOUBLE:
				newPart.transform.GetChild(2).gameObject.SetActive(true);
				newPart.transform.GetChild(3).gameObject.SetActive(true);
                break;
            case SegmentPartType.SUPERJUMP_BEGIN:
                break;
            case SegmentPartType.HOLE_BEGIN:
                m_currentJump = newPart.GetComponentInChildren<BirdJump>();
                break;
            case SegmentPartType.HOLE_BIRD:
                NextBird(newPart);
                break;
            case SegmentPartType.HOLE_END:
                NextBird(newPart);
                m_currentJump = null;
				newPart.transform.GetChild(1).gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only checks that a hole is open and logs an error otherwise; it does nothing else with the
    /// object.
    /// </summary>
    private void NextBird(GameObject nextGameObjectWithBird) {
        if (!m_currentJump) {
            Debug.LogError("Next bird called before start a Bird Jump.");
            return;
        }

    }

    public override void RemoveFirstPart() {
        // The type is read before the base removal, because afterwards index 0 is already the next
        // part.
        SegmentPartType lastType = SegmentPartType.DEFAULT;
        if (m_segments.Count >= 1) {
            lastType = m_segments[0].GetComponent<SegmentPart>().type;
        }

        base.RemoveFirstPart();

        // Remaining objects slide back by the removed part's length, so a removed DOUBLE moves
        // everything by -m_doubleSegmentSize; bird and hole-end parts give no shift, and if no
        // part remains the displacement stays 0.
        float displacement = 0;
        if (m_segments.Count > 0) {
            switch (lastType)
            {
                case SegmentPartType.HOLE_BIRD:
                case SegmentPartType.HOLE_END:
                    break;
                case SegmentPartType.DOUBLE:
                    displacement = -m_doubleSegmentSize;
                    break;
                case SegmentPartType.SUPERJUMP_BEGIN:
                    displacement = -m_SuperJumpSize;
                    break;
                default:
                    displacement = -m_partSize;
                    break;
            }

        }

        MoveAllObjects(displacement);
    }

    /// <summary>
    /// Moves every direct child of the segment, including grinds and hot spots as well as parts, by
    /// the same z offset.
    /// </summary>
    private void MoveAllObjects(float displacement) {
        Vector3 position;
        GameObject child;
        int childCount = m_parent.transform.childCount;

        if (childCount <= 0) {
            return;
        }

        for (int i = 0; i < childCount; i++) {
            child = m_parent.transform.GetChild(i).gameObject;
            position = child.transform.position;
            position.z += displacement;
            child.transform.position = position;
        }
    }

    public override void RemoveLastPart() {
        SegmentPartType lastType = SegmentPartType.DEFAULT;
        if (m_segments.Count >= 1) {
            lastType = m_segments[m_segments.Count - 1].GetComponent<SegmentPart>().type;
        }

        base.RemoveLastPart();

        // When the removed last part was inside a hole or ended a super jump, the open state is
        // rebuilt by scanning the remaining parts from the end.
        if (m_segments.Count > 0) {
            switch (lastType) {
                case SegmentPartType.HOLE_BIRD:
                case SegmentPartType.HOLE_END:
                    m_currentJump = FindLastBird();
                    break;

                case SegmentPartType.SUPERJUMP_END:
                    m_currentSuperJump = FindLastSuperJump();
                    break;
            }
        }
    }

    /// <summary>
    /// Copies all six prefab references onto a new GrindParts component, then initialises the grind
    /// element with either the low pair (default end, tiled grind) or the high pair.
    /// </summary>
    public virtual void CreateGrind(GrindParts parts, bool low) {
        GameObject grindObjct = new GameObject("Grind");
        GrindParts grindParts = grindObjct.AddComponent<GrindParts>();
        grindParts.m_defaultEnd = parts.m_defaultEnd;
        grindParts.m_endDeath = parts.m_endDeath;
        grindParts.m_tiledGrind = parts.m_tiledGrind;
        grindParts.m_defaultEndHigh = parts.m_defaultEndHigh;
        grindParts.m_endDeathHigh = parts.m_endDeathHigh;
        grindParts.m_tiledHighGrind = parts.m_tiledHighGrind;

        if (low) {
            grindObjct.AddComponent<GrindElement>().GetBuildElement().Init(grindParts.m_defaultEnd, grindParts.m_tiledGrind, true);
        } else {
            grindObjct.AddComponent<GrindElement>().GetBuildElement().Init(grindParts.m_defaultEndHigh, grindParts.m_tiledHighGrind, false);
        }
        
        grindObjct.transform.parent = m_parent.transform;
    }

    public virtual void StartSuperJump(GameObject prefab) {
        GameObject go = CreatePart(SegmentPartType.SUPERJUMP_BEGIN, prefab);

		if (go.GetComponent<GroundSegment> ()) {
						GameObject.DestroyImmediate(go.GetComponent<GroundSegment>());
					}

		m_currentSuperJump = go.GetComponentInChildren<SuperJump>();
    }

    public virtual void EndSuperJump(GameObject prefab) {
        if (!m_currentSuperJump) {
            Debug.LogError("EndSuperJump called before Start a super jump.");
            return;
        }

        GameObject superJumpPart = CreatePart(SegmentPartType.SUPERJUMP_END, prefab);
        
        if (superJumpPart.GetComponent<GroundSegment> ()) {
				GameObject.DestroyImmediate(superJumpPart.GetComponent<GroundSegment>());
			}

        // Each child's position is written in turn, so the position of the part's last child
        // becomes the jump's EndPosition.
        foreach (Transform element in superJumpPart.transform) {
            m_currentSuperJump.EndPosition = element.position;
        }
        
        m_currentSuperJump = null;
    }

    public virtual void StartHole(GameObject prefab) {
        GameObject begin_part = CreatePart(SegmentPartType.HOLE_BEGIN, prefab);

		if (begin_part.GetComponent<GroundSegment>()) {
			GameObject.DestroyImmediate(begin_part.GetComponent<GroundSegment>());
		}
        
		m_currentJump = begin_part.GetComponentInChildren<BirdJump>();
    }

	public bool IsSuperJump() {
		return (m_currentSuperJump != null);
	}

    public bool IsBirdJump() {
        return (m_currentJump != null);
    }

    protected GameObject CreatePart(SegmentPartType type, GameObject prefab) {
        GameObject newGameObject;

		// For HEART this gives "BuildingTool/HEART/".
		string path = "BuildingTool/" + m_mapType.ToString () + "/";
        
        switch (type) {
            case SegmentPartType.DEFAULT:
            case SegmentPartType.DOUBLE:
            case SegmentPartType.HOLE:
            case SegmentPartType.HOLE_BEGIN:
            case SegmentPartType.HOLE_END:
            case SegmentPartType.SUPERJUMP_BEGIN:
            case SegmentPartType.SUPERJUMP_END:
                newGameObject = base.CreatePart(prefab);
                break;

            // Bird parts are always loaded from Resources; the PathElement is placed on the
            // BirdJump object, which is locked, and its children are hidden from the hierarchy.
            case SegmentPartType.HOLE_BIRD:
                newGameObject = LoadAndInstantiate(path + "SegmentHoleBird");

                PathElement pathElement = newGameObject.GetComponentInChildren<BirdJump>().gameObject.AddComponent<PathElement>();
                pathElement.transform.hideFlags = HideFlags.NotEditable;
                foreach (Transform tr in pathElement.transform) {
                    tr.gameObject.hideFlags = HideFlags.HideInHierarchy;
                }
                break;
            default:
                // Fallback for any other type, for example "BuildingTool/HEART/HEARTSegmentBase"
                // on the HEART map.
                newGameObject = LoadAndInstantiate(path + m_mapType.ToString() + "SegmentBase");
                break;
        }

        return newGameObject;
    }

    /// <summary>
    /// Walks m_segments from the last entry down and returns the first BirdJump found, or null if
    /// none exists; FindLastSuperJump does the same for SuperJump.
    /// </summary>
    protected BirdJump FindLastBird() {
        BirdJump bird;
        for (int i = m_segments.Count - 1; i >= 0; --i) {
            bird = m_segments[i].GetComponentInChildren<BirdJump>();

            if (bird) {
                return bird;
            }
        }

        return null;
    }

    protected SuperJump FindLastSuperJump() {
        SuperJump superJump;
        for (int i = m_segments.Count - 1; i >= 0; --i) {
            superJump = m_segments[i].GetComponentInChildren<SuperJump>();

            if (superJump) {
                return superJump;
            }
        }

        return null;
    }

    protected GameObject LoadAndInstantiate(string path) {
        GameObject obj = Resources.Load<GameObject>(path);
        return CreatePart(obj);
    }
}
