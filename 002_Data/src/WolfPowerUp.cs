/*
 * Wolf mount that jumps over obstacles on its own. When the height trigger reports an obstacle, it
 * records it and probes one unit above its top for more stacked obstacles. It then tweens a
 * private jump position over the whole stack, and Move writes that position into the rigidbody.
 * When the jump completes, the list is cleared and movement returns to the base mover. Ground
 * changes outside a jump re-arm obstacle avoidance.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WolfPowerUp : MovingPowerUp
{
    private int m_obstacleLayer;
    private List<AvoidObjectInfo> m_avoidList;
    private Vector3 m_jumpPosition;
    private Bounds m_wolfBounds;
    
    protected override void OnStart()
    {
        base.OnStart();
        m_avoidList = new List<AvoidObjectInfo>();
        m_wolfBounds = visibility.cachedBoxCollider.bounds;
        m_obstacleLayer = LayerMask.NameToLayer("Obstacle");
    }
    
	protected override void HandleAvoidObject(RaycastHit hitInfo)
    {
        if (m_heightAdjustmentTrigger != null)
        {
            // Avoidance stays off while a jump is planned and in progress; HandleGroundChange
            // turns it back on only outside a jump.
            m_heightAdjustmentTrigger.avoidObstacles = false;
        }
        
        CheckObstacleBounds(hitInfo);
    }
    
    public override void OnHitEnter(PlayerInfo playerInfo)
    {
        if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateSuperStartPW)))
            return;
        
        if (m_heightAdjustmentTrigger != null)
        {
            // The height trigger object is deactivated for the ride, and Reset reactivates it.
            m_heightAdjustmentTrigger.gameObject.SetActive(false);
        }
        
        base.OnHitEnter(playerInfo);
    }

    /// <summary>
    /// Records the hit bounds, with localCenterY as the half height and localCenterZ as minus the
    /// half depth. worldTopCenterCorner is therefore the top edge of the near face: centre (0,1,20)
    /// with extents (1,1,2) gives (0,2,18). A raycast from one unit above that corner recurses into
    /// any obstacle found, so stacked obstacles are added in order. When nothing is hit, the jump
    /// is planned.
    /// </summary>
    private void CheckObstacleBounds(RaycastHit hitInfo)
    {
        var avoidInfo = new AvoidObjectInfo();
        avoidInfo.collider = hitInfo.collider;
        avoidInfo.bounds = hitInfo.collider.bounds;
        avoidInfo.worldCenter = avoidInfo.bounds.center;
        avoidInfo.localCenterY = avoidInfo.bounds.extents.y;
        avoidInfo.localCenterZ = -avoidInfo.bounds.extents.z;
        avoidInfo.worldTopCenterCorner = avoidInfo.worldCenter + Vector3.up * avoidInfo.localCenterY + Vector3.forward * avoidInfo.localCenterZ;
        m_avoidList.Add(avoidInfo);

        RaycastHit targetHit;
        
        // Check if some obstacle is next to top side
        var raycastTopOrigin = avoidInfo.worldTopCenterCorner + Vector3.up * 1f;
        
        if (m_heightAdjustmentTrigger != null && m_heightAdjustmentTrigger.ObjectRaycast(raycastTopOrigin, out targetHit))
        {
            CheckObstacleBounds(targetHit);
        }
        else
        {       
            SetJumpParameters();
        }
    }
    
    private void SetJumpParameters()
    {
        // The jump starts at the current rigidbody position; only Y and Z are tweened, and X stays
        // as it is.
        m_jumpPosition = m_rigidbody.position;
        float duration;

        if (m_avoidList.Count > 1)
        {
            var avoidOne = m_avoidList[0];
            var avoidTwo = m_avoidList[m_avoidList.Count - 1];

            var oneX = avoidOne.worldCenter.x;
            var oneY = avoidOne.worldCenter.y - avoidOne.localCenterY;
            // The take-off point is 3 units before the first obstacle's far face; with centre z 20
            // and half depth 2, oneZ is 19.
            var oneZ = avoidOne.worldCenter.z - avoidOne.localCenterZ - 3;
            var oneCenter = new Vector3(oneX, oneY, oneZ);

            var twoX = avoidTwo.worldCenter.x;
            var twoY = avoidTwo.worldCenter.y + avoidTwo.localCenterY + 1.0f;
            var twoZ = avoidTwo.worldCenter.z;
            var twoCenter = new Vector3(twoX, twoY, twoZ);

            // If the landing centre z is 30, the wolf is at z 10 and speed is 10, the wait is 0.9
            // s and the jump lasts 1.1 s. If the wolf is already past oneZ, it takes off at once
            // from its current Z.
            var totalDistance = twoZ - oneZ;
            var distanceToOne = oneZ - m_rigidbody.position.z;
            if (distanceToOne < 0)
            {
                totalDistance = twoZ - m_rigidbody.position.z;
                distanceToOne = 0;
            }

            duration = totalDistance / m_speed;
            var durationOne = distanceToOne / m_speed;
            
            // Y eases out, rising fast and flattening at the top, while Z moves linearly at
            // running speed. The flag set when the Z tween starts is what makes Move follow
            // m_jumpPosition.
            DOTween.To(() => { return m_jumpPosition.y; }, (float x) => { m_jumpPosition.y = x; }, twoCenter.y, duration).SetDelay(durationOne).SetEase(Ease.OutQuad);
            DOTween.To(() => { return m_jumpPosition.z; }, (float x) => { m_jumpPosition.z = x; }, twoCenter.z, duration).SetDelay(durationOne).SetEase(Ease.Linear).OnStart(delegate
            {
                m_avoidingObstacle = true;
            }).OnComplete(HandleJumpComplete);
        }
        else
        {
            // Only one obstacle above
            var avoidObstacle = m_avoidList[0];

            // Single obstacle: the target is one unit above its top at its near face, with no
            // delay. With centre z 20, half depth 2, the wolf at z 10 and speed 8, the jump lasts
            // 1 s.
            var avoidX = avoidObstacle.worldCenter.x;
            var avoidY = avoidObstacle.worldCenter.y + avoidObstacle.localCenterY + 1.0f;
            var avoidZ = avoidObstacle.worldCenter.z + avoidObstacle.localCenterZ;
            var avoidCenter = new Vector3(avoidX, avoidY, avoidZ);

            var totalDistance = avoidZ - m_rigidbody.position.z;
            duration = totalDistance / m_speed;

            DOTween.To(() => {return m_jumpPosition.y; }, (float x) => { m_jumpPosition.y = x; }, avoidCenter.y, duration).SetEase(Ease.OutQuad);
            DOTween.To(() => {return m_jumpPosition.z; }, (float x) => { m_jumpPosition.z = x; }, avoidCenter.z, duration).SetEase(Ease.Linear).OnStart(delegate
            {
                m_avoidingObstacle = true;
            }).OnComplete(HandleJumpComplete);
        }
        
        // The animation cues run alongside the tweens with no delay: Up at once, then Down after
        // duration seconds, whatever durationOne is.
        var sequence = DOTween.Sequence();
        sequence.AppendCallback(delegate
        {
            animalAnimation.ResetAllAnimations();
            animalAnimation.HandleAvoidObstacleEvent(EventServer.MovementType.Up);
        });
        sequence.AppendInterval(duration);
        sequence.AppendCallback(delegate
        {
            animalAnimation.ResetAllAnimations();
            animalAnimation.HandleAvoidObstacleEvent(EventServer.MovementType.Down);
        });
        sequence.Play();
    }

    private void HandleJumpComplete()
    {
        m_avoidingObstacle = false;
        m_avoidList.Clear();
        // m_lastPosition is set to the landing point before the base mover takes over again.
        m_lastPosition = m_rigidbody.position;
    }
    
    protected override void Move()
    {
        if (!m_avoidingObstacle)
        {
            base.Move();
        }
        else
        {
            // During a jump the tweened position overrides the base motion on every move.
            m_rigidbody.position = m_jumpPosition;
        }
    }
    
	protected override void HandleGroundChange(bool isGrounded)
    {
        base.HandleGroundChange(isGrounded);
		
        // Ground changes during a jump are ignored. Otherwise avoidance is re-armed, and leaving
        // the ground plays the Down cue.
        if (!m_avoidingObstacle)
        {
            if (m_heightAdjustmentTrigger != null)
            {
                m_heightAdjustmentTrigger.avoidObstacles = true;
            }
			
			if (!isGrounded)
			{
				animalAnimation.ResetAllAnimations();
				animalAnimation.HandleAvoidObstacleEvent(EventServer.MovementType.Down);
			}
        }
    }
    
    public override void Reset()
    {
        // Re-arming avoidObstacles before base.Reset also lets that reset find the flag true and
        // remove the AvoidObstacle handler.
        if (m_heightAdjustmentTrigger != null)
        {
            m_heightAdjustmentTrigger.gameObject.SetActive(true);
            m_heightAdjustmentTrigger.avoidObstacles = true;
        }
        
        base.Reset();
    }

    /// <summary>
    /// Snapshot of one obstacle's bounds; localCenterY and localCenterZ are offsets from
    /// worldCenter rather than positions.
    /// </summary>
    private struct AvoidObjectInfo
    {
        public Collider collider;
        public Bounds bounds;
        public float localCenterY;
        public float localCenterZ;
        public Vector3 worldCenter;
        public Vector3 worldTopCenterCorner;
    }
}
