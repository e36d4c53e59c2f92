/*
 * Container for the main menu panels. Init starts only the MainScreen, and Finish finishes every
 * listed panel. GetMenu returns the listed panel of the requested type, or builds a missing one
 * from the prefabs as a child of this transform, finishes it, and adds it to the list for later
 * calls. Each Propagate method forwards one input event to every panel in list order.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class mainUI : newMenuScript, IMenu
{

    public List<newMenuScript> m_panels;

    [SerializeField]
    private GameObject[] menuPrefabs;

    public override void Init()
    {
        this.GetMenu<MainScreen>().Init();
    }

    public IEnumerator PanelStartup()
    {
        // Coroutine that opens each panel in turn for 0.1 s before finishing it, so ten panels
        // take about one second.
        for (int i = 0; i < m_panels.Count; ++i)
        {
            m_panels[i].Init();
            yield return new WaitForSeconds(0.1f);
            m_panels[i].Finish();
        }
        yield return null;
    }

    public override void Finish()
    {
        for (int i = 0; i < m_panels.Count; ++i)
        {
            m_panels[i].Finish();
        }
    }

    public T GetMenu<T>()
        where T : newMenuScript
    {
       T panel = GetPanel<T>(m_panels);
        if (panel == null)
        {
            panel = MakePanel<T>(menuPrefabs, transform);
            panel.Finish();
            m_panels.Add(panel);
        }
        return panel;
    }

    public void PropagateSwipeUp()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.SwipeUp();
        }
    }

    public void PropagateSwipeDown()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.SwipeDown();
        }
    }

    public void PropagateSwipeLeft()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.SwipeLeft();
        }
    }

    public void PropagateSwipeRight()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.SwipeRight();
        }
    }

    public void PropagateSubmitPressed()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.SubmitPressed();
        }
    }

    public void PropagateMenuPressed()
    {
        foreach (newMenuScript panel in m_panels)
        {
            panel.MenuPressed();
        }
    }

    void Awake()
    {
    }
}
