/*
 * Raw, string-keyed description of one segment. Each list holds the records of one kind, with
 * grinds, currencies and double ramps stored as ComplexData that carry child records. The
 * constructor makes every list empty and the description an empty string, so readers can iterate
 * without null checks. isSkySegment treats a segment with no parts as a sky segment.
 */
using System.Collections.Generic;

public class SegmentData
{
	public string m_segmentDescription;
	
	public List<Dictionary<string, string>> m_PartsData;
	
	public List<Dictionary<string, string>> m_PowerUpsData;
	
	public List<Dictionary<string, string>> m_ObstaclesData;
	
	public List<Dictionary<string, string>> m_ItemsData;
    
    public List<Dictionary<string, string>> m_AestheticItems;

    public List<ComplexData> m_GrindsData;

    public List<ComplexData> m_currenciesData;

    public List<ComplexData> m_doubleRampsData;

    public List<Dictionary<string, string>> m_doubleRampsListData;

    public List<Dictionary<string, string>> m_currenciesListData;

    public SegmentData()
	{
        this.m_GrindsData = new List<ComplexData>();
        this.m_doubleRampsData = new List<ComplexData>();
        this.m_currenciesData = new List<ComplexData>();
        this.m_currenciesListData = new List<Dictionary<string, string>>();
        this.m_doubleRampsListData = new List<Dictionary<string, string>>();
        this.m_segmentDescription = string.Empty;
		this.m_ItemsData = new List<Dictionary<string, string>>();
		this.m_ObstaclesData = new List<Dictionary<string, string>>();
		this.m_PartsData = new List<Dictionary<string, string>>();
		this.m_PowerUpsData = new List<Dictionary<string, string>>();
        this.m_AestheticItems = new List<Dictionary<string, string>>();
    }

    public bool isSkySegment()
    {
        // An empty parts list means a sky segment, whatever obstacles, items or power-ups it
        // holds.
        return m_PartsData.Count == 0;
    }
}
