/*
 * Turns its own GameObject off and on in response to static EventServer events, which it
 * subscribes to once in Start.
 */
using UnityEngine;

public class TriggerRestart : MonoBehaviour {

    Collider m_collider;

	void Start () {
        m_collider = gameObject.GetComponent<Collider>();

        EventServer.DeathEvent += TurnOff;
        EventServer.ContinueEvent += TurnOn;
        // Deactivating the object does not remove these handlers, so TurnOn can still run and
        // bring it back.
        EventServer.PauseEvent += PauseEvent;
    }

    void OnDestroy()
    {
        EventServer.DeathEvent -= TurnOff;
        EventServer.ContinueEvent -= TurnOn;
        EventServer.PauseEvent -= PauseEvent;
    }

    void TurnOff()
    {
        gameObject.SetActive(false);
    }

    void TurnOn()
    {
        gameObject.SetActive(true);
    }

    void PauseEvent(bool active)
    {
        if (active)
            TurnOff();
        else
            TurnOn();
    }
}
