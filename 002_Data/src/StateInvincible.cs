/*
 * Marks the player invincible for a countdown. Init sets the player's invincible flag and takes
 * the duration from the first parameter, or 3 s when no parameters are given. Update subtracts the
 * frame time, clamps at zero and finishes at zero. FinishState clears the flag and also finishes
 * any StateRespawn present. The renderer and shader helpers cache the character's skinned renderer
 * and swap its shader to a glow shader.
 */
using UnityEngine;

public class StateInvincible : State
{
    public const float INVINCIBLE_TIME = 3f;
    protected static System.Collections.Generic.List<System.Type> m_constraints;

    private SkinnedMeshRenderer m_renderer;
    private Shader m_playerShader;
    private Shader m_glowShader;
    private float m_duration;

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateOnRamp),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        SetInvincibleMode(true);

        // A supplied duration must be a boxed float. A boxed int, for example, throws at this
        // unboxing cast.
        m_duration = (parameters == null || parameters.Length == 0) ? INVINCIBLE_TIME : (float)parameters[0];
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();      
    }

    protected override void UnregisteredEvents()
    {
        base.UnregisteredEvents();
    }

    public override bool Update()
    {
        m_duration -= Time.deltaTime;

        // Clamping to exactly 0 lets the equality test below detect the end. For example, 0.01 s
        // left minus a 0.016 s frame gives -0.006, which becomes 0 and finishes the state.
        if (m_duration <= 0)
        {
            m_duration = 0;
        }

        m_isFinished = m_duration == 0;

        return m_isFinished;
    }

    public override void FinishState()
    {
        SetInvincibleMode(false);

        // turn off respawn states
        StateRespawn respawnState = m_stateMachine.GetState<StateRespawn>();
        // Any active respawn state ends together with invincibility.
        if (respawnState != null)
        {
            respawnState.FinishState();
        }

        base.FinishState();
    }

    /// <summary>
    /// The player's invincible flag is written only when setInvincible is true.
    /// </summary>
    public void SetInvincibleMode(bool isInvincible, bool setInvincible = true, bool setShader = true)
    {
        if (setInvincible)
        {
            GameLogic.GetInstance().playerInfo.isInvincible = isInvincible;
        }
    }

    /// <summary>
    /// Looks the renderer up once and caches it. It takes the renderer on the CharacterAnimation's
    /// fullDetail object, or, if that has none, on its child at index 1.
    /// </summary>
    private void SetRenderer()
    {
        if (m_renderer == null)
        {
            var animation = GameLogic.GetInstance().playerInfo.m_trasform.GetComponentInChildren<CharacterAnimation>();
            var furTran = animation.fullDetail.transform;
            m_renderer = furTran.GetComponent<SkinnedMeshRenderer>();
            if (m_renderer == null)
            {
                m_renderer = furTran.GetChild(1).GetComponent<SkinnedMeshRenderer>();
            }
        }
    }

    /// <summary>
    /// The original shader is cached once before the glow shader replaces it. SetRenderer must run
    /// first, because m_renderer is dereferenced here. Shader.Find returns null for a shader not
    /// included in the build.
    /// </summary>
    private void SetShaders()
    {
        if (m_playerShader == null)
        {
            m_playerShader = m_renderer.material.shader;
        }
        if (m_glowShader == null)
        {
            m_glowShader = Shader.Find("Space Inch/CurveGlow");
        }
        m_renderer.material.shader = m_glowShader;
    }
}
