/*
 * Reads a segment index XML and each segment's own XML from Resources into SegmentDataInGame
 * objects, grouped by map and difficulty, plus a flat list of sky segments. Init sets the order:
 * LoadSegments fills m_segmentsManager and m_skySegmentsManager, LockSegments builds the set of
 * locked names from the level table filled by AddLevelSegment, and LoadActiveSegments copies every
 * unlocked segment into m_activeSegments. The index-based getters read m_activeSegments, with
 * indexes into those filtered lists; GetSegmentIndexByName is the exception and indexes the
 * unfiltered lists. Unlocking rebuilds the active lists from scratch, and loading progress goes to
 * InitialLoadDisplay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;


/// <summary>
/// Needs an ItemManager on the same GameObject, because LockSegments reads the current crystal
/// level from it during Init.
/// </summary>
public class SegmentLoaderInGame : PSBehaviour
{
	/// <summary>
	/// Names of segments left out of the active lists. LockSegments replaces this set, and the
	/// unlock methods shrink it.
	/// </summary>
	private HashSet<string> m_lockedSegments;
	/// <summary>
	/// Maps a required level to one segment name. Only the first name added for a level is kept.
	/// </summary>
	private Dictionary<int, string> m_levelSegment = new Dictionary<int, string>();


	/// <summary>
	/// The unlocked subset of m_segmentsManager, per map and then per difficulty. GetSegment, the
	/// count getters and GetActiveSegmentIndexByName all index into these lists.
	/// </summary>
	private Dictionary<MapType, Dictionary<int, List<SegmentDataInGame>>> m_activeSegments;
	/// <summary>
	/// Every loaded map segment per map and difficulty, in XML order, whatever its lock state.
	/// </summary>
	private Dictionary<MapType, Dictionary<int, List<SegmentDataInGame>>> m_segmentsManager;
	/// <summary>
	/// Sky segments from all sky difficulties in one list, in document order. Locking never filters
	/// this list.
	/// </summary>
	private List<SegmentDataInGame> m_skySegmentsManager;

	private Dictionary<string, int> m_maxResources;
	/// <summary>
	/// Per model type counts, raised by SetResourceCount.
	/// </summary>
	private Dictionary<string, int> m_resourceCounter;

	/// <summary>
	/// Creates the collections before Init or any unlock call can use them.
	/// </summary>
	private void Awake ()
	{
		m_activeSegments = new Dictionary<MapType, Dictionary<int, List<SegmentDataInGame>>>();
		m_segmentsManager = new Dictionary<MapType, Dictionary<int, List<SegmentDataInGame>>>();
		m_skySegmentsManager = new List<SegmentDataInGame> ();
		m_lockedSegments = new HashSet<string> ();

		m_maxResources = new Dictionary<string, int>();
		m_resourceCounter = new Dictionary<string, int>();

	}

	/// <summary>
	/// Takes effect on locking only if called before Init reaches LockSegments, because the level
	/// table is read only there. Null names are ignored. Adding (3, "A") and then (3, "B") keeps
	/// "A".
	/// </summary>
	public void AddLevelSegment(int level, string segmentName) {
		if (segmentName == null) {
			return;
		}

		if (!m_levelSegment.ContainsKey (level)) {
			m_levelSegment.Add (level, segmentName);
		}
	}

	/// <summary>
	/// Removing a name that is not locked changes nothing, but the active lists are still rebuilt.
	/// The Clear is required because LoadActiveSegments uses Dictionary.Add, which throws if a map
	/// key is already present.
	/// </summary>
	public void UnlockSegment(string segmentName){
		if (segmentName == null) {
			return;
		}
	
		m_lockedSegments.Remove (segmentName);

		m_activeSegments.Clear ();

		LoadActiveSegments ();
	}

	/// <summary>
	/// Rebuilds the lists the same way as UnlockSegment, but with an empty lock set, so every
	/// loaded segment becomes active.
	/// </summary>
	public void UnlockAllSegments() {
		m_lockedSegments.Clear ();

		m_activeSegments.Clear ();
		
		LoadActiveSegments ();
	}

	/// <summary>
	/// index is a position in the filtered active list, so it must be below
	/// GetSegmentCountOfMapDifficulty. A missing map or difficulty key throws KeyNotFoundException.
	/// </summary>
	public SegmentDataInGame GetSegment(MapType map, int difficulty, int index){
		return m_activeSegments [map] [difficulty] [index];
	}

	/// <summary>
	/// Returns the same SegmentDataInGame object as GetSegment, not a string.
	/// </summary>
	public SegmentDataInGame GetSegmentName(MapType map, int difficulty, int index){
		return m_activeSegments [map] [difficulty] [index];
	}

	/// <summary>
	/// Indexes the flat sky list, where all sky difficulties are mixed in load order.
	/// </summary>
	public SegmentDataInGame GetSkySegment(int index){
		return m_skySegmentsManager [index];
	}

	public int GetSegmentCountOfMapDifficulty(MapType map, int difficulty){
		return m_activeSegments [map] [difficulty].Count;
	}

	public int GetSkySegmentCount(){
		return m_skySegmentsManager.Count;
	}

	/// <summary>
	/// Counts the difficulty keys of the map's active lists. LoadActiveSegments builds these keys
	/// as 0 to n-1.
	/// </summary>
	public int GetCountOfDifficulty(MapType map){
		return m_activeSegments [map].Count;
	}

	/// <summary>
	/// Gets the index of a segment by map, difficulty and name.
	/// </summary>
	/// <returns>Index of the segment; if the segment is not found, returns -1.</returns>
	public int GetSegmentIndexByName(MapType map, int difficulty, string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return -1;
		}

		// Searches the full list, locked segments included, so the result can differ from the
		// active index. With [A, B, C] and B locked, C is 2 here but 1 in m_activeSegments. An
		// unknown map or difficulty throws KeyNotFoundException, and the first of any duplicate
		// names wins.
		List<SegmentDataInGame> segmentDifficultyList = m_segmentsManager[map][difficulty];

		for (int i = 0; i < segmentDifficultyList.Count; i++)
		{
			SegmentDataInGame segment = segmentDifficultyList[i];

			if (segment.name == name)
			{
				return i;
			}
		}

		return -1;
	}
	/**
	 * Return the index of the segment in the activeSegments
	 * For correctly display at path segments selection in GUI
	 */
	public int GetActiveSegmentIndexByName(MapType map, int difficulty, string name)
	{
		// Every failure path logs an error and returns 0. That is also the index of the first
		// active segment, so a caller cannot tell a miss from a hit on it.
		if (string.IsNullOrEmpty(name))
		{
			Debug.LogError("[SegmentLoaderInGame.GetActiveSegmentIndexByName()] name is null or empty");
			return 0;
		}

		if (!m_activeSegments.ContainsKey(map)) {
			Debug.LogError(string.Format( "[SegmentLoaderInGame.GetActiveSegmentIndexByName()] m_activeSegments doesn't contain key for map:{0}", map));
			return 0;
		}

		if (!m_activeSegments[map].ContainsKey(difficulty))
		{
			Debug.LogError (string.Format ("[SegmentLoaderInGame.GetActiveSegmentIndexByName()] m_activeSegments map {0} doesn't difficulty:{1}", map, difficulty));
			return 0;
		}

		// The filtered list gives the position that GetSegment and the GUI selection expect.
		List<SegmentDataInGame> segmentDifficultyList = m_activeSegments[map][difficulty];

		for (int i = 0; i < segmentDifficultyList.Count; i++)
		{
			SegmentDataInGame segment = segmentDifficultyList[i];
			
			if (segment.name == name)
			{
				return i;
			}
		}

		Debug.LogError (string.Format("[SegmentLoaderInGame.GetActiveSegmentIndexByName()] segment name:{0} not found in list, could be locked, or not active. Returning 0 as difficulty index", name));

		return 0;
	}

	public IEnumerator Init(){
		// Only the WARRIOR map and the sky data are loaded. Waiting here ensures locking runs on
		// complete lists.
		yield return StartCoroutine (LoadSegments (MapType.WARRIOR));

		// Must run after loading and before LoadActiveSegments, which filters by m_lockedSegments.
		LockSegments ();
		LoadActiveSegments();

		// Fires once the active lists exist, even when the segments resource was missing and
		// nothing was loaded.
		EventServer.AllDataLoaded ();

		yield break;
	}

	private void LockSegments(){
		// GetComponent returns null without an ItemManager on this GameObject, and the call then
		// throws NullReferenceException.
		int currentLevel = gameObject.GetComponent<ItemManager>().GetCurrentCrystalLevel();

		// Locks every segment whose level is above the current one. With levels {2: A, 5: B} and
		// current level 3, only B is locked. Assigning a new set discards any earlier unlocks.
		m_lockedSegments = new HashSet<string> (m_levelSegment.Where (p => p.Key > currentLevel).ToDictionary (p => p.Key, p => p.Value).Values);
	}

	private void LoadActiveSegments(){
		// Loop counters are cast to keys. Map keys must therefore be MapType values 0 to Count-1,
		// and difficulty keys exactly 0 to n-1, otherwise the indexer throws KeyNotFoundException.
		for (int map = 0; map < m_segmentsManager.Count; map++) {
			Dictionary<int, List<SegmentDataInGame>> difficultyActiveSegments = new Dictionary<int, List<SegmentDataInGame>>();
			for (int difficulty = 0; difficulty < m_segmentsManager[(MapType)map].Count; difficulty++) {
				List<SegmentDataInGame> segmentsList = new List<SegmentDataInGame>();
				// Filtering keeps XML order, so active indexes follow the order of the unlocked
				// segments in the data.
				segmentsList = m_segmentsManager[(MapType)map][difficulty].Where(p => !m_lockedSegments.Contains<string>(p.name)).ToList<SegmentDataInGame>();
				difficultyActiveSegments.Add(difficulty,  segmentsList);
			}
			
			// Add throws if the map is already present, which is why every caller clears
			// m_activeSegments first.
			m_activeSegments.Add((MapType) map, difficultyActiveSegments);
		}
	}
	
	private IEnumerator LoadSegments(MapType mapTypeToLoad)
	{
		// If the index resource is missing, the coroutine ends with nothing loaded, and Init still
		// locks, builds empty active lists and fires AllDataLoaded.
		TextAsset textAsset = (TextAsset) Resources.Load ("Data/Segments/segments", typeof(TextAsset));

		XmlDocument xmlDoc=new XmlDocument();
		if (textAsset == null) {
			yield break;
		}

		xmlDoc.LoadXml (textAsset.text);
		if (xmlDoc == null)
		{
			yield break;
		}

		XmlNodeList dataList= xmlDoc.GetElementsByTagName("Data");
		// Only the first Data element is read. Its children are map nodes compared by name with
		// MapType.ToString(), or the SKY node.
		XmlNode dataInfo=dataList.Item(0);
		XmlNodeList dataContent = dataInfo.ChildNodes;

		//get total node count for progress counter
		int totalNodes = 0;
		// This first pass only sizes the progress bar. It counts every segment node under the
		// requested map and under SKY, active or not.
		for (int mapIndex = 0; mapIndex < dataContent.Count; mapIndex++) {
			string mapTypeName = dataContent [mapIndex].Name;

			if (mapTypeName != mapTypeToLoad.ToString() && mapTypeName != "SKY") {
				continue;
			}

			XmlNodeList mapChild = dataContent[mapIndex].ChildNodes;

			for (int difficultyIndex = 0; difficultyIndex < mapChild.Count; difficultyIndex++) {
				XmlNodeList difficultyChild = mapChild [difficultyIndex].ChildNodes;
				totalNodes += difficultyChild.Count;
			}
		}
		// Adds to endValue instead of replacing it, so any total already there is kept.
		InitialLoadDisplay.Instance.endValue += totalNodes;

		for (int mapIndex = 0; mapIndex < dataContent.Count; mapIndex++) {
			XmlNodeList mapChild = dataContent [mapIndex].ChildNodes;

			// Reaching SKY loads the sky segments and then ends the whole coroutine. Map nodes
			// placed after SKY in the file are never read.
			if (dataContent [mapIndex].Name == "SKY") {
				yield return StartCoroutine (LoadSkySegments (mapChild));
				yield break;
			}

			MapType mapTypeFromData = GlobalFunctions.ConvertStringToMapType (dataContent [mapIndex].Name);

			if (mapTypeFromData != mapTypeToLoad) {
				continue;
			}

			Dictionary<int, List<SegmentDataInGame>> segmentDictionary = new Dictionary<int, List<SegmentDataInGame>> ();
			for (int type = 0; type < mapChild.Count; type++) {
	
				int difficultyValue = 0;
				// A Difficulty node uses its id attribute, Boss maps to 11, Spirit to 12, and any
				// other node name to 0.
				if (mapChild [type].Name == "Difficulty") {
					difficultyValue = GlobalFunctions.ConvertStringToInt (mapChild [type].Attributes ["id"].Value);
				} else if (mapChild [type].Name == "Boss") {
					difficultyValue = 11;
				} else if (mapChild [type].Name == "Spirit") {
					difficultyValue = 12;
				}
	
				XmlNodeList difficultyChild = mapChild [type].ChildNodes;
				List<SegmentDataInGame> segmentList = new List<SegmentDataInGame> ();
				for (int segmentIndex = 0; segmentIndex < difficultyChild.Count; segmentIndex++) {
					SegmentDataInGame segment = new SegmentDataInGame ();
	
					bool segmentActive = false;
					// While an AutoStartForTesting instance exists, every segment is loaded and
					// the active attribute is not read.
					if (AutoStartForTesting.Instance != null) {
						segmentActive = true;
					} else {
						segmentActive = GlobalFunctions.ConvertStringToBool (difficultyChild [segmentIndex].Attributes ["active"].Value);
					}
	
					// Skipped segments are not loaded, but they still advance progressValue
					// because the first pass counted them in endValue.
					if (!segmentActive) {
						InitialLoadDisplay.Instance.progressValue ++;
						continue;
					}
	
					segment.name = difficultyChild [segmentIndex].Attributes ["name"].Value;
					segment.size = GlobalFunctions.ConvertStringToFloat (difficultyChild [segmentIndex].Attributes ["size"].Value);
					segment.difficulty = difficultyValue;
	
					// Each segment's contents come from its own resource. Map WARRIOR, difficulty
					// 3 and name A give Data/Segments/WARRIOR/3/A.
					yield return StartCoroutine (LoadDataFromXml (string.Format ("Data/Segments/{0}/{1}/{2}", mapTypeFromData, difficultyValue, segment.name), segment));

					segmentList.Add (segment);
					InitialLoadDisplay.Instance.progressValue ++;
				}

				// Add throws ArgumentException if two nodes give the same difficulty, for example
				// two unrecognised node names that both become 0.
				segmentDictionary.Add (difficultyValue, segmentList);
			}
	
			// Add throws if the same map node appears twice in the data.
			m_segmentsManager.Add (mapTypeFromData, segmentDictionary);
		}

		yield break;
	}


	private IEnumerator LoadSkySegments(XmlNodeList list)
	{
		// A Difficulty node passes its id to each child. Any other node is itself a segment with
		// the default difficulty 1. Everything goes into the one flat sky list.
		for (int node = 0; node < list.Count; node++) {
			XmlNode listNode = list [node];

			if (listNode.Name == "Difficulty") {
				int difficultyValue = GlobalFunctions.ConvertStringToInt (list [node].Attributes ["id"].Value);
				XmlNodeList difficultyChild = list [node].ChildNodes;
				for (int segmentIndex = 0; segmentIndex < difficultyChild.Count; segmentIndex++) {
					yield return StartCoroutine (AddSegmentToSegmentsManager (difficultyChild [segmentIndex], difficultyValue));
					InitialLoadDisplay.Instance.progressValue ++;
				}
			} else {
				yield return StartCoroutine (AddSegmentToSegmentsManager (listNode));
			}
		}
		yield break;
	}

	/// <summary>
	/// Sky segments skip the active check. Their contents come
	/// from Data/Segments/Sky/&lt;name&gt;.
	/// </summary>
	private IEnumerator AddSegmentToSegmentsManager(XmlNode node, int difficultyValue = 1)
	{
		SegmentDataInGame segment = new SegmentDataInGame ();
		segment.name = node.Attributes ["name"].Value;
		segment.size = GlobalFunctions.ConvertStringToFloat (node.Attributes ["size"].Value);
		segment.difficulty = difficultyValue;

		yield return StartCoroutine (LoadDataFromXml ("Data/Segments/Sky/" + segment.name, segment));

		m_skySegmentsManager.Add (segment);

	}

	/// <summary>
	/// If the resource is missing, the segment keeps only name, size and difficulty, and the caller
	/// still adds it. Children of the first Segment element are sent by name to a loader that fills
	/// the matching list on segmentData, and unknown names are ignored. The body never yields a
	/// value, so it runs to the end as soon as it is started.
	/// </summary>
	private IEnumerator LoadDataFromXml(string path, SegmentDataInGame segmentData)
	{
		TextAsset textAsset = (TextAsset) Resources.Load (path, typeof(TextAsset));

		XmlDocument xmlDoc=new XmlDocument();

		if (textAsset == null) {
			yield break;
		}

		xmlDoc.LoadXml (textAsset.text);
		if (xmlDoc == null)
		{
			yield break;
		}

		XmlNodeList dataList= xmlDoc.GetElementsByTagName("Segment");
		XmlNode dataInfo=dataList.Item(0);
		XmlNodeList dataContent = dataInfo.ChildNodes;

		for (int element = 0; element < dataContent.Count; element++)
		{
			if( dataContent[element].Name == "Parts" )
			{
				LoadSegmentParts(dataContent[element], ModelCategory.PARTS, segmentData);
			}
			else if( dataContent[element].Name == "Powerups" )
			{
				LoadPowerUps(dataContent[element], ModelCategory.POWERUPS, segmentData);
			}
			else if (dataContent[element].Name == "Obstacles")
			{
				LoadObstacles(dataContent[element], ModelCategory.OBSTACLES, segmentData);
			}
			else if (dataContent[element].Name == "Items")
			{
				LoadItems(dataContent[element], ModelCategory.ITEMS, segmentData);
			}
			else if (dataContent[element].Name == "Other")
			{
				LoadOther(dataContent[element], ModelCategory.OTHER, segmentData);
			}
			else if (dataContent[element].Name == "Grinds")
			{
				LoadGrinds(dataContent[element], ModelCategory.GRINDS, segmentData);
			}
			else if (dataContent[element].Name == "Currencies")
			{
				LoadCurrencies(dataContent[element], ModelCategory.CURRENCIES, segmentData);
			}
			else if (dataContent[element].Name == "DoubleRamps")
			{
				LoadDoubleRamps(dataContent[element], ModelCategory.DOUBLE_RAMPS, segmentData);
			}
		}
		
		yield break;
	}

	/// <summary>
	/// Raises the count for modelType, starting at 1 the first time it is seen. path is not read.
	/// </summary>
	private void SetResourceCount(string modelType, string path)
	{
		if (m_resourceCounter.ContainsKey (modelType)) {
			m_resourceCounter [modelType]++;
		} else {
			m_resourceCounter.Add(modelType, 1);
		}
	}

	
	private void LoadSegmentParts(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			string name = contentNodeList[i].Attributes["ModelType"].Value;
			SegmentPartType type = GlobalFunctions.ConvertStringToSegmentPartType(contentNodeList[i].Attributes["type"].Value);
			Vector3 position = LoadVector3(contentNodeList[i]);
			Quaternion rotation = LoadQuaternion(contentNodeList[i]);
			string path = contentNodeList[i].Attributes["path"].Value;
			float size = 0;


			// Only SEGMENT parts read a size attribute. Every other part gets 0.
			if (type == SegmentPartType.SEGMENT) {
				size = GlobalFunctions.ConvertStringToFloat (contentNodeList [i].Attributes ["size"].Value);
			}

			// The mesh name is the last path segment in upper case, so Models/Road/road_a gives
			// ROAD_A. With no slash, LastIndexOf returns -1 and the whole path is used.
			int index = path.LastIndexOf("/");
			string meshResourceName = path.Substring(index+1).ToUpper();

			PhysicObject physicObject = new PhysicObject(meshResourceName, modelCategory, position, rotation, path, type, size);
			segmentData.m_physicObjects.Add(physicObject);
		}
	}

	/// <summary>
	/// Copies every attribute of node into a name-to-value map. Attribute names are unique within
	/// an XML element, so Add does not collide.
	/// </summary>
	private Dictionary<string, string> LoadAttributesToDictionary(XmlNode node)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();

		XmlAttributeCollection  attrs = node.Attributes;

		for (int i = 0; i <  attrs.Count; i++)
		{
			dict.Add(attrs[i].Name, attrs[i].Value);
		}

		return dict;
	}

	private void LoadPowerUps(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			string name = contentNodeList[i].Attributes["ModelType"].Value;
			Vector3 position = LoadVector3(contentNodeList[i]);
			Quaternion rotation = LoadQuaternion(contentNodeList[i]);
			string path = contentNodeList[i].Attributes["path"].Value;

			Dictionary<string, string> percentages = new Dictionary<string, string>() ;

			// Each of the ten chances is stored as its raw attribute string. A missing one is
			// logged and left out of the dictionary, and loading carries on.
			AddAttributeOrShowWarning (contentNodeList [i], "pBuffalo", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pRideCart", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pCoinMagnet", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pCoinsMultiplier", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pFly", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pMagicGlassBridge", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pSlowTime", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pShield", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pSuperStart", segmentData, ref percentages);
			AddAttributeOrShowWarning (contentNodeList [i], "pHighJump", segmentData, ref percentages);

			PowerUpObject powerupObj = new PowerUpObject(name, modelCategory, position, rotation, path, percentages);
			
			segmentData.m_powerUpObjects.Add(powerupObj);
		}
	}

	private void AddAttributeOrShowWarning(XmlNode node, string attributeName, SegmentDataInGame segmentData,  ref Dictionary<string, string> percentages ) {
		// The indexer yields null for an absent attribute, which is the case that triggers the
		// warning.
		XmlNode foundAttribute = node.Attributes[attributeName];
		if (foundAttribute == null) {
			Debug.LogWarningFormat ("PowerUp {0} attribute is missing in segment {1} {2}", attributeName, segmentData.name, segmentData.difficulty);
			return;
		}
		percentages.Add(attributeName, foundAttribute.Value);
	}

	private void LoadGrinds(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			LoadGrind(contentNodeList[i], modelCategory, segmentData);
		}
	}

	/// <summary>
	/// A grind's children are its parts. The child whose positionZ is 0 supplies the grind's own
	/// model name and path, and every other child becomes a sub-item.
	/// </summary>
	private void LoadGrind(XmlNode element, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = element.ChildNodes;

		string parentName = string.Empty;
		Vector3 parentPosition = LoadVector3(element);
		Quaternion parentRotation = LoadQuaternion(element);
		string parentPath = string.Empty;

		List<SegmentObject> subItems = new List<SegmentObject>();

		for (int i = 0; i < contentNodeList.Count; i++)
		{
			// Every child must have positionZ, or reading Value throws NullReferenceException. If
			// no child has 0, the grind keeps an empty name and path. If several have 0, the last
			// one wins.
			float count = GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionZ"].Value);

			//item without Z offset holds the grind model itself
			if (count == 0.0f)
			{
				parentName = contentNodeList[i].Attributes["ModelType"].Value;
				parentPath = contentNodeList[i].Attributes["path"].Value;

			}
			else
			{
				string name = contentNodeList[i].Attributes["ModelType"].Value;
				// Sub-items take the grind's X and Y and offset only Z. A grind at z 10 with
				// positionZ 2.5 puts the item at z 12.5. The rotation is the child's own and is
				// not combined with the grind's.
				Vector3 position = parentPosition;
				position.z += GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionZ"].Value);
				Quaternion rotation = LoadQuaternion(contentNodeList[i]);
				string path = contentNodeList[i].Attributes["path"].Value;


				SegmentObject subItemObject = new SegmentObject(name, modelCategory, position, rotation, path);
				subItems.Add(subItemObject);
			}		
		}

		GrindObject grindObject = new GrindObject(parentName, modelCategory, parentPosition, parentRotation, parentPath, subItems);
		segmentData.m_grindObjects.Add(grindObject);


	}


	private void LoadDoubleRamps(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			LoadDoubleRamp(contentNodeList[i], modelCategory, segmentData);
		}
	}
	
	private void LoadDoubleRamp(XmlNode element, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = element.ChildNodes;
		// The ramp itself needs ModelType and path attributes. Its position and rotation fall back
		// to zero and identity.
		string parentName = element.Attributes["ModelType"].Value;
		Vector3 parentPosition = LoadVector3(element);
		Quaternion parentRotation = LoadQuaternion(element);
		string parentPath = element.Attributes["path"].Value;

		List<SegmentObject> subItems = new List<SegmentObject>();

		for (int i=0; i < contentNodeList.Count; i++)
		{
			SegmentObject subItemObject = null;
			// A name containing CURRENCY becomes a plain SegmentObject. Every other child becomes
			// a PowerUpObject.
			string name = contentNodeList[i].Attributes["ModelType"].Value;

			//check if its a currency
			if (name.IndexOf("CURRENCY") != -1) {
				// Children keep the ramp's X and offset Y and Z. A ramp at (2, 0, 30) with
				// positionY 1 and positionZ 4 puts the child at (2, 1, 34).
				Vector3 position = parentPosition;
				position.y += GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionY"].Value);
				position.z += GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionZ"].Value);
				Quaternion rotation = LoadQuaternion(contentNodeList[i]);
				string path = contentNodeList[i].Attributes["path"].Value;
				
				subItemObject = new SegmentObject(name, modelCategory, position, rotation, path);
			} else {
				Vector3 position = parentPosition;
				position.y += GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionY"].Value);
				position.z += GlobalFunctions.ConvertStringToFloat(contentNodeList[i].Attributes["positionZ"].Value);
				Quaternion rotation = LoadQuaternion(contentNodeList[i]);
				string path = contentNodeList[i].Attributes["path"].Value;
				
				Dictionary<string, string> percentages = new Dictionary<string, string>();
				
				// All ten chance attributes are required here. A missing one throws
				// NullReferenceException, where LoadPowerUps only warns.
				percentages.Add("pBuffalo", contentNodeList[i].Attributes["pBuffalo"].Value);
				percentages.Add("pRideCart", contentNodeList[i].Attributes["pRideCart"].Value);
				percentages.Add("pCoinMagnet", contentNodeList[i].Attributes["pCoinMagnet"].Value);
				percentages.Add("pCoinsMultiplier", contentNodeList[i].Attributes["pCoinsMultiplier"].Value);
				percentages.Add("pFly", contentNodeList[i].Attributes["pFly"].Value);
				percentages.Add("pMagicGlassBridge", contentNodeList[i].Attributes["pMagicGlassBridge"].Value);
				percentages.Add("pSlowTime", contentNodeList[i].Attributes["pSlowTime"].Value);
				percentages.Add("pShield", contentNodeList[i].Attributes["pShield"].Value);
				percentages.Add("pSuperStart", contentNodeList[i].Attributes["pSuperStart"].Value);
				percentages.Add("pHighJump", contentNodeList[i].Attributes["pHighJump"].Value);
				subItemObject = new PowerUpObject(name, modelCategory, position, rotation, path, percentages);
			}

			subItems.Add(subItemObject);
		}

		DoubleRampObject doubleRampObject = new DoubleRampObject(parentName, modelCategory, parentPosition, parentRotation, parentPath, subItems);
		segmentData.m_doubleRampObjects.Add(doubleRampObject);
		
	}


	private void LoadCurrencies(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;

		for (int i=0; i < contentNodeList.Count; i++)
		{
			// The indexer returns null when ModelType is absent, and that is what separates single
			// currencies from groups.
			XmlAttribute modelType = contentNodeList [i].Attributes ["ModelType"];

			//if node does not contain attribute ModelType - it's not a single element but section with internal elements
			if (modelType != null) {
				// A single currency keeps its absolute position and reads count and distance from
				// its own attributes.
				CurrencyObject simpleCurrency = CreateCurrencyObject(contentNodeList[i], modelCategory, Vector3.zero, false);
				segmentData.m_currencyObjects.Add(simpleCurrency);
				continue;
			}

			XmlNodeList childNodeList = contentNodeList [i].ChildNodes;
			// Group children are placed relative to the group. A group at (0, 0, 20) and a child
			// at (1, 0, 2) give (1, 0, 22).
			Vector3 parentPosition = LoadVector3 (contentNodeList [i]);
		
			int count = childNodeList.Count;
			for (int j=0; j < count; j++) {
				CurrencyObject currencyObject = CreateCurrencyObject(childNodeList[j], 
				                             modelCategory, 
				                             parentPosition, 
				                             true);
			
				segmentData.m_currencyObjects.Add(currencyObject);
			}

		}
	}

	/// <summary>
	/// When hasParts is true, the position is offset by parentPosition and the object gets a fixed
	/// count of 1 and distance 0. Otherwise the count and distance attributes are required and
	/// parentPosition is not applied.
	/// </summary>
	private CurrencyObject CreateCurrencyObject(XmlNode node, ModelCategory modelCategory, Vector3 parentPosition, bool hasParts) {
		Quaternion rotation = LoadQuaternion(node);
		string path = node.Attributes["path"].Value;
		
		Vector3 position = LoadVector3(node);
		
		string type = node.Attributes["ModelType"].Value;

		CurrencyObject currencyObj;

		if (hasParts)
		{
			position = position + parentPosition;
			currencyObj = new CurrencyObject(type, modelCategory, position, rotation, path, 1, 0);
		}
		else
		{
			int count = GlobalFunctions.ConvertStringToInt(node.Attributes["count"].Value);
			float distance = GlobalFunctions.ConvertStringToFloat(node.Attributes["distance"].Value);
			currencyObj = new CurrencyObject(type, modelCategory, position, rotation, path, count, distance);
		}
		return currencyObj;
	}
	
	
	
	private void LoadObstacles(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		LoadSegmentObstacle(xmlNode, modelCategory, segmentData.m_obstacleObjects);
	}
	
	private void LoadItems(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		LoadSegmentObject(xmlNode, modelCategory, segmentData.m_itemObjects);
	}
	
	private void LoadOther(XmlNode xmlNode, ModelCategory modelCategory, SegmentDataInGame segmentData)
	{
		LoadSegmentObject(xmlNode, modelCategory, segmentData.m_otherStuffObjects);
	}
	
	private void LoadSegmentObject(XmlNode xmlNode, ModelCategory modelCategory, List<SegmentObject> segmentList)
	{
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			string name = contentNodeList[i].Attributes["ModelType"].Value;
			Vector3 position = LoadVector3(contentNodeList[i]);
			Quaternion rotation = LoadQuaternion(contentNodeList[i]);
			string path = contentNodeList[i].Attributes["path"].Value;
			
			SegmentObject segmentObject = new SegmentObject(name, modelCategory, position, rotation, path);
			segmentList.Add(segmentObject);
		}
	}
	
	private void LoadSegmentObstacle(XmlNode xmlNode, ModelCategory modelCategory, List<SegmentObject> segmentList)
	{
		//different kind of loading because of some specific dual attributes and elements
		XmlNodeList contentNodeList = xmlNode.ChildNodes;
		for (int i=0; i < contentNodeList.Count; i++)
		{
			string name = contentNodeList[i].Attributes["ModelType"].Value;
			Vector3 position = LoadVector3(contentNodeList[i]);
			Quaternion rotation = LoadQuaternion(contentNodeList[i]);
			
			// Without scaleX the scale is (0, 0, 0), not (1, 1, 1). When scaleX is present, scaleY
			// and scaleZ must exist too.
			Vector3 scale = LoadScale(contentNodeList[i]);
			// The optional settings below default to false or 0 when their attribute is absent.
			bool shadow = LoadBool(contentNodeList[i], "enableShadow");
			float playerDistance = LoadFloat(contentNodeList[i], "playerDistance");
			float speed = LoadFloat(contentNodeList[i], "speed");
			float bounciness = LoadFloat(contentNodeList[i], "bounciness");
			bool matchPlayerArrival = LoadBool(contentNodeList[i], "matchPlayerArrival");
			bool awaitDoubleRamp = LoadBool(contentNodeList[i], "awaitDoubleRamp");
			bool useStartPoint = LoadBool(contentNodeList[i], "useStartPoint");
			// Reads arrivalStartX, arrivalStartY and arrivalStartZ, each defaulting to 0.
			Vector3 arrivalStart = LoadVector3(contentNodeList[i], "arrivalStart");
			string path= contentNodeList[i].Attributes["path"].Value;

			SegmentObject segmentObject = new SegmentObject(name, modelCategory, position, scale, rotation, 
			                                                shadow, playerDistance, speed, bounciness, matchPlayerArrival, 
			                                                awaitDoubleRamp, useStartPoint, arrivalStart, path);
			segmentList.Add(segmentObject);
		}
	}

	/// <summary>
	/// Returns 0 when the attribute is absent.
	/// </summary>
	private float LoadFloat(XmlNode element, string propertyName) {
		if (element.Attributes [propertyName] != null) {
			return GlobalFunctions.ConvertStringToFloat(element.Attributes [propertyName].Value);
		}		
		
		return 0.0f;
	}

	/// <summary>
	/// Returns false when the attribute is absent.
	/// </summary>
	private bool LoadBool(XmlNode element, string propertyName) {
		if (element.Attributes [propertyName] != null) {
			return GlobalFunctions.ConvertStringToBool(element.Attributes [propertyName].Value);
		}
		
		return false;
	}

	private Vector3 LoadScale(XmlNode element) {
		float x = 0.0f;
		float y = 0.0f;
		float z = 0.0f;
		
		if (element.Attributes ["scaleX"] != null) {
			x = GlobalFunctions.ConvertStringToFloat(element.Attributes ["scaleX"].Value);
			y = GlobalFunctions.ConvertStringToFloat( element.Attributes ["scaleY"].Value);
			z = GlobalFunctions.ConvertStringToFloat( element.Attributes ["scaleZ"].Value);
		}
		return new Vector3(x, y, z);
	}

	private Vector3 LoadVector3(XmlNode element) {
		return LoadVector3 (element, "position");
	}

	/// <summary>
	/// Each axis is optional on its own. An element with only positionZ 5 yields (0, 0, 5).
	/// </summary>
	private Vector3 LoadVector3(XmlNode element, string propertyPrefix) {

		string propertyNameX = propertyPrefix + "X";
		string propertyNameY = propertyPrefix + "Y";
		string propertyNameZ = propertyPrefix + "Z";

		float x = (element.Attributes [propertyNameX] != null) ? GlobalFunctions.ConvertStringToFloat(element.Attributes [propertyNameX].Value) : 0.0f;
		float y = (element.Attributes [propertyNameY] != null) ? GlobalFunctions.ConvertStringToFloat(element.Attributes [propertyNameY].Value) : 0.0f;
		float z = (element.Attributes [propertyNameZ] != null) ? GlobalFunctions.ConvertStringToFloat(element.Attributes [propertyNameZ].Value) : 0.0f;
		  
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Stays identity unless rotationW is present. In that case rotationX, rotationY and rotationZ
	/// are required as well. Unity's Quaternion constructor takes x, y and z first and w last.
	/// </summary>
	private Quaternion LoadQuaternion(XmlNode element) {
		Quaternion quaternionIdentity = Quaternion.identity;

		float w = quaternionIdentity.w;
		float x = quaternionIdentity.x;
		float y = quaternionIdentity.y;
		float z = quaternionIdentity.z;
		
		if (element.Attributes ["rotationW"] != null) {
			w = GlobalFunctions.ConvertStringToFloat(element.Attributes ["rotationW"].Value);
			x = GlobalFunctions.ConvertStringToFloat( element.Attributes ["rotationX"].Value);
			y = GlobalFunctions.ConvertStringToFloat( element.Attributes ["rotationY"].Value);
			z = GlobalFunctions.ConvertStringToFloat( element.Attributes ["rotationZ"].Value);
		}
		return new Quaternion(x, y, z, w);
	}
}
