/*
 * Typed in-game form of a segment: its name, size and difficulty, plus one list per kind of
 * SegmentObject. The constructor sets zero and empty defaults, so no list starts out null.
 */
using System.Collections.Generic;

public class SegmentDataInGame
{
	public string name;
	public float size;
	public int difficulty;

	public List<PhysicObject> m_physicObjects;
	public List<SegmentObject> m_obstacleObjects;
	public List<PowerUpObject> m_powerUpObjects;
	public List<SegmentObject> m_itemObjects;
	public List<CurrencyObject> m_currencyObjects;
	public List<DoubleRampObject> m_doubleRampObjects;
	public List<GrindObject> m_grindObjects;
	public List<SegmentObject> m_otherStuffObjects;
	
	public SegmentDataInGame()
	{
		this.name = string.Empty;
		this.size = 0f;
		this.difficulty = 0;
		this.m_physicObjects = new List<PhysicObject>();
		this.m_obstacleObjects = new List<SegmentObject>();
		this.m_powerUpObjects = new List<PowerUpObject>();
		this.m_itemObjects = new List<SegmentObject>();
		this.m_currencyObjects = new List<CurrencyObject>();
		this.m_doubleRampObjects = new List<DoubleRampObject>();
		this.m_grindObjects = new List<GrindObject>();
		this.m_otherStuffObjects = new List<SegmentObject>();
	}

    public bool isSkySegment()
    {
        // Mirrors SegmentData.isSkySegment, but it counts typed physic objects instead of raw part
        // records, so a segment with zero PhysicObjects is a sky segment.
        return m_physicObjects.Count == 0;
    }
}
