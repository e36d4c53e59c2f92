/*
 * Smashes or removes what the animal's trigger touches during play. Objects tagged Breakable are
 * broken through HitableObstacles, and any other object with a Visibility component is removed.
 * Contacts are ignored outside the GAME state and for anything on the Collectable layer, so
 * pickups are left alone.
 */
using UnityEngine;

public class DemolitionAnimal : PSBehaviour
{
    private int m_obstacleLayer;
    private int m_collectableLayer;
    private GameLogic m_gameLogic = null;

    void Awake()
    {
        // Layer indices are cached once. NameToLayer returns -1 for a name that is not defined.
        m_obstacleLayer = LayerMask.NameToLayer("Obstacle");
        m_collectableLayer = LayerMask.NameToLayer("Collectable");
    }

    void Start()
    {
        m_gameLogic = GameLogic.GetInstance();
    }

    void OnTriggerEnter(Collider other)
    {
        if (m_gameLogic == null || m_gameLogic.gameState != GameLogic.GameState.GAME ||
           other.gameObject.layer == m_collectableLayer)
        {
            return;
        }

        if (other.CompareTag("Breakable"))
        {
            HitableObstacles breakableObstacle = other.GetComponent<HitableObstacles>();
            BreakObstacle(breakableObstacle);
        }
        else
        {
            // A null result means the object has no Visibility component and is left untouched.
            Visibility other_visible = (Visibility)other.GetComponent(typeof(Visibility));
            if (other_visible != null)
            {
                other_visible.RemoveObject(true);
            }
        }
    }

    void BreakObstacle(HitableObstacles breakableObstacle)
    {
        // The broken flag stops an obstacle from being broken twice when several contacts reach
        // it.
        if (breakableObstacle != null && !breakableObstacle.broken)
        {
            breakableObstacle.Break();
        }
    }
}
