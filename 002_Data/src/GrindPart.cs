/*
 * Marks a grind piece as tiled middle, normal end or deadly end.
 */
using UnityEngine;

public class GrindPart : MonoBehaviour
{
    public enum GrindPartType
    {
        NORMAL_PART,
        END_PART,
        END_DEATH_PART,
        COUNT
    }

    public GrindPartType type;
}
