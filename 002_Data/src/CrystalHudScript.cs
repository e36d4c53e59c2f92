/*
 * Shows a label and crystal icon counting the metres left to the goal of the Billboard on the same
 * object, and destroys the object once that count goes negative. Updates begin only after
 * Initialize is called. The Billboard is fetched in Start.
 */
using UnityEngine;

public class CrystalHudScript : MonoBehaviour
{
	public TextMesh m_nextCrystalMeters;
	public GameObject m_crystal;
	
    private Billboard m_billBoard;
    private Transform m_player;
	private bool m_active;
	
	private int m_distanceLabelAppearAt = 250;
	private int m_distanceLabelDisappearAt = 50;

    public int AppearDistance
    {
        get { return m_distanceLabelAppearAt; }
    }

    public int DisappearDistance
    {
        get { return m_distanceLabelDisappearAt; }
    }

    public void Initialize(GameObject player, int appearDistance, int disappearDistance)
    {
        m_player = player.transform;
		
		m_distanceLabelAppearAt = appearDistance;
		m_distanceLabelDisappearAt = disappearDistance;
		
		m_active = true;
    }
	
	void Start()
	{
		m_billBoard = gameObject.GetComponent<Billboard>();
	}

    void Update()
    {
		if(m_active == true)
		{
			ChangeDistance();
		}
    }
	
	void ChangeDistance()
    {
		// The count reaches 0 DisappearDistance metres before the goal; e.g. goal 500, player 200
		// and disappear 50 give dist 250.
		float dist = (m_billBoard.GoalPosition - m_player.position.z) - DisappearDistance;
		
		// The label and crystal are active only while dist is under AppearDistance; e.g. with
		// appear 250, a dist of 240 shows them.
		bool hideNumber = dist < AppearDistance;
		
		m_nextCrystalMeters.gameObject.SetActive(hideNumber);
		m_crystal.SetActive(hideNumber);

		//if we've passed the crystal, remove
		if(dist < 0)
		{
			Destroy(gameObject);
			return;
		}
		
		m_nextCrystalMeters.text = (Mathf.FloorToInt(dist)).ToString() + " m";
		
		// scale it
	  	float s = ((dist * -1) + 1000) / 1000;
		s*=5;
		s = Mathf.Clamp(s, 5 , 10);
		
		m_nextCrystalMeters.transform.parent.localScale = new Vector3(s, s, s);
    }
}
