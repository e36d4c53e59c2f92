/*
 * Shows startup loading progress as a scrollbar filled to progressValue divided by endValue, and
 * hides the scrollbar when the startup-complete event fires. The static Instance points at the
 * most recently awakened copy, so loaders can set its progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitialLoadDisplay : MonoBehaviour
{
    private static InitialLoadDisplay m_instance = null;
    public static InitialLoadDisplay Instance
    {
        get { return m_instance; }
    }

    public Scrollbar mainLoader;
    
    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        // With endValue at 1, progressValue works as a fraction; e.g. 0.25 fills a quarter of the
        // bar.
        endValue = 1f;
        progressValue = 0f;
        EventServer.StartupCompleteEvent += HandleStartupCompleteEvent;
    }

    void HandleStartupCompleteEvent()
    {
        mainLoader.gameObject.SetActive(false);
    }

    void Update()
    {
        this.completion = this.progressValue / this.endValue;
        mainLoader.size = this.completion;
    }

    public float completion { get; private set; }
    public float progressValue { get; set; }
    public float endValue { get; set; }
}
