/*
 * Singleton that owns the main-menu and in-game UI roots, keeps a stack of opened panels and
 * forwards swipe, submit and menu input to both roots. OpenPanel initialises the requested menu
 * and finishes the one below it, or the main screen; ClosePanel reverses that. The background
 * methods switch between the live game world and a blurred screenshot backdrop, optionally fading
 * it with a tween on this instance's own copy of the background material. Startup runs the two
 * roots' PanelStartup coroutines one after the other, and Initialize finishes the in-game UI and
 * initialises the main UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class newUIManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own GameObject, so GetInstance
	/// returns the first one, or null before any Awake.
	/// </summary>
	private static newUIManager m_instance;
    public static newUIManager GetInstance()
	{
		return m_instance;
    }

    [SerializeField]
    private RawImage m_MenuBackground;

    [SerializeField]
    private RawImage m_GameScreenShot;
    private Material m_backgroundMaterial;

    [SerializeField]
    private ingameUI m_ingameUI;
    
    [SerializeField]
    private mainUI m_mainUI;

    private List<IPanel> panelsHistory = new List<IPanel>();

    void Awake()
    {
    	if ( m_instance == null )
    	{
    		m_instance = this;
            // Copying the material lets fade tweens change only this background, not the shared
            // material asset.
            m_backgroundMaterial = new Material(m_MenuBackground.material);
            m_MenuBackground.material = m_backgroundMaterial;
    	}
    	else
    	{
    		Destroy( gameObject );
    	}
    }

    public IEnumerator Startup()
    {
    	// Sequential: the in-game startup begins only after the main UI's coroutine has finished.
    	yield return StartCoroutine (m_mainUI.PanelStartup());
    	yield return StartCoroutine (m_ingameUI.PanelStartup());
        yield return null;
    }

    public void Initialize()
    {
        m_ingameUI.Finish();

        m_mainUI.Init();
    }

    //获取游戏内UI的接口
    public ingameUI GetIngameUI()
	{
    	return m_ingameUI;
    }
    public mainUI GetmainUI()
    {
        return m_mainUI;
    }

    /// <summary>
    /// Runtime type of the top stacked panel, or null when only the main screen is open.
    /// </summary>
    public System.Type GetTopMostPanelType()
    {
        if (panelsHistory.Count == 0)
            return null;

        return panelsHistory[panelsHistory.Count - 1].GetType();
    }

    /// <summary>
    /// Initialises the requested menu before finishing the one underneath, then pushes it. Example:
    /// opening A from the main screen finishes MainScreen; opening B next finishes A and leaves the
    /// stack as [A, B]. When mainUI has no such menu, nothing changes and null is returned.
    /// </summary>
    public T OpenPanel<T>() where T : newMenuScript
	{
        IPanel main_panel = (IPanel)m_mainUI.GetMenu<T>();
        if (main_panel != null)
        {
            main_panel.Init();
            if (panelsHistory.Count > 0)
                panelsHistory[panelsHistory.Count - 1].Finish();
            else
                m_mainUI.GetMenu<MainScreen>().Finish();

            panelsHistory.Add(main_panel);
        }
        return (T)main_panel;
    }

    /// <summary>
    /// Pops and finishes the top panel, then re-initialises the new top, or the main screen when
    /// the stack is empty. With nothing stacked, it only re-initialises the main screen.
    /// </summary>
    public void ClosePanel()
    {
        if (panelsHistory.Count > 0)
        {
            panelsHistory[panelsHistory.Count - 1].Finish();
            panelsHistory.RemoveAt(panelsHistory.Count - 1);
        }

        if (panelsHistory.Count > 0)
        {
            panelsHistory[panelsHistory.Count - 1].Init();
        }
        else
        {
            m_mainUI.GetMenu<MainScreen>().Init();
        }
    }

    /// <summary>
    /// Forgets the stack without calling Finish on any stacked panel.
    /// </summary>
    public void ClearPanelHistory()
    {
        panelsHistory.Clear();
    }

    /// <summary>
    /// Does nothing if the backdrop is already shown. Otherwise the screen is captured and blurred
    /// into the backdrop before the game world is disabled, so the image still shows the game. With
    /// fade, the backdrop's alpha goes from 0 to 1 over 2 seconds.
    /// </summary>
    public void EnableBackground(bool fade = false)
    {

        if (m_MenuBackground.gameObject.activeSelf)
            return;

        if (fade)
            FadeBackground(0, 1, 2.0f);

        m_MenuBackground.gameObject.SetActive(true);

        ScreenshotMaker.CaptureBlur();
        m_MenuBackground.texture = ScreenshotMaker.GetBluredImage(5);
        m_MenuBackground.enabled = true;

        GameLogic.GetInstance().DisableGameWorld();
    }

    /// <summary>
    /// Sets the material's alpha to fromValue at once and tweens it to toValue over time seconds
    /// while a fresh screenshot is shown. DOTween calls OnKill when the tween is killed, including
    /// when it completes, which forces the final alpha and hides the screenshot.
    /// </summary>
    public void FadeBackground(float fromValue, float toValue, float time)
    {
        ScreenshotMaker.Capture();
        m_GameScreenShot.texture = ScreenshotMaker.GetImage();
        m_GameScreenShot.gameObject.SetActive(true);

        Color from = m_backgroundMaterial.color;
        from.a = fromValue;
        m_backgroundMaterial.color = from;

        Color to = from;
        to.a = toValue;
        m_backgroundMaterial.DOColor(to, time).OnKill(delegate() {
            m_backgroundMaterial.color = to;
            m_GameScreenShot.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Re-enables the game world and hides the backdrop at once, without a fade.
    /// </summary>
    public void DisableBackground()
    {
    	GameLogic.GetInstance().EnableGameWorld();
    	m_MenuBackground.gameObject.SetActive(false);
        m_MenuBackground.enabled = false;
    }

    /// <summary>
    /// Toggles the main UI root; the backdrop is toggled only while it is enabled, so a disabled
    /// backdrop is not reactivated here.
    /// </summary>
    public void BackgroundUI(bool active)
    {
        if (m_MenuBackground.enabled)
            m_MenuBackground.gameObject.SetActive(active);
        m_mainUI.gameObject.SetActive(active);
    }

	/// <summary>
	/// Both Responds checks return true, so both roots receive every swipe, the in-game one first;
	/// the other input methods below follow the same pattern.
	/// </summary>
	public void SwipeUp()
	{
		if(InGameResponds())
        {
			m_ingameUI.PropagateSwipeUp();
        }
		if(MainResponds())
        {
			m_mainUI.PropagateSwipeUp();
        }
	}
	
	public void SwipeDown()
	{
		if(InGameResponds())
        {
			m_ingameUI.PropagateSwipeDown();
        }
		if(MainResponds())
        {
			m_mainUI.PropagateSwipeDown();
        }
	}
	
	public void SwipeLeft()
	{
		if(InGameResponds())
        {
			m_ingameUI.PropagateSwipeLeft();
        }
		if(MainResponds())
        {
			m_mainUI.PropagateSwipeLeft();
        }
	}
	
	public void SwipeRight()
	{
		if(InGameResponds())
        {
			m_ingameUI.PropagateSwipeRight();
        }
		if(MainResponds())
        {
			m_mainUI.PropagateSwipeRight();
        }
	}
	
	public void SubmitPressed()
	{
        // The submit event is sent before forwarding, so it fires on every submit regardless of
        // which root handles it.
        EventServer.MenuSubmit();
		if(InGameResponds())
        {
			m_ingameUI.PropagateSubmitPressed();
        }
		if(MainResponds())
        {
			m_mainUI.PropagateSubmitPressed();
        }
	}

	public void MenuPressed()
	{
        if(InGameResponds())
        {
			m_ingameUI.PropagateMenuPressed();
        }
        if(MainResponds())
        {
			m_mainUI.PropagateMenuPressed();
        }
	}

    private bool InGameResponds()
    {
        return true;
    }

    private bool MainResponds()
    {
        return true;
    }
}
