/*
 * Makes scenery between the camera and the player see-through. Once the game starts, it spawns a
 * single ObstructionTrigger from Resources, set between this camera and the player's top focus
 * point. The enter and exit events of both that trigger and its sub-trigger are routed here.
 * Entering objects turn transparent only while the player is moving forward, but exits always
 * restore them.
 */
using UnityEngine;

public class ObstructionHandler : MonoBehaviour {

	private StateMachine m_stateMachine;

	private float m_elapsedTime;
	private int m_layerMask;
	private Transform m_targetTransform;
	private Transform m_thisTransform;

	private ObstructionTrigger m_checkTrigger;
	
	void Start () {
		EventServer.StartGameEvent += HandleStartGameEvent;
		m_layerMask = 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Platform");
	}
	
	void OnDestroy () {
		EventServer.StartGameEvent -= HandleStartGameEvent;
	}

	void HandleStartGameEvent () {
		// Unsubscribes at once, so the trigger is created only on the first game start.
		EventServer.StartGameEvent -= HandleStartGameEvent;

		m_stateMachine = GameLogic.GetInstance().stateMachine;

		m_thisTransform = transform;
		m_targetTransform = GameLogic.GetInstance().playerInfo.characterScript.topFocusPoint;

		if(m_checkTrigger == null) {
		    GameObject checkTrigger = (GameObject)Instantiate(Resources.Load("Prefabs/ObstructionTrigger"));
		    checkTrigger.transform.parent = GameLogic.GetInstance().gameObjectsContainer.transform;
			m_checkTrigger = checkTrigger.GetComponent<ObstructionTrigger>();
			m_checkTrigger.cameraTransform = m_thisTransform;
			m_checkTrigger.targetTransform = m_targetTransform;
			m_checkTrigger.subTrigger.TriggerEnter = HandleTriggerEnter;
			m_checkTrigger.subTrigger.TriggerExit = HandleTriggerExit;
			m_checkTrigger.TriggerEnter = HandleTriggerEnter;
			m_checkTrigger.TriggerExit = HandleTriggerExit;
		}
	}

	private void HandleTriggerEnter(Collider other) {
		if( m_stateMachine != null && m_stateMachine.HasState(typeof(StateMovingForward)) ) {
			Transform parentTransform = GetHitableObject(other.transform);
			HitableObject hitableObject = parentTransform.GetComponent<HitableObject>();
			if(hitableObject != null && !hitableObject.isTransparent) {
				// Only colliders deeper than 1.5 units along z are faded; smaller props stay
				// solid.
				if( other.bounds.size.z > 1.5f) {
					hitableObject.SetTransparent();
				}
			}
		}
	}
	
	private void HandleTriggerExit(Collider other) {
		Transform parentTransform = GetHitableObject(other.transform);
		HitableObject hitableObject = parentTransform.GetComponent<HitableObject>();
		if(hitableObject != null && hitableObject.isTransparent) {
			hitableObject.SetSolid();
		}
	}
	
	/// <summary>
	/// Walks up to the hierarchy root, so the HitableObject must sit on the topmost object.
	/// </summary>
	private Transform GetHitableObject(Transform objectTransform) {
		if (objectTransform.parent == null) {
			return objectTransform;
		} else {
			return GetHitableObject(objectTransform.parent);
		}
	}
}
