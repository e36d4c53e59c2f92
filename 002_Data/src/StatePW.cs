/// <summary>
/// Base for timed power-ups. Init calls the subclass's AssignPowerUpType. The default Update counts
/// m_time down by frame time and ends the state at zero or below. Subclasses set m_time after
/// base.Init. FinishState marks the state finished and deactivates its power-up on the HUD.
/// </summary>
public abstract class StatePW : State
{
    public enum RidingState
    {
        MOUNTING,
        RIDING,
        DISMOUNTING
    }
    protected PowerUpType m_powerUpType;
    protected float m_time;

    private HUDScreen menuHUDScreen;
    protected HUDScreen MenuHUDScreen
    {
        get
        {
            if (menuHUDScreen == null)
            {
                menuHUDScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>();
            }
            return menuHUDScreen;
        }
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);
        AssignPowerUpType();
    }

    public override bool Update()
    {
        m_time -= UnityEngine.Time.deltaTime;
        return m_time <= 0;
    }

    protected void UpdateBoosterTime(float time)
    {
    }

    protected abstract void AssignPowerUpType();

   
    public override void FinishState()
    {
        m_isFinished = true;
        base.FinishState();
        MenuHUDScreen.DeactivePowerUp(m_powerUpType);
    }
}
