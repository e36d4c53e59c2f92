/*
 * Runs a scripted sequence for the player. Init turns off pause and the in-game menu, hides the
 * HUD, and tweens the player to the Vector3 passed as the first parameter; 1.5 s after the move
 * ends it broadcasts the MESSAGE phase. The state then reacts to phase events. CRYSTAL_RECEIVE
 * opens the offering modal 1.5 s later, and DROPPING_BACK_IN starts an 8 s path tween that marks
 * the state finished when it completes. Screen taps raised through the gift event are rebroadcast
 * as OFFERING. FinishState restores the HUD and pause, reports the primary mission as complete,
 * broadcasts FINISHED, and queues the falling, forward-moving and ground-check states.
 */
using UnityEngine;
using DG.Tweening;

public class StateGiftToSpirit : State
{
    /// <summary>
    /// Phases are broadcast through EventServer.SpiritJump. START_MUSIC is explicitly -1, so
    /// APPROCHING_GATE is 0 and each later member counts up by one in declaration order.
    /// </summary>
    public enum SpiritJumpPhase
    {
        START_MUSIC = -1,
        APPROCHING_GATE,
        CROSSING_GATE,
        JUMP,
        GOING_UP,
        ARRIVAL,
        DROPPING_BACK_IN,
        CRYSTAL,
        CRYSTAL_RECEIVE,
        OFFERING,
        LANDING,
        FINISHED,
        MESSAGE,
    }
    private float m_jumpTime;
    private AnimationCurve m_animationCurve;
    private Vector3 m_pointFallDown;
    private HUDScreen menuHUDScreen;
    private ModalQueue uiModalQueue;
    private Transform playerTransform;
    private MovementParameters stateMovementParameters;

    /// <summary>
    /// These lazy getters resolve their reference on first access and reuse it afterwards. A
    /// destroyed Unity object compares equal to null, so it is looked up again.
    /// </summary>
    private HUDScreen MenuHUDScreen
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

    private ModalQueue UIModalQueue
    {
        get
        {
            if (uiModalQueue == null)
            {
                uiModalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
            }
            return uiModalQueue;
        }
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

    private MovementParameters StateMovementParameters
    {
        get
        {
            if (stateMovementParameters == null)
            {
                stateMovementParameters = m_stateMachine.GetComponent<MovementParameters>();
            }
            return stateMovementParameters;
        }
    }

    protected static System.Collections.Generic.List<System.Type> m_constraints;

    /// <summary>
    /// Builds the static list on the first call only. Every later call and every instance gets the
    /// same list object.
    /// </summary>
    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);
        m_stateMachine.RemoveStatesInsteadOf(typeof(StateGiftToSpirit));

        overridesMovement = true;

        // The first parameter must be a boxed Vector3. A missing element or one of another type
        // throws at this cast.
        Vector3 jumpEndPosition = (Vector3)parameters[0];

        // Pause and the in-game menu stay disabled until FinishState turns them back on.
        MenuHUDScreen.DeactivePause();
        GameLogic.GetInstance().isPauseAvailable = false;
        GameLogic.GetInstance().isInGameMenuAvailable = false;
        MenuHUDScreen.Hide();

        float time = StateMovementParameters.GetSpiritJumpDuration();

        Sequence jumpSequence = DOTween.Sequence();
        // The move takes the spirit jump duration, then there is a 1.5 s wait before MESSAGE. For
        // example, a 2 s duration fires MESSAGE 3.5 s after Init.
        jumpSequence.Append(PlayerTransform.DOMove(jumpEndPosition, time).SetEase(Ease.OutSine) );
        jumpSequence.AppendInterval(1.5f);

        jumpSequence.AppendCallback(() =>
        {
            EventServer.SpiritJump(SpiritJumpPhase.MESSAGE);
        });
        jumpSequence.Play();
    }

    protected override void RegisterEvents()
    {
        EventServer.SpiritJumpEvent += HandleSpiritJumpEvent;
        EventServer.GiftToSpiritEvent += OnTapScreen;
    }

    protected override void UnregisteredEvents()
    {
        EventServer.SpiritJumpEvent -= HandleSpiritJumpEvent;
        EventServer.GiftToSpiritEvent -= OnTapScreen;
    }

    /// <summary>
    /// m_isFinished is set only by the drop-in tween's completion callback, so this state has no
    /// timeout of its own.
    /// </summary>
    public override bool Update()
    {
        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();

        // Restarts forward motion at 25 along z before the follow-up states take over.
        m_stateMachine.Speed = Vector3.forward * 25f;

        EventServer.SpiritJump(SpiritJumpPhase.FINISHED);
        GameLogic.GetInstance().GetComponent<MissionsHandler>().OnCompletedPrimaryMission();

        MenuHUDScreen.ActivePause();
        GameLogic.GetInstance().isPauseAvailable = true;
        GameLogic.GetInstance().isInGameMenuAvailable = true;
        MenuHUDScreen.Show();

        // Queued in this order: falling, then forward movement, then the ground check.
        m_stateMachine.SendState(typeof(StateFalling));
        m_stateMachine.SendState(typeof(StateMovingForward));
        m_stateMachine.SendState(typeof(StateCheckGround));
    }


    /// <summary>
    /// Clears every queued modal first, so the spirit screen is the only entry left in the queue.
    /// </summary>
    public void ShowOfferingModal()
    {
        // Remove messages from modal Queue
        UIModalQueue.RemoveAllModals();

        // Show spirit dialog
        ModalView spiritModal = ModalViewGUIPrefab.LoadModalView<SpiritScreen>(3);
        UIModalQueue.EnqueueModal(spiritModal);
    }

    private void HandleSpiritJumpEvent(SpiritJumpPhase phase)
    {
        if (phase == SpiritJumpPhase.CRYSTAL_RECEIVE)
        {
            // The offering modal appears 1.5 s after the crystal is received.
            DOVirtual.DelayedCall(1.5f, ShowOfferingModal);
        }
        else if (phase == SpiritJumpPhase.DROPPING_BACK_IN)
        {
            // The drop path is looked up by id. The player's local position follows its points
            // over 8 s with a quadratic ease-in, and the state ends when that tween completes.
            LeanTweenPath path = LTAnimations.Instance.ltPaths[LTAnimationID.SPIRIT_JUMP_PLAYER_DROP_IN];
            LeanTween.moveLocal(m_stateMachine.player.gameObject, path.vec3, 8.0f).setEase(LeanTweenType.easeInQuad)
                .setOnComplete(() =>
                {
                    m_isFinished = true;
                });
        }
    }

    /// <summary>
    /// Invoked by GiftToSpiritEvent. It only rebroadcasts the OFFERING phase.
    /// </summary>
    public void OnTapScreen()
    {
        EventServer.SpiritJump(SpiritJumpPhase.OFFERING);
    }
}
