/*
 * Keeps this object a set distance ahead of the player along z, stopping at a goal position;
 * Initialize must run before the first Update, since Update reads the player transform.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Transform m_playerPosition;
    private float m_distance; 
	private float m_goalPosition;
	
    public Transform PlayerPosition
    { 
        get
        {
            return m_playerPosition;
        }
    }
	
	public float GoalPosition
	{
		get
		{
			return m_goalPosition;
		}
	}
	
    public void Initialize(GameObject player, float distance, float goalPos)
    {
        m_playerPosition = player.transform;
        m_distance = distance;
		m_goalPosition = goalPos;
    }
    
    void Update()
    {
		Vector3 currentPos = transform.position;
		
		// Once z reaches the goal, the object stops moving; e.g. player z 100, distance 50 and
		// goal 120 place it at 120.
		if(currentPos.z < GoalPosition)
		{
        	currentPos.z = Mathf.Min(PlayerPosition.position.z + m_distance, GoalPosition);
        	transform.position = currentPos;
		}
    }
}
