/*
 * Path element for double-width obstacles with only two lanes, at x = -1 and x = 1. It works out
 * its lane and its level (up to index 7) from the current position before the base initialisation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DoublePathElement : PathElement {
    public override int Lane
    {
        set
        {
			m_lane = (LanePosition)value;
			// A CENTER value is moved on to the next enum value; only LEFT and RIGHT are
			// positioned by the switch.
			if(m_lane == LanePosition.CENTER) {
				m_lane = m_lane+1;
			}
			
			switch (m_lane)
            {
				case LanePosition.LEFT:
                    Vector3 leftPosition = new Vector3(-1f, 0f, transform.position.z);
                    SetActualPosition(leftPosition);
                    break;
            	
				case LanePosition.RIGHT:
                    Vector3 rightPosition = new Vector3(1f, 0f, transform.position.z);
                    SetActualPosition(rightPosition);
                    break;
            }

            LimitTransform();
        }
    }
	
	protected override void InitPosition() {
		
        //Set Lane
        if (transform.position.x <= -m_limits.x)
        {
            m_lane = LanePosition.LEFT;
        } else {
            m_lane = LanePosition.RIGHT;
        }
		
		//Set level
		for (int i = 0; i < 8 ; ++i) {
			
            float minPos = 0 + m_limits.y * i;
			
			if(transform.position.y<=minPos) {
				m_level = i;
				break;
			} 
		}
		
		base.InitPosition();
	}
}
