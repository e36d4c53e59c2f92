/*
 * Base class for behaviours run side by side by StateMachine. Init binds the owning machine,
 * clears the finished flag and registers event handlers. The machine calls Update every frame and
 * treats a true result as the end of the state, then calls FinishState, which runs the unregister
 * hook.
 */
using UnityEngine;

public abstract class State 
{
    protected StateMachine m_stateMachine;
    protected bool m_isFinished;

	public bool overridesMovement{get; protected set;}

	#region Components

	/// <summary>
	/// Looked up lazily because m_stateMachine is only set in Init, so this getter needs Init to
	/// have run first.
	/// </summary>
	protected EasingCurves m_EasingCurves 
	{
		get{
            if (m_easingCurves == null)
			{
                m_easingCurves = m_stateMachine.GetComponent<EasingCurves>();
			}
            return m_easingCurves;
        }
    }

    private EasingCurves m_easingCurves;

    protected MovementParameters m_MovementParameters
    {
        get
        {
            if (m_movementParameters == null)
            {
                m_movementParameters = m_stateMachine.GetComponent<MovementParameters>();
            }
            return m_movementParameters;
        }
    }

    private MovementParameters m_movementParameters;

	#endregion

	#region Methods

	public virtual void Init(StateMachine stateMachine, params object[] parameters)
	{
		m_stateMachine = stateMachine;
        m_isFinished = false;
        RegisterEvents();
	}

    public abstract bool Update();

    protected virtual void RegisterEvents()
    {
    }
    protected virtual void UnregisteredEvents()
    {
    }

	public virtual void FinishState()
	{
        UnregisteredEvents();
    }

    #endregion
}
