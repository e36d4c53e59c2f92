/*
 * Shows a connection-failure message when an authentication attempt that this component saw start
 * ends without success. While enabled it subscribes to the SISocialManager start and done events,
 * stores the id from the start event, and reacts only to a done event carrying that id.
 */
using UnityEngine;

public class SocialEventHandler : MonoBehaviour
{
    public bool displayConnectErrorMessage = true;
    private int m_connectId = -1;

    public void OnEnable()
    {
        m_connectId = -1;
        SISocialManager.Instance.OnAuthenticationStarted += OnAuthenticationStarted;
        SISocialManager.Instance.OnAuthenticationDone += OnAuthenticationDone;
    }

    public void OnDisable()
    {
        SISocialManager.Instance.OnAuthenticationStarted -= OnAuthenticationStarted;
        SISocialManager.Instance.OnAuthenticationDone -= OnAuthenticationDone;
    }

    protected void OnAuthenticationStarted(int connectId)
    {
        m_connectId = connectId;
    }

    protected void OnAuthenticationDone(bool success, int connectId)
    {
        // The id comparison keeps failures of attempts started while this component was disabled
        // from showing a message.
        if (m_connectId == connectId && !success && displayConnectErrorMessage)
        {
            var messageScreen =  MessageNotifyScreen.CreateMessage(null,
                                       "Failed to connect. Please ensure working internet connection.", null, null, null, null);
            messageScreen.Show();
        }
    }
}
