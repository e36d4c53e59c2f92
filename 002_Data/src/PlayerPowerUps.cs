/*
 * Shows or hides the shield and coin-magnet objects in response to EventServer power-up events.
 * While the eagle is active, the magnet is moved to a forward offset. Subscriptions follow the
 * component's enabled state.
 */
using UnityEngine;

public class PlayerPowerUps : MonoBehaviour
{
    public GameObject m_shield;
    public GameObject m_coinMagnet;
    /// <summary>
    /// Captured in Start and restored when the eagle ends.
    /// </summary>
    private Vector3 m_initialCointMagnetPosition;
    private Vector3 m_eaglePosition;

    private void OnEnable()
    {
        EventServer.ShieldEvent += Shield;
        EventServer.CoinMagnetEvent += CoinMagnet;
        EventServer.EagleEvent += Eagle;
    }

    private void OnDisable()
    {
        EventServer.ShieldEvent -= Shield;
        EventServer.CoinMagnetEvent -= CoinMagnet;
        EventServer.EagleEvent -= Eagle;
    }

    public void Eagle(bool active)
    {
        if (active)
        {
            // Relies on Start having run first. Before that, both stored positions are still zero
            // vectors.
            m_coinMagnet.transform.localPosition = m_eaglePosition;
        }
        else
        {
            m_coinMagnet.transform.localPosition = m_initialCointMagnetPosition;
        }
    }

    private void Start()
    {
        // Rebind resets the shield animator's bindings before the shield is first shown.
        m_shield.GetComponent<Animator>().Rebind();
        m_initialCointMagnetPosition = m_coinMagnet.transform.localPosition;
        // Local offset (0, -1, 1.5) used while the eagle is active.
        m_eaglePosition = Vector3.forward * 1.5f + Vector3.down;
    }

    public void Shield(bool active)
    {
        m_shield.SetActive(active);
    }

    public void CoinMagnet(bool active)
    {
        m_coinMagnet.SetActive(active);
    }
}
