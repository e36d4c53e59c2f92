/*
 * Runs a set of concurrent State objects for the player, keyed by concrete type so at most one
 * instance per type is active. SendState checks the requested type's static GetConstraints list,
 * runs Init and queues the state. States whose Update returns true are queued for removal. Both
 * queues are applied after the frame's update pass. RemoveState can still change the dictionary
 * mid-pass, which is why Update walks a copy of the keys. States add velocity into Speed, and it
 * is applied once per frame through the CharacterController unless an active state overrides
 * movement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateMachine : MonoBehaviour
{
    Dictionary<Type, State> m_states;
    /// <summary>
    /// One cached instance per type, so a re-sent state is the same object initialised again rather
    /// than a new one.
    /// </summary>
    Dictionary<Type, State> m_memory;
    List<State> m_statesToDelete;
    List<State> m_statesToAdd;
    /// <summary>
    /// Names of the active state types, rebuilt after each update pass so they can be inspected in
    /// the editor.
    /// </summary>
    public string[] m_debugStates;

    GameObject m_player;

    Vector3 m_speed;
    public Vector3 Speed
    {
        get {
            return m_speed;
        }

        set {
            m_speed = value;
        }
    }

    /// <summary>
    /// Keeps the velocity applied last frame, since MovePlayer zeroes m_speed afterwards.
    /// </summary>
    public Vector3 ConstantSpeed { get; set; }

    bool m_isXBlocked;
    public bool isXBlocked
    {
        get
        {
            return m_isXBlocked;
        }
        set
        {
            m_isXBlocked = value;
        }
    }

    bool m_isYBlocked;
    public bool isYBlocked
    {
        get
        {
            return m_isYBlocked;
        }
        set
        {
            m_isYBlocked = value;
        }
    }

    bool m_isZBlocked;
    public bool isZBlocked
    {
        get
        {
            return m_isZBlocked;
        }
        set
        {
            m_isZBlocked = value;
        }
    }

    public GameObject player
    {
        get
        {
            return m_player;
        }

        set
        {
            m_player = value;
        }
    }

    CharacterController m_controller;

    #region Methods

    /// <summary>
    /// Must run before Update or SendState because it creates the collections. player must already
    /// be set, since its CharacterController is fetched here. The EventServer subscriptions are
    /// removed again in OnDestroy.
    /// </summary>
    public void Init()
    {
        m_states = new Dictionary<Type, State>();
        m_memory = new Dictionary<Type, State>();
        m_statesToDelete = new List<State>();
        m_statesToAdd = new List<State>();
        EventServer.TriggerEvent += OnTriggerEvent;
        EventServer.CollisionEvent += OnCollisionEvent;
        m_speed = Vector3.zero;
        m_controller = m_player.GetComponent<CharacterController>();
    }

    void OnDestroy()
    {
        EventServer.TriggerEvent -= OnTriggerEvent;
        EventServer.CollisionEvent -= OnCollisionEvent;
    }

    void Update()
    {

        // Copying the keys lets a state's Update or Init call RemoveState without breaking the
        // loop. The ContainsKey check skips types removed earlier in the same pass.
        Type[] keys = new Type[m_states.Keys.Count];
        m_states.Keys.CopyTo(keys,0);
        bool overridesMovement = false;
        for(int i = 0; i < keys.Length; i++)
        {
            if(!m_states.ContainsKey(keys[i]))
            {
                continue;
            }
            State currState = m_states[keys[i]];
            // One overriding state is enough to suppress MovePlayer for the whole frame.
            overridesMovement |= currState.overridesMovement;
            bool endState = currState.Update();

            if (endState)
            {
                m_statesToDelete.Add(currState);
                // FinishState runs now so handlers are unregistered at once, while the dictionary
                // entry is removed later in UpdateStateList.
                currState.FinishState();
            }
        }
        if (!overridesMovement)
        {
            MovePlayer();
        }
        UpdateStateList();
    }

    State CreateInstance(Type stateType)
    {
        if (!m_memory.ContainsKey(stateType))
        {
            m_memory.Add(stateType, (State)Activator.CreateInstance(stateType));
        }
        return m_memory[stateType];
    }

    /// <summary>
    /// Adds rather than sets, so several states can contribute in one frame. For example, calls of
    /// (0, 5, 0) and (0, -2, 0) leave Speed.y at 3 until MovePlayer clears it.
    /// </summary>
    public void ChangeSpeed(float speedX,float speedY,float speedZ)
    {
        m_speed.x += speedX;
        m_speed.y += speedY;
        m_speed.z += speedZ;
    }

    public void ResetSpeedInX()
    {
        m_speed.x = 0;
    }

    public void ResetSpeedInY()
    {
         m_speed.y = 0;
    }

    /// <summary>
    /// Moves by velocity times frame time: Speed.z 10 at 0.02 s moves 0.2 units. The velocity is
    /// reset even when the player is inactive or the controller is disabled.
    /// </summary>
    void MovePlayer()
    {
        if (m_player.activeInHierarchy && m_controller.enabled)
        {
            m_controller.Move(m_speed * Time.deltaTime);
        }
        ConstantSpeed = m_speed;
        m_speed = Vector3.zero;
    }

    void UpdateStateList()
    {
        // Removals are applied before additions, so a type queued both to leave and to join ends
        // the frame active.
        RemoveOldStates();

        AddNewStates();

        List<Type> stateList = GetActiveStates();
        m_debugStates = new string[stateList.Count];
        for (int i = 0; i < stateList.Count; i++)
        {
            m_debugStates[i] = stateList[i].ToString();
        }
    }

    /// <summary>
    /// A type that is already active is ignored, so among duplicate queued requests the first one
    /// wins.
    /// </summary>
    private void AddState(State state)
    {
        if (!m_states.ContainsKey(state.GetType()))
        {
            m_states.Add(state.GetType(), state);
        }
    }

    private void AddNewStates()
    {
        for (int i = 0; i < m_statesToAdd.Count; i++)
        {
            AddState(m_statesToAdd[i]);
        }
        m_statesToAdd.Clear();
    }

    private void RemoveOldStates()
    {
        for (int i = 0; i < m_statesToDelete.Count; i++)
        {
            m_states.Remove(m_statesToDelete[i].GetType());
        }
        m_statesToDelete.Clear();
    }

    public void InitState(State state)
    {
        state.Init(this);
    }

    /// <summary>
    /// An active type is refused unless it is a StatePW subclass other than StateShieldPW, which
    /// lets power-ups be sent again. Init runs immediately, but the state only joins m_states at
    /// the end of the frame.
    /// </summary>
    public void SendState(Type t, params object[] parameters)
    {
		if (m_states.ContainsKey(t)) 
		{
            if (!t.IsSubclassOf(typeof(StatePW))||t == typeof(StateShieldPW))
            {
                return;
            }
        }
        // Every type sent here needs a public static GetConstraints returning List<Type>, since it
        // is invoked through reflection with no instance.
        List<Type> invalidState = (List<Type>)t.GetMethod("GetConstraints").Invoke(null, null);
        for (int i= 0; i < invalidState.Count; i++)
        {
            if (m_states.ContainsKey(invalidState[i]))
            {
                // A blocking type is tolerated only if it is queued for removal and not queued
                // again. For example, StateMovingUp is refused while StateDying is active, unless
                // StateDying ended this frame.
                if (CheckIfStateWillBeRemoved(invalidState[i]) == false || CheckIfStateWillBeAdded(invalidState[i]) == true)
                {
                    return;
                }
            }
        }
		State state = CreateInstance(t);
		state.Init(this, parameters);
        m_statesToAdd.Add(state);
    }

    private bool CheckIfStateWillBeAdded(Type type)
    {
        for (int i = 0; i < m_statesToAdd.Count; i++)
        {
            if (m_statesToAdd[i].GetType() == type)
            {
                return true;
            }
        }
        return false;
    }

    protected bool CheckIfStateWillBeRemoved(Type t)
    {
        for (int i = 0; i < m_statesToDelete.Count; i++)
        {
            if (m_statesToDelete[i].GetType() == t)
            {
                return true;
            }
        }
        return false;
    }

    public T GetState<T>() where T: State, new()
    {
        State state = GetState(typeof(T));
        return (T)state;
    }

    public State GetState(Type t)
    {
        if (!m_states.ContainsKey(t))
        {
            return null;
        }
        else
        {
            return m_states[t];
        }
    }

    public void SendState<T>(object[] parameters = null) where T : State, new()
    {
        SendState(typeof(T), parameters);
    }

    /// <summary>
    /// Removes immediately and calls FinishState, unlike the deferred removal in Update.
    /// </summary>
    public void RemoveState(Type type)
    {
        if (m_states.ContainsKey(type))
        {
            m_states[type].FinishState();
            m_states.Remove(type);
        }
    }

    public void DeleteCheckGroundState()
    {
        RemoveState(typeof(StateCheckGround));
    }
    public void CreateCheckGroundState()
    {
        SendState<StateCheckGround>();
    }

    /// <summary>
    /// A state already queued for removal counts as gone.
    /// </summary>
    public bool HasState(Type type)
    {
        return m_states.ContainsKey(type) && !m_statesToDelete.Contains(m_states[type]);
    }

    public void RemoveAllStates()
    {
        foreach (State state in m_states.Values)
        {
            state.FinishState();
        }
        m_states.Clear();
        m_statesToAdd.Clear();
        m_statesToDelete.Clear();
    }

    /// <summary>
    /// The foreach restarts after each removal because changing a Dictionary during enumeration
    /// throws. The loop ends after a full pass finds nothing else to remove. Queued additions and
    /// removals are discarded first.
    /// </summary>
    public void RemoveStatesInsteadOf(Type state)
    {
        m_statesToAdd.Clear();
        m_statesToDelete.Clear();
        bool removed = true;
        while (removed)
        {
            removed = false;
            foreach (var item in m_states)
            {
                if (item.Key != state)
                {
                    RemoveState(item.Key);
                    removed = true;
                    break;
                }
            }
        }
    }

    public List<Type> GetActiveStates()
    {
        List<Type> states = new List<Type>(m_states.Keys);
        return states;
    }

    #endregion

    #region Events

    public void OnTriggerEvent(Collider other)
    {
    }

    /// <summary>
    /// Uses a 0.9 threshold per axis, so only nearly axis-aligned contacts raise events. A normal
    /// of (0, 0.95, 0.3) raises the up event, while a 45° slope with y near 0.71 raises none.
    /// </summary>
    public void OnCollisionEvent(Vector3 normal, Vector3 point)
    {
        if (normal.y >= 0.9f)
        {
            EventServer.PlayerNormalUpCollision();
        }

        if (normal.y <= -0.9f)
        {
            EventServer.PlayerNormalDownCollision();
        }

        if (normal.x >= 0.9f)
        {
            EventServer.PlayerNormalRightCollision();
        }

        if (normal.x <= -0.9f)
        {
            EventServer.PlayerNormalLeftCollision();
        }

    }

    #endregion
}
