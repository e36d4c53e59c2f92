/*
 * Moves the player one lane to the left using the StateMoving base. The base Init calls
 * CheckLanes, which decrements nextLane, records the starting x and scales the duration to the
 * distance. This class's Init then runs its own checks with those updated values. The base Move
 * computes a speed each frame, and this class applies it as negative x speed. When progress
 * reaches 1, it snaps x to the lane, resets the x speed and finishes. A right-side collision
 * cancels the move, shakes the camera and sends StateMovingRight.
 */
using UnityEngine;

public class StateMovingLeft : StateMoving
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;
    private bool m_isSuperJump;
    private Transform playerTransform;
    private PlayerInfo playerInfo;

    public StateMovingLeft()
	{
	}

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateSuperStartPW),
                typeof(StateOnRamp),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

    private Transform PlayerTransform
    {
        get
        {
            if (playerTransform == null)
            {
                playerTransform = m_stateMachine.player.transform;
            }
            return playerTransform;
        }
    }

    private PlayerInfo PlayerInfo
    {
        get
        {
            if (playerInfo == null)
            {
                playerInfo = GameLogic.GetInstance().playerInfo;
            }
            return playerInfo;
        }
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);
        
        m_isSuperJump = false;

        // This runs after CheckLanes, so nextLane already names the target lane.
        if (PlayerInfo.nextLane == PlayerInfo.Path.Center || PlayerInfo.currentLane == PlayerInfo.Path.Center)
        {
            PlayerInfo.isGrindAvailable = false;
        }
        // CheckStates is true only when grinding and grounded are both present. Otherwise it
        // removes StateGrinding as a side effect. Any cancel resets nextLane to currentLane,
        // undoing the decrement from CheckLanes.
        if (CheckStates() || ((PlayerInfo.nextLane == PlayerInfo.Path.LeftRail) && !PlayerInfo.isGrindAvailable) || m_laneFrom == m_laneTo)
        {
            PlayerInfo.nextLane = PlayerInfo.currentLane;
            m_isFinished = true;
        }
        else
        {
            if (m_stateMachine.HasState(typeof(StateFlyingPW))
                || m_stateMachine.HasState(typeof(StateRideBuffaloPW))
                || m_stateMachine.HasState(typeof(StateRideWolfPW)))
            {
                EventServer.AnimalMove(EventServer.MovementType.Left);
                EventServer.MovingLeft(true);
            }
            else if (m_stateMachine.HasState(typeof(StateGrounded)))
            {
                // Moving onto the left rail from the ground shrinks the collider top and starts a
                // jump along with the lateral move.
                if (PlayerInfo.nextLane == PlayerInfo.Path.LeftRail)
                {
                    EventServer.ReduceCollider(CharacterScript.ColliderAnchor.TOP);
                    m_stateMachine.SendState<StateJumping>();
                }
                EventServer.MovingLeft(true);
            }
            else
            {
                // A move started while not grounded and without a ride or flying state counts as a
                // super-jump move. The flag picks the matching end event in FinishState.
                EventServer.MoveLeftSuperJump(true);
                m_isSuperJump = true;
            }
            
            m_stateMachine.RemoveState(typeof(StateMovingRight));
            m_stateMachine.RemoveState(typeof(StateCrouching)); // PSS-142
        }
    }

    protected override void RegisterEvents()
    {
        EventServer.NormalRightCollision += OnRightCollision;
    }

    protected override void UnregisteredEvents()
    {
        EventServer.NormalRightCollision -= OnRightCollision;
    }

    public override void FinishState()
    {
        base.FinishState();

        if (!m_isSuperJump)
        {
            EventServer.MovingLeft(false);
        }
        else
        {
            EventServer.MoveLeftSuperJump(false);
        }
    }

    protected override void CheckLanes()
    {
        m_laneFrom = PlayerInfo.nextLane;

        // Any lane above LeftRail in enum order steps down by one. At LeftRail the target equals
        // the start, and Init then finishes at once.
        if (PlayerInfo.nextLane > PlayerInfo.Path.LeftRail)//dont move if you are in the last lane
        {
            // nextLane is updated as well, so a move that follows immediately counts from this
            // target lane.
            m_laneTo = PlayerInfo.nextLane = (PlayerInfo.Path)PlayerInfo.nextLane - 1;
        }
        else
        {
            m_laneTo = m_laneFrom;
        }

        // The start x comes from the actual transform, so a move begun mid-move covers the real
        // distance. For example, target x -2 from x 0.4 gives a travel of 2.4 and a duration
        // scaled by 1.2.
        m_initialPosition = PlayerInfo.m_trasform.position.x;

        base.CheckLanes();
    }

    protected override void ChangeSpeed(float speed)
    {
        if (!CheckPlayerToOtherPath())
        {
            // The base computes a positive magnitude, and it is negated here to move left. On the
            // final frame the snap replaces this speed.
            m_stateMachine.ChangeSpeed(-speed, 0, 0);
        }
    }

    protected void OnRightCollision()
    {
        m_stateMachine.RemoveState(typeof(StateMovingLeft));
        CameraAnimation.Instance.Shake();
        m_stateMachine.SendState<StateMovingRight>();
    }

    protected override bool CheckPlayerToOtherPath()
    {
        if (m_progress >= 1)
        {
            SetPlayerToPath();
            m_stateMachine.isXBlocked = false;
            m_isFinished = true;

            PlayerInfo.currentLane = m_laneTo;

            // Arriving on the Right lane drops any grinding state.
            if (m_laneTo == PlayerInfo.Path.Right)
            {
                m_stateMachine.RemoveState(typeof(StateGrinding));
            }
            return true;
        }
        return false;
    }

    protected void SetPlayerToPath()
    {
        Vector3 position = new Vector3();
        position.y = PlayerTransform.position.y;
        position.z = PlayerTransform.position.z;
        // x is the lane's enum integer times the lane width, while y and z are kept. The x speed
        // is then reset so no lateral velocity carries over.
        position.x = (int)m_laneTo * m_laneWidth;
        PlayerTransform.position = position;

        m_stateMachine.ResetSpeedInX();
    }
}
