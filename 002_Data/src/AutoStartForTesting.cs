/*
 * Holds a map type, difficulty and segment index, reachable through a static Instance that Awake
 * assigns, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoStartForTesting : MonoBehaviour
{
    public static AutoStartForTesting Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }

    public MapType mapType;
    public int difficulty;
    public int segmentIndex;

    public static bool AutoStartPlayed = false;
}
