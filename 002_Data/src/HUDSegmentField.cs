/*
 * Updates a debug HUD each frame. In debug builds it shows the current map segment's name, size,
 * position and difficulty, plus the player's speed. When showPoolStats is set, it also lists the
 * object count of every pool with a total. The map manager is fetched on first use and cached.
 */
using UnityEngine;

using UnityEngine.UI;

public class HUDSegmentField : MonoBehaviour
{
    public Text segmentField;
    public Text poolField;
    public bool showPoolStats = false;
    
    private bool m_showSegment = false;
    private MapManager mapManagerInstance;

    /// <summary>
    /// Looks up the map manager singleton on first access and reuses it afterwards.
    /// </summary>
    private MapManager MapManagerInstance
    {
        get
        {
            if (mapManagerInstance == null)
            {
                mapManagerInstance = MapManager.GetInstance();
            }
            return mapManagerInstance;
        }
    }
    
    void Start()
    {
        poolField.text = string.Empty;
        
        // m_showSegment is set only here, so segment text is written only in debug builds.
        if (Debug.isDebugBuild)
        {
            m_showSegment = true;
        }
        
        if (m_showSegment == true)
        {
            segmentField.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (m_showSegment == true)
        {
            // Position is truncated to an int and speed shown to two decimals, giving text such as
            // "Size: 40/12" and "(3.57)".
            segmentField.text = string.Format("Segment: {0}\nSize: {1}/{2}\nDifficulty: {3} ({4:f2})",
                                              MapManager.currentSegment.name, MapManager.currentSegment.size,
                                             (int)MapManagerInstance.GetCurrentSegmentPosition(),
                                              MapManager.currentSegment.difficulty,
                                              GameLogic.GetInstance().playerInfo.speed);
        }

        if (showPoolStats == true)
        {
            string stat = string.Empty;
            int total = 0;
            // Writes one "key: name = count" line per pool and then a TOTAL line; e.g. pools
            // holding 3 and 5 give TOTAL = 8.
            foreach (string key in ObjectsPoolManager.GetInstance().m_objectsPool.Keys)
            {
                int count = ObjectsPoolManager.GetInstance().m_objectsPool[key].Count;
                stat += "key: " + key + " = " + count.ToString() + "\n";
                total += count;
            }
            poolField.text = stat + "TOTAL = " + total.ToString();
        }
    }

    public void ToggleVisible()
    {
        // Flips the whole HUD object's active state; while it is inactive, Update stops running.
        if(gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
