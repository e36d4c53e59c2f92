/*
 * Keeps this object 25 units ahead of the target on z every frame, leaving x and y alone. Init
 * must supply the target before the first Update.
 */
using UnityEngine;

public class SupportDistance : PSBehaviour {
    
	public const float DISTANCE_TO_BACKGROUND = 25;
    private GameObject m_target;
    
    private Transform m_transform;

    public void Init(GameObject target)
    {
        m_target = target;
        m_transform = transform;
    }
	void Update ()
	{
       
        var pos = m_transform.position;
        pos.z = m_target.transform.position.z + DISTANCE_TO_BACKGROUND;
        m_transform.position = pos;
    }
}
