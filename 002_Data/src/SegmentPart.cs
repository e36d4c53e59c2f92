/*
 * Tags a segment child with its part type; BuildGroundSegment tracks only children that carry this
 * component.
 */
using UnityEngine;

public class SegmentPart : MonoBehaviour {
    public SegmentPartType type;
}
