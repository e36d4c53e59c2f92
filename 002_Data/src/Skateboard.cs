/*
 * Attaches the skateboard to its dummy transform and drives its particle systems from game events.
 * The particles play on continue, on restart and on a drop-in event of false. They stop on crash,
 * on a drop-in event of true, and at Start. Init must be called to collect the particles; until
 * then both start and stop do nothing.
 */
using UnityEngine;

public class Skateboard : MonoBehaviour
{
    public Transform skateboardDummy;
    public Vector3 skateboardPoint;

    /// <summary>
    /// Null until Init fills it.
    /// </summary>
    private ParticleSystem[] m_particles;

    private void Awake()
    {
    }

    public void Init()
    {
        // GetComponentsInChildren includes this object itself and its active children.
        m_particles = transform.GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// The flag is inverted: false starts the particles and true stops them.
    /// </summary>
    private void HandleDropInEvent(bool activate)
    {
        if(!activate)
        {
            StartParticles();
        }
        else
        {
            DisableParticles();
        }
    }

    void Start()
    {
        // Reparents to the dummy with zero local offset and rotation, so the board follows the
        // dummy.
        transform.parent = skateboardDummy;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // Only takes effect if Init has already run.
        DisableParticles();
    }

    void OnDestroy()
    {
        // Removing a handler that is no longer subscribed from a C# event does nothing, so
        // unregistering again after OnDisable is harmless.
        UnRegisterEvents();
    }

    private void OnEnable()
    {
        RegisterEvents();
    }

    private void OnDisable()
    {
        UnRegisterEvents();
    }

    private void RegisterEvents()
    {
        // Handlers are attached only while the component is enabled.
        EventServer.DropInEvent += HandleDropInEvent;
        EventServer.ContinueEvent += StartParticles;
        EventServer.RestartGameEvent += StartParticles;
        EventServer.CrashEvent += DisableParticles;
    }

    private void UnRegisterEvents()
    {
        EventServer.DropInEvent -= HandleDropInEvent;
        EventServer.ContinueEvent -= StartParticles;
        EventServer.RestartGameEvent -= StartParticles;
        EventServer.CrashEvent -= DisableParticles;
    }

    void Update()
    {
    }

    void StartParticles()
    {
        // Skips the call until Init has collected the particle systems.
        if (m_particles == null)
            return;

        foreach (ParticleSystem p in m_particles)
        {
            p.Play();
        }
    }

    public void DisableParticles()
    {
        if (m_particles == null)
            return;

        foreach (ParticleSystem p in m_particles)
        {
            p.Stop();
        }
    }
}
