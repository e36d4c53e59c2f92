/*
 * Scene-wide registry of spawned game objects, reachable through a static Instance that Awake
 * assigns (the last Awake to run wins). CleanObjects empties the scene of these objects in two
 * passes. Objects that carry a Visibility component are handed back through RemoveObject(false),
 * and every other object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameWorldContainer : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake; it stays null until some instance has woken up.
    /// </summary>
    private static GameWorldContainer m_instance;
    private List<Visibility> m_storeObjects;
    private List<GameObject> m_destroyObjects;

    public static GameWorldContainer Instance { get { return m_instance;} }

    /// <summary>
    /// Filled by callers; CleanObjects only reads it.
    /// </summary>
    public List<GameObject> activeObjects { get; set; }

    void Awake()
    {
        m_instance = this;
        activeObjects = new List<GameObject>();
        m_storeObjects = new List<Visibility>();
        m_destroyObjects = new List<GameObject>();
    }

    /// <summary>
    /// Sorting every object before acting means the pass over activeObjects ends before any object
    /// is removed or destroyed. The two work lists are emptied by the end of the call, so they
    /// start empty on the next call.
    /// </summary>
    public void CleanObjects()
    {
        // The count is captured once, before the loop begins.
        int index = activeObjects.Count;
        for(int i = 0; i < index; i++)
        {
            GameObject obj = activeObjects[i];
            //Separate the objects in objects that should be stored and objects that should be destroyed.
            Visibility visibility = obj.GetComponent<Visibility>();
            if (visibility != null)
            {
                m_storeObjects.Add(visibility);
            }
            else
            {
                m_destroyObjects.Add(obj);
            }
        }

        // Always takes index 0 and removes it, as many times as the list had items, so the list is
        // processed in insertion order and ends empty.
        index = m_storeObjects.Count;
        for (int i = 0; i < index; i++)
        {
            m_storeObjects[0].RemoveObject(false);
            m_storeObjects.RemoveAt(0);
        }

        // Each object is taken out of the list before Destroy is called. Unity performs the actual
        // destruction later in the frame.
        index = m_destroyObjects.Count;
        for (int i = 0; i < index; i++)
        {
            GameObject obj = m_destroyObjects[0];
            m_destroyObjects.RemoveAt(0);
            GameObject.Destroy(obj);
        }
    }
}
