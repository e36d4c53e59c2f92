/*
 * Moves a jump along a chain of bird positions, stored as offsets whose z counts from the start z.
 * SetStartPosition resets the chain and aims at the first bird. Each UpdateJump then moves by the
 * speed from SetSpeed, moves on to the next bird once its z is passed, and lifts the height in a
 * sine arc over the current segment. BirdChanged reports each such step once.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdJump : Jump, IJump
{
    private List<Vector3> m_birds;
    private bool m_birdChanged = false;
    private Vector3 m_endLocalPosition;
    private Vector3 m_startLocalPosition;
    private int m_actualBird = 0;
    
    public List<Vector3> birds
    {
        get { return m_birds; }
    }

    public BirdJump()
    {
        m_birds = new List<Vector3>();
    }

    public void AddBirdPosition(Vector3 pos)
    {
        if (m_birds == null)
        {
            m_birds = new List<Vector3>();
        }
        m_birds.Add(pos);
    }

    public bool CheckCorrectPosition(Vector3 pos)
    {
        if (m_actualBird <= m_birds.Count)
        {
            // Checks that the bird just passed (index m_actualBird - 1) lies within 0.15 of pos on
            // x.
            return (Mathf.Abs(m_birds[m_actualBird - 1].x - pos.x) < 0.15f);
        }
        return true;
    }

    public void SetStartPosition(Vector3 pos)
    {
        m_birdChanged = false;
        m_actualBird = 0;
        m_startPosition = pos;
        m_startLocalPosition = Vector3.zero;
        m_startLocalPosition.y = pos.y;
        m_actualPosition = m_startLocalPosition;
        if (m_actualBird < m_birds.Count)
        {
            var end = m_birds[m_actualBird];
            m_endLocalPosition = end;

            m_endPosition = Vector3.zero;
            m_endPosition.y = 0.08000004f;

            m_endPosition.z = m_birds[m_birds.Count - 1].z + m_startPosition.z;
        }
        else
        {
            m_endPosition = m_startPosition;
        }
    }

    public bool IsFinalBird()
    {
        return false;
    }

    public bool BirdChanged()
    {
        if (m_birdChanged)
        {
            m_birdChanged = false;
            return true;
        }
        return false;
    }

    protected Vector3 m_speed = Vector3.zero;
    public void SetSpeed(Vector3 speed)
    {
        m_speed.z = speed.z;
        if (speed.x == 0)
        {
            m_speed.x = 0;
            v = 0;
        }
            
        else
            m_speed.x = Mathf.SmoothDamp(m_speed.x, speed.x, ref v, 1 / speed.z);
        m_speed.y = 0;
    }

    public Vector3 GetNextPos()
    {
        Vector3 p = m_actualPosition;
        p.z += m_startPosition.z;
        return p;
    }

    private float v;
    public void UpdateJump(float time)
    {
        m_actualTime += time;
        m_actualPosition += m_speed * time;

        if (m_actualPosition.z > m_endLocalPosition.z)
        {
            m_birdChanged = true;
            m_startLocalPosition = m_endLocalPosition;
            m_actualBird++;
            if (m_actualBird < m_birds.Count)
            {
                m_endLocalPosition = m_birds[m_actualBird];
            }
        }
        // The sine of progress times PI rises from 0 to 1 and back, so at progress 0.5 the height
        // peaks at start y plus m_height. Past the last bird, start equals end, progress is 1 and
        // the height falls back to start y.
        m_actualPosition.y = Mathf.Lerp(m_startLocalPosition.y,m_startLocalPosition.y + m_height,Mathf.Sin(GetLocalProgress() * Mathf.PI));
    }

    public float GetLocalProgress()
    {
        float total = m_endLocalPosition.z - m_startLocalPosition.z;
        if (total == 0)
        {
            return 1;
        }
        float remaining = m_endLocalPosition.z - m_actualPosition.z;
        // For example, a segment from z 0 to 4 with an actual z of 1 gives (4 - 3) / 4 = 0.25.
        return (total - remaining) / total;
    }

    public float GetProgress()
    {
        float current = m_startPosition.z + m_actualPosition.z;
        float total = m_endPosition.z - m_startPosition.z;
        if (total == 0)
        {
            return 1;
        }
        float remaining = m_endPosition.z - current;
        return (total - remaining) / total;
    }
}
