/*
 * Holds segment records (name, size, active flag and loaded data) keyed by map type and
 * difficulty, plus a separate sky list, read from an XML text resource and written back to XML.
 * Init creates empty containers and then calls LoadSegments. LoadSegments fills them from the Data
 * root, which holds map elements with Difficulty, Boss and Spirit children, and a SKY element.
 * LoadResources then walks every record's data to fill one shared prefab dictionary. Difficulty
 * keys 1–10 are ordinary levels, while 11 and 12 stand for Boss and Spirit, a mapping both
 * LoadSegments and SaveSegments keep. Editing methods change the same dictionaries that
 * SaveSegments serialises.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SegmentLoader : PSBehaviour
{
	/// <summary>
	/// When true, LoadSegments reads the segmentsAnimations resource instead of segments, but
	/// SaveSegments still writes segments.xml.
	/// </summary>
	public bool					m_test = false;

	/// <summary>
	/// Maps each map type to a dictionary from difficulty key to segments, kept in load or
	/// insertion order. It is null until Init runs, and the indexer-based getters throw
	/// KeyNotFoundException for absent keys.
	/// </summary>
	private Dictionary<MapType, Dictionary<int, List<SegmentType>>>	m_segmentsManager = null;
	private	List<SegmentType>										m_skySegments = null;
	
	/// <summary>
	/// Shared by every map and the sky list; SegmentDataLoader.LoadResources receives it by ref and
	/// adds to it.
	/// </summary>
	private Dictionary<string, GameObject>	m_prefabsToInstantiate;
	
	public Dictionary<string, GameObject>	prefabs
	{
		get
		{
			return m_prefabsToInstantiate;
		}
	}
	
	#region PUBLIC
	#region PUBLIC - GET SEGMENT INFO
	/// <summary>
	/// Boss segments live under difficulty key 11, the key LoadSegments assigns to Boss elements.
	/// </summary>
	public SegmentType GetBossSegment(MapType mapType, int index)
	{
		return m_segmentsManager[mapType][11][index];
	}
	
	/// <summary>
	/// Indexes straight into the nested containers, so a missing map or difficulty throws instead
	/// of returning null, and index must be below GetSegmentCountOfMapDifficulty.
	/// </summary>
	public SegmentType GetSegment(MapType map, int difficulty, int index)
	{
		return m_segmentsManager[map][difficulty][index];
	}

	public SegmentType GetSkySegment(int index)
	{
		return m_skySegments[index];
	}
	
	public int GetSegmentCountOfMapDifficulty(MapType map, int difficulty)
	{
		return m_segmentsManager[map][difficulty].Count;
	}
	
	public int GetSkySegmentCount()
	{
		return m_skySegments.Count;
	}
	
	public int GetCountOfDifficulty(MapType map)
	{
		// Counts the difficulty keys present, including 11 and 12 when loaded, so it is not the
		// highest difficulty number.
		return m_segmentsManager[map].Count;
	}
	
	public int GetBossSegmentCount(MapType map)
	{
		return m_segmentsManager[map][11].Count;
	}
	
	/* used in game*/
	public List<string> GetSegments(MapType mapType, int difficultyValue)
	{
		// The first call loads everything, so this getter works even if Init has not been called
		// yet.
		if(m_segmentsManager == null)
		{
			Init();
		}

		List<string>			segmentsNeeded = new List<string>();
		
		// An unknown map or difficulty gives an empty list instead of throwing, unlike GetSegment.
		if(m_segmentsManager.ContainsKey(mapType) && m_segmentsManager[mapType].ContainsKey(difficultyValue))
		{
			List<SegmentType> list = m_segmentsManager[mapType][difficultyValue];
			for(int i= 0; i < list.Count; i++)
			{
				segmentsNeeded.Add(list[i].name);
			}
		}

		return segmentsNeeded;
	}
	#endregion

	#region PUBLIC - SETTERS
	/// <summary>
	/// True only if the map and difficulty exist and a segment with exactly that name
	/// (case-sensitive ==) is in that list.
	/// </summary>
	public bool CheckSegmentName(MapType mapType, int difficultyIndex, string name)
	{
		if(m_segmentsManager.ContainsKey(mapType))
		{
			if(m_segmentsManager[mapType].ContainsKey(difficultyIndex))
			{
				if(CheckNameInSegmentList(mapType, difficultyIndex, name))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	public bool CheckSkySegmentName(string name)
	{
		foreach(SegmentType s in m_skySegments)
		{
			if(s.name == name)
			{
				return true;
			}
		}

		return false;
	}

	public void AddNewSkySegment(string name, float size, bool active)
	{
		// Replace-by-name: a sky segment with the same name is removed first, so the new entry
		// goes to the end of the list rather than keeping the old position.
		if(CheckSkySegmentName(name))
		{
			RemoveSkySegmentWithName(name);
		}
		
		SegmentType segType;
		segType 				= new SegmentType();
		segType.name			= name;
		segType.size			= size;
		segType.active			= active;
		
		m_skySegments.Add(segType);
	}

	/* difficultyIndex between 1 and 10 without overwrite => added to all difficulties 1 to 10 */
	public void AddNewSegment(MapType mapType, string name, int difficultyIndex, float size, bool active, bool isOverwrite)
	{
		SegmentType segType;
		segType 				= new SegmentType();
		segType.name			= name;
		segType.size			= size;
		segType.active			= active;
		
		// Without overwrite, any index from 1 to 10 adds the segment to all ten ordinary
		// difficulties; for example, difficultyIndex 4 puts it in keys 1 through 10. With
		// overwrite, or for 0, 11 or 12, only the given key receives it.
		if(!isOverwrite && 
			difficultyIndex > 0 && difficultyIndex <= 10)
		{
			for(int i = 1; i<= 10; i++)
			{
				AddData(mapType, segType, i);
			}
		}
		else
		{
			AddData(mapType, segType, difficultyIndex);
		}
	}

	/// <summary>
	/// Creates the map dictionary or the difficulty list on first use. Otherwise it removes any
	/// entry with the same name before appending, so names stay unique within one list.
	/// </summary>
	private void AddData(MapType mapType, SegmentType segment, int difficultyIndex)
	{
		if(!m_segmentsManager.ContainsKey(mapType))
		{
			List<SegmentType>	segList	= new List<SegmentType>();
			segList.Add(segment);
			
			Dictionary<int, List<SegmentType>> diffList = new Dictionary<int, List<SegmentType>> ();
			diffList.Add(difficultyIndex, segList);
			
			m_segmentsManager.Add(mapType, diffList);
		}
		else
		{
			if(!m_segmentsManager[mapType].ContainsKey(difficultyIndex))
			{
				List<SegmentType>	segList	= new List<SegmentType>();
				segList.Add(segment);
				m_segmentsManager[mapType].Add(difficultyIndex, segList);
			}
			else
			{
				if(CheckNameInSegmentList(mapType, difficultyIndex, segment.name))
				{
					RemoveSegmentWithName(mapType, difficultyIndex, segment.name);
				}
				
				m_segmentsManager[mapType][difficultyIndex].Add(segment);
			}
		}
	}
	
	public void DeleteNewSegment(MapType mapType, int difficultyIndex, string name)
	{
		Debug.LogWarning(string.Format("DELETING segmentName:{0} | difficulty:{1} | ", name, difficultyIndex));
		
		// Mirrors AddNewSegment: deleting from, say, difficulty 3 clears the name from keys 1–10.
		// Boss (11), Spirit (12) or other keys are touched only when passed directly.
		if(difficultyIndex > 0 && difficultyIndex <= 10)
		{
			for(int i = 1; i<= 10; i++)
			{
				if(CheckNameInSegmentList(mapType, i, name))
				{
					RemoveSegmentWithName(mapType, i, name);
				}
			}
		}
		else
		{
			if(CheckNameInSegmentList(mapType, difficultyIndex, name))
			{
				RemoveSegmentWithName(mapType, difficultyIndex, name);
			}
		}
	}
	#endregion

	#region PUBLIC - SAVE
	public void SaveSegments()
	{	
		// Application.dataPath points at the project's Assets folder in the editor, so this writes
		// the same Resources file LoadSegments reads as Data/Segments/segments.
		string			path	= Application.dataPath + "/Resources/Data/Segments/segments.xml";
		
		XmlDocument		xmlDoc	= new XmlDocument();
		XmlElement		root	= xmlDoc.CreateElement("Data");
		
		// Only MapType values 0, 1 and 2 are written. Element names come from the enum's ToString,
		// which LoadSegments turns back with ConvertStringToMapType.
		for(int mapIndex = 0; mapIndex < 3; mapIndex++)
		{
			if(m_segmentsManager.ContainsKey((MapType)mapIndex))
			{
				XmlElement mapType = xmlDoc.CreateElement(((MapType)mapIndex).ToString());
				
				// Keys 0 through 12 are scanned in order, so the output is sorted by difficulty.
				// Keys 11 and 12 become Boss and Spirit elements, and the rest become Difficulty
				// elements with an id attribute.
				for(int difficultyIdx = 0; difficultyIdx <= 12; difficultyIdx++)
				{
					if(m_segmentsManager[(MapType)mapIndex].ContainsKey(difficultyIdx))
					{
						XmlElement difficulty;
						switch(difficultyIdx)
						{
							case 11:
								difficulty = xmlDoc.CreateElement("Boss");
								break;
							case 12:
								difficulty = xmlDoc.CreateElement("Spirit");
								break;
							default:
								difficulty = xmlDoc.CreateElement("Difficulty");
								difficulty.SetAttribute("id", difficultyIdx.ToString());
								break;
						}
						
						for(int segmentIdx = 0; segmentIdx < m_segmentsManager[(MapType)mapIndex][difficultyIdx].Count; segmentIdx++)
						{
							XmlElement	segment 	= xmlDoc.CreateElement("Segment");
							segment.SetAttribute("name", m_segmentsManager[(MapType)mapIndex][difficultyIdx][segmentIdx].name);
							// Size and active are written with their default ToString and read
							// back through the GlobalFunctions converters in LoadSegments.
							segment.SetAttribute("size", m_segmentsManager[(MapType)mapIndex][difficultyIdx][segmentIdx].size.ToString());
							segment.SetAttribute("active", m_segmentsManager[(MapType)mapIndex][difficultyIdx][segmentIdx].active.ToString());
							difficulty.AppendChild(segment);
						}
						
						mapType.AppendChild(difficulty);
					}
					else
					{
						continue;
					}
				}
				
				root.AppendChild(mapType);
			}
			else
			{
				continue;
			}
		}
		
		// save sky segments
		XmlElement	skyElement = xmlDoc.CreateElement("SKY");
		// SKY is appended after every map element. LoadSegments stops scanning when it reaches
		// SKY, so it has to come last.
		for(int i = 0; i < m_skySegments.Count; i++)
		{
			XmlElement	segment 	= xmlDoc.CreateElement("Segment");
			segment.SetAttribute("name", m_skySegments[i].name);
			segment.SetAttribute("size", m_skySegments[i].size.ToString());
			segment.SetAttribute("active", m_skySegments[i].active.ToString());
			skyElement.AppendChild(segment);
		}

		root.AppendChild(skyElement);
		
		
		xmlDoc.AppendChild(root);
		
		xmlDoc.Save(path);
	}
	#endregion
	
	#region PUBLIC - INIT
	public void Init()
	{
		// Replaces all three containers, which discards unsaved edits. XML is loaded before
		// resources because LoadResources iterates the freshly loaded records.
		m_segmentsManager 		= new Dictionary <MapType, Dictionary <int, List <SegmentType>>>();
		m_skySegments			= new List<SegmentType>();
		
		m_prefabsToInstantiate 	= new Dictionary<string, GameObject>();
		
		LoadSegments();
		LoadResources();
	}
	#endregion
	#endregion

	#region PRIVATE
	#region PRIVATE - INIT
	private void Start()
	{
	}
	#endregion
	
	#region PRIVATE - SEGMENT MANAGING

	private bool CheckNameInSegmentList(MapType mapType, int difficultyValue, string name)
	{
		// Missing keys give false instead of an exception, which lets the check, add and delete
		// paths call it without their own guards.
		if(!m_segmentsManager.ContainsKey(mapType) || !m_segmentsManager[mapType].ContainsKey(difficultyValue))
		{
			return false;
		}

		List<SegmentType>	segmentsList = m_segmentsManager[mapType][difficultyValue];
		
		Debug.LogWarning("================ CHECK NAME =================");
		Debug.LogWarning(string.Format("mapType:{0} | difficulty: {1} | name:{2}", mapType, difficultyValue, name));
		for(int i = 0; i< segmentsList.Count;i++)
		{
			Debug.LogWarning(string.Format("index:{0} | segmentList[{0}].name:{1} | name:{2}", i, segmentsList[i].name, name));
			if(segmentsList[i].name == name)
			{
				return true;
			}
		}
		
		return false;
	}

	private void RemoveSegmentWithName(MapType mapType, int difficultyIndex, string name)
	{
		List<SegmentType>	segmentsList = m_segmentsManager[mapType][difficultyIndex];
		for(int i = 0; i < segmentsList.Count; i++)
		{
			if(segmentsList[i].name == name)
			{
				m_segmentsManager[mapType][difficultyIndex].Remove(segmentsList[i]);
				
				// Runs once for each entry whose name matches in the given list.
				RemoveSegmentFile(mapType, difficultyIndex, name);
			}
		}
	}

	private void RemoveSegmentFile(MapType mapType, int difficultyValue, string segmentName)
	{
		string path 		= "Assets/Resources/Data/Segments/" + mapType + "/" + difficultyValue + "/" + segmentName + ".xml";
		string pathTool 	= "Assets/Resources/Data/Segments/" + mapType + "Tool/" + difficultyValue + "/" + segmentName + ".xml";
	}

	private void RemoveSkySegmentWithName(string name)
	{
		// Removes every sky entry with that name, not just the first.
		m_skySegments.RemoveAll(s => s.name == name);
	}
	#endregion

	#region PRIVATE - LOAD
	private void LoadSegments()
	{
		TextAsset 		segmentDataAsset;
		if(m_test)
		{
			segmentDataAsset	= (TextAsset)Resources.Load("Data/Segments/segmentsAnimations", typeof(TextAsset));
		}
		else
		{
			segmentDataAsset	= (TextAsset)Resources.Load("Data/Segments/segments", typeof(TextAsset));
		}
		
		XmlDocument 	xmlDoc = new XmlDocument();
		// With a null XmlResolver, the parser does not fetch external resources referenced by the
		// text.
		xmlDoc.XmlResolver = null;
		
		// A missing resource leaves the containers empty instead of failing.
		if(segmentDataAsset == null)
		{
			return;
		}
		
		xmlDoc.LoadXml(segmentDataAsset.text);
		
		if(xmlDoc == null)
		{
			return;
		}
		
		// Only the first Data element is read. Each of its children is either a map element named
		// after a MapType or SKY.
		XmlNodeList		dataList 	= xmlDoc.GetElementsByTagName("Data");
		XmlNode			rootNode 	= dataList.Item(0);
		XmlNodeList		nodeList 	= rootNode.ChildNodes;
		
		for(int i = 0; i < nodeList.Count; i++)
		{
			XmlNodeList		mapList 	= nodeList[i].ChildNodes; // Boss or difficulty
			
			// Reaching SKY ends the scan, so any map element placed after it is never read.
			if(nodeList[i].Name == "SKY")
			{
				LoadSkySegments(mapList);
				break;
			}
			
			MapType 		mapType		= GlobalFunctions.ConvertStringToMapType(nodeList[i].Name);
			
			Dictionary<int, List<SegmentType>>		mapSegmentList	= new Dictionary<int, List<SegmentType>>();
			
			for(int j = 0; j< mapList.Count; j++)
			{
				// Elements other than Difficulty, Boss or Spirit fall back to key 0, and two such
				// elements make Dictionary.Add throw on the repeated key.
				int			difficultyValue		= 0;
				if(mapList[j].Name == "Difficulty")
				{
					difficultyValue		= GlobalFunctions.ConvertStringToInt(mapList[j].Attributes["id"].Value);
				}
				else
				if(mapList[j].Name == "Boss")
				{
					difficultyValue		= 11;
				}
				else
				if(mapList[j].Name == "Spirit")
				{
					difficultyValue		= 12;
				}
				
				XmlNodeList 			segmentList 		= mapList[j].ChildNodes;
				List<SegmentType>		segmentsPerMapList	= new List<SegmentType>();
				
				for(int idx = 0; idx < segmentList.Count; idx++)
				{
					SegmentType segmentType;
					segmentType 					= new SegmentType();
					segmentType.name				= segmentList[idx].Attributes["name"].Value;
					segmentType.size				= GlobalFunctions.ConvertStringToFloat(segmentList[idx].Attributes["size"].Value);
					segmentType.active				= GlobalFunctions.ConvertStringToBool(segmentList[idx].Attributes["active"].Value);
					
					// Each segment's data comes from its own resource under the map's Tool folder;
					// for example, map VISION, Boss, name a1 gives Data/Segments/VISIONTool/11/a1.
					segmentType.data				= SegmentDataLoader.LoadFromXml("Data/Segments/" + mapType + "Tool/" + difficultyValue + "/" + segmentType.name);
					
					segmentsPerMapList.Add(segmentType);
				}

				mapSegmentList.Add(difficultyValue, segmentsPerMapList);
			}
			
			// A map element that appears twice makes Dictionary.Add throw.
			m_segmentsManager.Add(mapType, mapSegmentList);
		}
	}

	private void LoadSkySegments(XmlNodeList list)
	{
		List<SegmentType>		skySegmentList	= new List<SegmentType>();
		
		for(int idx = 0; idx < list.Count; idx++)
		{
			SegmentType segmentType;
			segmentType 				= new SegmentType();
			segmentType.name			= list[idx].Attributes["name"].Value;
			segmentType.size			= GlobalFunctions.ConvertStringToFloat(list[idx].Attributes["size"].Value);
			segmentType.active			= GlobalFunctions.ConvertStringToBool(list[idx].Attributes["active"].Value);
				
			// Sky segment data has no difficulty level in its path, only the SkyTool folder.
			segmentType.data			= SegmentDataLoader.LoadFromXml("Data/Segments/SkyTool/" + segmentType.name);
			skySegmentList.Add(segmentType);
		}

		// Replaces the list wholesale, dropping the one Init created.
		m_skySegments	= skySegmentList;
	}
	
	
	public void LoadResources(MapType type)
	{
		// MapType.COUNT acts as a marker for the sky list rather than a real map. For any other
		// value, the indexer throws if the XML had no element for that map.
		if(type != MapType.COUNT)
		{
			foreach(KeyValuePair<int, List<SegmentType>> pair in m_segmentsManager[type])
			{
				List<SegmentType> list = pair.Value;
				foreach(SegmentType segmentType in list)
				{
					// Records whose data failed to load are skipped with a warning instead of
					// being passed on.
					if(segmentType.data == null)
					{
						Debug.LogWarning("Segment Data is null");
						continue;
					}
					SegmentDataLoader.LoadResources( ref m_prefabsToInstantiate, segmentType.data);
				}
			}
		}
		else
		{
			foreach(SegmentType segmentType in m_skySegments)
			{
				SegmentDataLoader.LoadResources( ref m_prefabsToInstantiate, segmentType.data);
			}
		}
	}
	
	public void LoadResources()
	{
		// Runs through the three named maps and then the sky. A map absent from the XML throws
		// here, and the remaining calls do not run.
		LoadResources(MapType.WARRIOR);
		LoadResources(MapType.HEART);
		LoadResources(MapType.VISION);
		LoadResources(MapType.COUNT);
	}

	public string[] GetSkySegments()
	{
		// Null before Init, so callers get an empty array instead of an exception.
		if(m_skySegments == null)
		{
			return new string[0];
		}

		string[] skySegments = new string[m_skySegments.Count];
		
		for(int i = 0; i < m_skySegments.Count; i++)
		{
			skySegments[i] = m_skySegments[i].name;
		}

		return skySegments;
	}
	#endregion
	#endregion
}
