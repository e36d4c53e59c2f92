/*
 * Shows a Google Play button label for the action currently available. It reads the social
 * manager's connection state on Start and again every frame, and picks the connect or disconnect
 * text. A click disconnects if connected and connects otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SettingsGoogleServices : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        RefreshUI();
    }
	
	// Update is called once per frame
	void Update () {
        // Checking every frame lets the label follow a connection change that completes after the
        // click, with no event to listen for.
        RefreshUI();	
	}

    public void OnClick()
    {
        if ( SISocialManager.Instance.IsConnected() )
        {
            SISocialManager.Instance.Disconnect();
        }
        else
        {
            SISocialManager.Instance.Connect();
        }
    }

    void RefreshUI()
    {
        LocalizationManager locManager = LocalizationManager.GetInstance();

        string langKey = null;

        // While connected the button offers to disconnect, so the label names the opposite of the
        // current state.
        if (SISocialManager.Instance.IsConnected())
        {
            langKey = "GooglePlayDisconnect";
        }
        else
        {
            langKey = "GooglePlayConnect";
        }

        string textUI = locManager.GetText(langKey);
        GooglePlayText.text = textUI;
    }

    public Text GooglePlayText;

}
