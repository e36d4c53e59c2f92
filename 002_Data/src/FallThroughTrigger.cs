/*
 * While a collider is inside this trigger, the Player and Floor layers stop colliding everywhere;
 * any exit restores collisions.
 */
using UnityEngine;

public class FallThroughTrigger : MonoBehaviour
{
    int m_playerLayer;
    int m_floorLayer;

    void Awake()
    {
        m_playerLayer = LayerMask.NameToLayer("Player");
        m_floorLayer = LayerMask.NameToLayer("Floor");
    }

    void OnTriggerEnter(Collider other)
    {
        Physics.IgnoreLayerCollision(m_playerLayer, m_floorLayer, true);
    }

    void OnTriggerExit()
    {
        Physics.IgnoreLayerCollision(m_playerLayer, m_floorLayer, false);
    }
}
