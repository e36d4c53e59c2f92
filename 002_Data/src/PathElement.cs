/*
 * Base lane and level placement for path elements: three lanes (LEFT, CENTER, RIGHT) and levels 0
 * to 7. Ground mode puts the lanes at x = ±2 with a level step of 2.5; sky mode uses ±4 and a step
 * of 4. Switching mode re-reads lane and level from the current position, and the Lane and Level
 * setters snap the object back onto that grid.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathElement : Element {	
	protected bool m_isSkySegment;

	protected LanePosition m_lane;
	protected Vector2 m_limits = new Vector2(2, 2.5f);
    
	public virtual bool isSkySegment

    {
        get
        {
            return m_isSkySegment;

        }
        set
        {
            m_isSkySegment = value;
            if (m_isSkySegment)
            {
                m_limits.x = 4;
                m_limits.y = 4;
            }
            else
            {
                m_limits.x = 2;
                m_limits.y = 2.5f;
            }
            InitPosition();
        }
    }
    
    public override int Lane
    {
        get
        {
            return (int)m_lane;
        }
        set
        {
            m_lane = (LanePosition)value;
            switch (m_lane)
            {
                case LanePosition.LEFT:
                    Vector3 leftPosition = new Vector3(-m_limits.x, 0f, transform.position.z);
                    SetActualPosition(leftPosition);
                    break;
                case LanePosition.RIGHT:
                    Vector3 rightPosition = new Vector3(m_limits.x, 0f, transform.position.z);
                    SetActualPosition(rightPosition);
                    break;
                case LanePosition.CENTER:
                    Vector3 centerPosition = new Vector3(0f, 0f, transform.position.z);
                    SetActualPosition(centerPosition);
                    break;
            }

            LimitTransform();
        }
    }

    public override int Level {
        get { 
            return m_level; 
        }
        
        set {
            // Levels above 3 get an extra 0.2: on ground, level 5 gives y = 2.5 × 5 + 0.2 = 12.7.
            m_level = Mathf.Clamp(value, 0, 7);
            Vector3 newPosition = transform.position;
            newPosition.y = m_limits.y *m_level + ((m_level>3) ? .2f:0f);
            SetActualPosition(newPosition);
            LimitTransform();
        }
    }

    public override string RailString {
        get { return m_lane.ToString(); }
    }

    public override Vector2 GetPosRange()
    {
        return new Vector2(0,2);
    }
    
    public override Vector2 GetLevelRange()
    {
        return new Vector2(0,7);
    }

    /// <summary>
    /// Ground lanes: x ≤ -2 is LEFT, x ≥ 2 is RIGHT, anything between is CENTER.
    /// </summary>
    protected override void InitPosition() {
        //Set Lane
        if (transform.position.x <= -m_limits.x)
        {
            m_lane = LanePosition.LEFT;
        }
        else if (transform.position.x >= m_limits.x)
        {
            m_lane = LanePosition.RIGHT;
        }
        else
        {
            m_lane = LanePosition.CENTER;
        }
        
        //Set level
        for (int i = 0; i < 8; ++i)
        {
            float minPos = 0 + m_limits.y * i + ((i > 3) ? .2f : 0f);
            
            if (transform.position.y <= minPos)
            {
                m_level = i;
                break;
            }
        }

        base.InitPosition();
    }
}
