/*
 * Every frame, shows the login button while the social service is disconnected and the
 * achievements button once connected.
 */
using UnityEngine;

public class GooglePlayIcon : MonoBehaviour
{
    public GameObject   Login;
    public GameObject   Achievement;

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {

        RefreshUI();
    }

    void RefreshUI()
    {
        Login.SetActive(!SISocialManager.Instance.IsConnected());
        Achievement.SetActive(SISocialManager.Instance.IsConnected());
    }

    /// <summary>
    /// Clicks are guarded by the connection state, so a click that lands in the same frame as a
    /// state change does nothing.
    /// </summary>
    public void OnLoginClick()
    {
        if (!SISocialManager.Instance.IsConnected())
        {
            SISocialManager.Instance.Connect();
        }
    }


    public void OnAchievementsClick()
    {
        if (SISocialManager.Instance.IsConnected())
        {
            SISocialManager.Instance.ShowAchievementsUI();
        }
    }
}
