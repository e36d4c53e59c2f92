/*
 * Keeps this object trailing the player by smoothing its y and z toward the player's, while its
 * own x is kept. Init must run first to supply the player transform.
 */
using UnityEngine;

public class FollowingThePlayer : MonoBehaviour
{
    private Transform m_transform;
    private Transform m_player;
    private float m_damping;
    private float m_smooth;
    private Vector3 m_velocity;

    public void Init(GameObject player)
    {
        m_player = player.transform;
        m_transform = transform;
        // SmoothDamp smoothing time, in seconds.
        m_smooth = 0.075f;
        m_velocity = Vector3.zero;
        Vector3 lPosition = m_player.position;
        // Init snaps to the player's full position, including x, and that x is then kept by
        // Update.
        m_transform.position = lPosition;
    }

    public void ResetCameraPosition()
    {
        Vector3 position = m_player.position;
        // Places the object 1 unit behind the player in z. Velocity is zeroed so SmoothDamp
        // carries no leftover speed.
        position.z -= 1;
        m_transform.position = position;
        m_velocity = Vector3.zero;
    }

    void Update()
    {
        if (m_player)
        {
            Vector3 pos = m_transform.position;
            Vector3 oldpos = pos;
            Vector3 playerPosition = m_player.position;
            pos.y = playerPosition.y;

            pos.z = playerPosition.z;
            // Floors the target height. A player at y -0.5 gives a target y of 0.08.
            if (pos.y < 0.08f)
            {
                pos.y = 0.08f;
            }

            m_transform.position = Vector3.SmoothDamp(oldpos, pos, ref m_velocity, m_smooth);
        }
    }
}
