/*
 * Gate trigger for the spirit jump that fires once per enable. At ARRIVAL it disables itself. At
 * GOING_UP it starts the jump toward endPoint, ends any ride or flying power-up, and raises the
 * gate when the player leaves. In both phases it then announces the phase through EventServer.
 */
using UnityEngine;
using DG.Tweening;

public class SpiritJumpGateTrigger : HitableObject {
	[SerializeField]
	public StateGiftToSpirit.SpiritJumpPhase phase;
	public Transform endPoint;
	public Transform gateTransform;

	private bool triggered = false;

	private Collider colliderComponent;
	private Collider ColliderComponent
	{
		get
		{
			if(colliderComponent==null)
			{
				colliderComponent=GetComponent<Collider>();
			}
			return colliderComponent;
		}
	}

	/// <summary>
	/// Re-arms the gate for reuse: clears the one-shot flag, re-enables the collider and lowers the
	/// gate to local y -2.4.
	/// </summary>
	void OnEnable()
	{
		triggered = false;
		ColliderComponent.enabled = true;
		if (gateTransform != null) {
			gateTransform.localPosition = new Vector3(0f, -2.4f, 0f);
		}
	}

	public override void OnHitEnter(PlayerInfo player)
	{
		bool sendDelay = false;

		if(triggered)
			return;
		else
			triggered = true;

		if(phase==StateGiftToSpirit.SpiritJumpPhase.ARRIVAL)
		{
			ColliderComponent.enabled = false;
		}
		else if(phase==StateGiftToSpirit.SpiritJumpPhase.GOING_UP)
		{
			player.StartSpiritJump(endPoint.position);
		}

		//Finish current state
		if( phase == StateGiftToSpirit.SpiritJumpPhase.GOING_UP )
		{
			sendDelay = FinishStateIfActive<StateRideBuffaloPW>();
			// The call comes before ||, so the wolf ride is finished even when the buffalo ride
			// was. A finished ride delays the event by half a second; a finished flight does not.
			sendDelay = FinishStateIfActive<StateRideWolfPW>() || sendDelay;

			FinishStateIfActive<StateFlyingPW>();
		}

		if( sendDelay )
		{
			DG.Tweening.DOVirtual.DelayedCall( 0.5f , ()=>{
				EventServer.SpiritJump(phase);
			});
		}
		else
		{
			EventServer.SpiritJump(phase);
		}
	}

	/// <summary>
	/// Returns whether T was active. Flying is ended by closing the sky segment rather than by
	/// calling FinishState.
	/// </summary>
	public bool FinishStateIfActive<T>() where T : StatePW,new()
	{
		bool exists = GameLogic.GetInstance().stateMachine.HasState(typeof(T));
		if( exists )
		{
			T state = GameLogic.GetInstance().stateMachine.GetState<T>();
			if( typeof(T) == typeof(StateFlyingPW) )
				EventServer.FinishSkySegment();
			else
				state.FinishState();
		}
		return exists;

	}

	public override void OnHitExit (PlayerInfo player)
	{
		if(phase == StateGiftToSpirit.SpiritJumpPhase.GOING_UP)
			gateTransform.DOMoveY(4.4f, 1.0f).SetRelative().SetEase(Ease.InOutQuad);
	}
}
