/*
 * Streams an endless track ahead of the player. LoadSegment picks segment data into a queue, which
 * is kept just over 350 units long, by debug override, tutorial names, mission gate or difficulty
 * band, and it avoids recently used names. CreateSegment turns the front of that queue into ground
 * pieces and pending object records, and CheckCurrentSegment tracks which built segment the player
 * has entered. Each LateUpdate the pending records that come within visible range are taken from
 * the pool and placed. Init (after Start) must run before any of this, and superjump events tween
 * global shader curvature.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Linq;
using System.Text;
using DG.Tweening;

public class MapManager : PSBehaviour
{
	/// <summary>
	/// Set by Awake; a later Awake destroys the earlier component, so only the newest manager stays
	/// reachable through GetInstance.
	/// </summary>
	private static MapManager m_instance;
	public SegmentLoaderInGame m_segmentLoader;

	/// <summary>
	/// Returns null until some Awake has run.
	/// </summary>
	public static MapManager GetInstance()
	{
		return m_instance;
	}

	/// <summary>
	/// Record of one built segment. CreateSegment appends it to m_segmentInfoByZ, and
	/// CheckCurrentSegment moves it into currentSegment once the player passes its start z.
	/// </summary>
	public class SegmentInfo
	{
		private static SegmentInfo m_empty;
		public string name;
		public float size;
		public int difficulty;
		public float zPosition;

		public SegmentInfo(string name, float size, int difficulty, float z)
		{
			this.name = name;
			this.size = size;
			this.difficulty = difficulty;
			this.zPosition = z;
		}

		/// <summary>
		/// Lazily created shared instance that stands for "no segment yet". Every holder shares the
		/// same object, so its fields must not be changed.
		/// </summary>
		public static SegmentInfo Empty {
			get {
				if(m_empty == null) {
					m_empty = new SegmentInfo(string.Empty, 0, 0, 0);
				}
				return m_empty;
			}
		}
	}

	/// <summary>
	/// Static, so it is readable without an instance; Start and DestroyObjectsList reset it to
	/// SegmentInfo.Empty.
	/// </summary>
	public static SegmentInfo currentSegment { get; private set; }
	public GameWorldContainer gameWorld { get; set; }
	/// <summary>
	/// Driven by SetShaderCurve's tweens; the shader receives this value times 0.001.
	/// </summary>
	public float currentCurveX { get; set; }
	public float currentCurveY { get; set; }

	
	/// <summary>
	/// LoadSegment keeps adding segment data until the queued sizes sum to more than this.
	/// </summary>
	private const float MINIMUM_DISTANCE = 350.0f;
	/// <summary>
	/// GenerateMapSegments builds the next segment once the player is within this distance of
	/// m_lastCreatedSegmentPosition.
	/// </summary>
	private const float MINIMUM_CONSTRUCTION_DISTANCE = 165.0f;
	/// <summary>
	/// A pending object is placed once its z is no more than this far ahead of the player; objects
	/// already behind the player also pass the test.
	/// </summary>
	private const float MAXIMUM_VISIBLE_DISTANCE = 150.0f;
	private const float GATERAMP_CONSTRUCTION_DISTANCE = 130.0f;

	/// <summary>
	/// Target curvature for ApplyCurve and the Init coroutines, before the 0.001 scale.
	/// </summary>
	public const float SHADER_CURVE_X = 1.0f;
	public const float SHADER_CURVE_Y = 0.8f;

	/// <summary>
	/// A non-null segmentPath puts the whole manager in test mode: one prefab is repeated and no
	/// queue or pooled objects are used.
	/// </summary>
	public struct SegmentPrefab
	{
		public GameObject segmentPath;
		public float size;
	}

	/// <summary>
	/// Half of this offsets each segment's origin from its start z.
	/// </summary>
	private float PART_SIZE = BuildGroundSegment.PART_SIZE;

	public float m_v;
	/// <summary>
	/// Capacity of m_lastSegmentNames, so a name can come back after three other picks.
	/// </summary>
	private int m_segmentsAllowedBetweenRepeat = 3;
	/// <summary>
	/// Counts segments chosen by LoadSegment, excluding tutorial-named ones; it selects the
	/// difficulty band and the gate moment.
	/// </summary>
	private int m_segmentCount;
	/// <summary>
	/// Summed size of the same segments counted by m_segmentCount; used to place the gate.
	/// </summary>
	private float m_segmentDistance;
	private Queue<string> m_lastSegmentNames;
	/// <summary>
	/// Z where the next built segment starts; each build advances it by that segment's size.
	/// </summary>
	private float m_lastCreatedSegmentPosition;
	private SegmentDataInGame m_lastActiveSegment;
	private bool m_initialized;
	private GameObject m_distanceHUD;
	private GameObject m_distanceHUDPrefab;
	/// <summary>
	/// Z positions waiting for a distance HUD, kept sorted so index 0 is the nearest.
	/// </summary>
	private List<float> m_incomingHudElements;
	
	private SegmentPrefab m_forceSegment;
	private GameObject m_player;
	private GameLogic gameLogicInstance;
	private MapType m_mapType;
	private System.Random m_random;
	private List<SegmentDataInGame> m_segmentQueue;
	private List<ObjectsToLoad> m_powerUpsToLoad;
	private List<ObjectsToLoad> m_itemToLoad;
	private List<ObjectsToLoad> m_obstaclesToLoad;
	private List<ObjectsToLoad> m_grindsToLoad;
	private List<ObjectsToLoad> m_currenciesToLoad;
	private List<ObjectsToLoad> m_otherStuffToLoad;
	private List<int> m_listToDelete;
	/// <summary>
	/// Built segments not yet reached, keyed by start z. Entries are appended in rising z, so only
	/// index 0 ever needs checking.
	/// </summary>
	private List<KeyValuePair<float, SegmentInfo>> m_segmentInfoByZ;
	private float m_initialFloorLength;
	
	private bool m_activeSpirit;
	/// <summary>
	/// Segment number at which the gate segment is chosen; CreateStuffOfPrimaryMission sets it to
	/// 999 when no spirit mission is active.
	/// </summary>
	private int m_gateSegment;
	private float m_gatePosition;
	private FTEManager m_fte;
	private MissionsHandler missionsHandlerInstance;
	private Transform playerTransform;
	private int counter = 0;

	/// <summary>
	/// Fetched once and cached.
	/// </summary>
	private GameLogic GameLogicInstance
	{
		get
		{
			if (gameLogicInstance == null)
				gameLogicInstance = GameLogic.GetInstance();
			return gameLogicInstance;
		}
	}

	private MissionsHandler MissionsHandlerInstance
	{
		get
		{
			if (missionsHandlerInstance == null)
				missionsHandlerInstance = GameLogicInstance.GetComponent<MissionsHandler>();
			return missionsHandlerInstance;
		}
	}

	/// <summary>
	/// Stays null until Init supplies a player, and once cached it is not refreshed if the player
	/// object changes.
	/// </summary>
	private Transform PlayerTransform
	{
		get
		{
			if (playerTransform == null) 	
				if(m_player!=null)
				playerTransform = m_player.transform;
			return playerTransform;
		}
	}

	/// <summary>
	/// Pending spawn record copied from segment data. It is a struct, so edits to a list element
	/// through a local copy would not reach the list.
	/// </summary>
	private struct ObjectsToLoad {
		public GameObject parent;
		public GameObject ownObject;
		public string key;
		public Dictionary<string, string> data;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
		public bool enableShadow;
		public float playerDistance;
		public float speed;
		public float bounciness;
		public bool matchPlayerArrival;
		public bool awaitDoubleRamp;
		public bool useStartPoint;
		public Vector3 arrivalStartPoint;
		public bool isSkySegment;
	}
	
	private void Awake()
	{
		if(m_instance != null) Destroy(m_instance);
		m_instance = this;
	}

	private void OnDestroy()
	{
		EventServer.EagleEvent -= InstantianteSkySegments;
		EventServer.BeginSuperJumpEvent -= UndoCurve;
		EventServer.EndSuperJumpEvent -= ApplyCurve;
	}
	
	/// <summary>
	/// Creates every list that Init and the build methods use, so Start must have run before Init
	/// is called.
	/// </summary>
	private void Start()
	{
		EventServer.EagleEvent += InstantianteSkySegments;
		EventServer.BeginSuperJumpEvent += UndoCurve;
		EventServer.EndSuperJumpEvent += ApplyCurve;

		m_segmentLoader = gameObject.GetComponent<SegmentLoaderInGame>();
		
		m_segmentQueue = new List<SegmentDataInGame>();
		m_powerUpsToLoad = new List<ObjectsToLoad>();
		m_itemToLoad = new List<ObjectsToLoad>();
		m_obstaclesToLoad = new List<ObjectsToLoad>();
		m_grindsToLoad = new List<ObjectsToLoad>();
		m_currenciesToLoad = new List<ObjectsToLoad>();
		m_otherStuffToLoad = new List<ObjectsToLoad>();
		m_listToDelete = new List<int>();
		m_lastSegmentNames = new Queue<string>();
		m_incomingHudElements = new List<float>();
		m_segmentInfoByZ = new List<KeyValuePair<float, SegmentInfo>>();
		currentSegment = SegmentInfo.Empty;
	}

	/// <summary>
	/// Start z of the next unreached built segment, not of the one the player is in; 0 when none is
	/// built.
	/// </summary>
	public float currentSegmentPosition()
	{
		if(m_segmentInfoByZ.Count > 0)
			return m_segmentInfoByZ[0].Key;
		return 0;
	}

	public bool isTrySegment()
	{
		return !(m_forceSegment.segmentPath == null);
	}
	
	/// <summary>
	/// Seeding m_random makes segment picks repeat for the same seed and the same other inputs.
	/// When forceSegment is null, m_forceSegment is left as it was.
	/// </summary>
	public void Init(GameObject player, MapType mapType, int seed, bool activeSpirit, GameObject forceSegment = null, float forceSize = 0.0f)
	{
		if (activeSpirit )
		{
			StringBuilder gateRampPath = new StringBuilder("Prefabs/GateRamp/");
			gateRampPath.Append(mapType);
			gateRampPath.Append("/GateRamp");
			Resources.Load<GameObject>(gateRampPath.ToString());
		}
		m_distanceHUDPrefab = Resources.Load<GameObject>("Prefabs/DistanceHUD");
		
		m_mapType = mapType;
		m_player = player;
		m_random = new System.Random(seed);

		if(forceSegment)
		{
			m_forceSegment.segmentPath = forceSegment;
			m_forceSegment.size = forceSize;
		}

		m_initialized = false;
		m_fte = GameLogicInstance.fte;
		m_segmentCount = 0;
		m_segmentDistance = 0;
		
		m_activeSpirit = activeSpirit;
		m_initialFloorLength = GameLogicInstance.initialFloorLength;

		// Example: floor start z 0 and floor length 100 give a first segment start of 100.
		m_lastCreatedSegmentPosition = GameLogic.GetInstance().initialFloorStartPosition.z + m_initialFloorLength;
		
		// The mission step runs first so m_gateSegment and the HUD list are set before LoadSegment
		// chooses the first segments.
		CreateStuffOfPrimaryMission();
		CreateInitialGameobjects();
		
		// Sets the starting curvature once; see ChangeCurveX.
		StartCoroutine("ChangeCurveX");
		StartCoroutine("ChangeCurveY");
	}

	/// <summary>
	/// Runs on the eagle event. When active, it lays sky sections one after another from the
	/// player's current z at a fixed height, then places a trigger marker after the last one. Their
	/// objects go to the same pending lists as ground objects but are never added to
	/// m_segmentInfoByZ.
	/// </summary>
	private void InstantianteSkySegments(bool active)
	{
		if(!active)
			return;
		
		float playerZ = PlayerTransform.position.z;

		SIInapPurchaseModule iapManager = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		string animalID = GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.EAGLE);
		float playerSpeed = GameLogic.GetInstance().playerInfo.speed;
		// The eagle upgrade level indexes the EagleTime array.
		float instanceTime = Constants.GetInstance().EagleTime[iapManager.GetObjectUpgradeLevel(animalID)];

		float totalSkyLength = instanceTime * playerSpeed;
		// Example: time 4 and speed 30 give length 120, and ceil(120 / 75) = 2 sections.
		int skySegmentsToInstance = (int)Mathf.Ceil(totalSkyLength / 75.0f);

		for (int i = 0; i < skySegmentsToInstance; i++)
		{
			// Picks use m_random, so they also advance the sequence used for ground segments.
			int indexSkySegment = m_random.Next(0, m_segmentLoader.GetSkySegmentCount() ); 
			SegmentDataInGame segmentData = m_segmentLoader.GetSkySegment( indexSkySegment );
			
			float nextSkySegmentPosition =  playerZ ;
			
			Vector3 startPosition = new Vector3(0, 19.6f, nextSkySegmentPosition);
			InstantiateAllSegmentStuff(segmentData, startPosition);	
			
			// Advances by the actual section size, so sections of different lengths still line up
			// end to end.
			playerZ += segmentData.size;	
		}

		string objectName = "EndSkySegment";

		GameObject endSkySegment = new GameObject(objectName);
		Transform endSkySegmentTransform = endSkySegment.transform;
		// The marker sits 5 units past the end of the last section.
		endSkySegmentTransform.position = new Vector3(0, 24, playerZ+5);
			
		BoxCollider boxCollider = endSkySegment.AddComponent<BoxCollider>() as BoxCollider;
		boxCollider.size = new Vector3(16, 16, 10);
		boxCollider.isTrigger = true;
		endSkySegment.layer = LayerMask.NameToLayer("Obstacle");
		endSkySegment.tag = objectName;
			
		endSkySegment.AddComponent<HitableEndSkySegment>();
		endSkySegment.AddComponent<SkySegment>();
	}
	
	
	/// <summary>
	/// Stops the curvature coroutines and empties all pending and tracking lists, returning pooled
	/// objects.
	/// </summary>
	public void Finish()
	{
		StopAllCoroutines();
		DestroyObjectsList();		
	}
	
	/// <summary>
	/// Rebuilds from the initial floor end with the same map type, random sequence and player.
	/// Lists and queue are not cleared here; only DestroyObjectsList empties them.
	/// </summary>
	public void ResetGame(bool activeSpirit)
	{
		m_initialized = false;
		m_segmentCount = 0;
		m_segmentDistance = 00;
		
		m_activeSpirit = activeSpirit;
		m_lastCreatedSegmentPosition = GameLogic.GetInstance().initialFloorStartPosition.z + m_initialFloorLength;
		
		CreateStuffOfPrimaryMission();
		CreateInitialGameobjects();
	}

	/// <summary>
	/// Queues the gate HUD again when the mission is still pending and no HUD is shown.
	/// </summary>
	public void ContinueGame()
	{
		if(m_activeSpirit && m_distanceHUD == null)
		{
			PrimaryMission primaryMission = MissionsHandlerInstance.GetPrimaryMission();
			// The HUD target is placed 10 units before the mission's spirit distance.
			m_incomingHudElements.Add(primaryMission.spiritDistance-10);
			m_incomingHudElements.Sort();
		}
	}
	
	public MapType GetMapType() { return m_mapType; }
	
	/// <summary>
	/// Setting m_initialized lets GenerateMapSegments start building each frame.
	/// </summary>
	private void CreateInitialGameobjects()
	{
		m_initialized = true;

		// Fills the queue first so CreateSegment has data; test mode skips the queue.
		if(m_forceSegment.segmentPath == null)
			LoadSegment();

		// Builds InitialSegmentCount segments at once; CreateSegment returns early if the queue
		// runs empty.
		for (int i = 0; i < Constants.GetInstance().InitialSegmentCount; i++)
		{ 
			if(m_forceSegment.segmentPath != null) 
				CreateTestSegments();
			else
				CreateSegment();
		}
	}

	private void CreateStuffOfPrimaryMission()
	{	m_gatePosition = 999999;
		m_gateSegment = 999;

		if(m_activeSpirit)
		{
			
			PrimaryMission primaryMission = MissionsHandlerInstance.GetPrimaryMission();
			m_incomingHudElements.Add(primaryMission.spiritDistance-10);
			m_incomingHudElements.Sort();
			
			m_gateSegment = primaryMission.segmentsToSpirit;
		}
	
	}

	/// <summary>
	/// Acts only when no HUD exists. It drops positions the player has passed, shows the nearest
	/// remaining one and removes it. Example: with [120, 400] and the player at 200, 120 is
	/// dropped, a HUD for 400 is created, and the list becomes empty.
	/// </summary>
	private void CreateDistanceHUD(){
		int incomingCount = m_incomingHudElements.Count;
		if (m_distanceHUD == null && incomingCount > 0)
		{
			Vector3 playerPosition = PlayerTransform.position;
			m_incomingHudElements = m_incomingHudElements.Where(e => e>playerPosition.z).ToList();
			if(m_incomingHudElements.Count>0){
				CreateDistanceHUD(m_player, Constants.GetInstance().DistanceFromPlayer, m_incomingHudElements[0], Constants.GetInstance().AppearDistance, Constants.GetInstance().DisappearDistance);
				m_incomingHudElements.RemoveAt(0);
			}
		}

	}
	
	/// <summary>
	/// Test mode: places the forced prefab directly, with no pooling or segment tracking, and
	/// advances by its stated size.
	/// </summary>
	private void CreateTestSegments()
	{
		float nextSegmentPosition = m_lastCreatedSegmentPosition + (PART_SIZE*0.5f); 
		
		Vector3 nextPosition = new Vector3(0, 0, nextSegmentPosition);
		GameObject segmentInstantiated = (GameObject) Instantiate(m_forceSegment.segmentPath, nextPosition, Quaternion.identity);
		FindBirdJumps(segmentInstantiated);
		
		m_lastCreatedSegmentPosition += m_forceSegment.size;
	}
	
	/// <summary>
	/// Walks the segment's direct children in order. For each HOLE_BEGIN it collects the offsets of
	/// the following HOLE_BIRD parts, relative to the begin part, into that begin's BirdJump, until
	/// a HOLE_END. The end's offset is also added, and its child at index 1 is switched on.
	/// </summary>
	private void FindBirdJumps(GameObject segment){
		Transform parent = segment.transform;
		int childCount = parent.childCount;
		Transform globalChild = parent;
		for(int i = 0; i < childCount; i++)
		{
			Transform child = globalChild.GetChild(i);			
			SegmentPart part = child.GetComponent<SegmentPart>();
			if(part && part.type == SegmentPartType.HOLE_BEGIN ){
				BirdJump jump = child.GetComponentInChildren<BirdJump>();
				bool endFound = false;
				for(int j=i+1; j<childCount && (!endFound); j++){
					Transform partTransform = globalChild.GetChild(j);
					SegmentPart part2 = partTransform.GetComponent<SegmentPart>();
					if(part2 && part2.type == SegmentPartType.HOLE_BIRD){
						Vector3 partPosition = partTransform.localPosition;
						GameObject birdObjectInScene = partTransform.GetComponentInChildren<BirdJump>().gameObject;

						// The bird's own x replaces the part's x, so the jump targets the bird's
						// lateral placement.
						partPosition.x = birdObjectInScene.transform.localPosition.x;
						
						jump.AddBirdPosition(partPosition - child.localPosition);
					}else if(part2 && part2.type == SegmentPartType.HOLE_END){
						jump.AddBirdPosition(partTransform.localPosition - child.localPosition);
						endFound = true;
						// Resumes the outer scan after the end part. Example: begin at 2 and end
						// at 5 set i to 5, and the loop's increment continues at 6.
						i = (j<childCount-1)?j:childCount-1;
						partTransform.GetChild(1).gameObject.SetActive(true); //Hole_END RAMP
					}
				}
			}
			if (part && part.type == SegmentPartType.CONTAINER ){
				// Containers also enable their child at index 1.
				child.GetChild(1).gameObject.SetActive(true); //CONTAINER RAMP
			}
		}
	}

	/// <summary>
	/// Building and segment tracking run before near objects are placed, so pending records from a
	/// segment built this frame can already appear.
	/// </summary>
	private void LateUpdate()
	{
		GenerateMapSegments();
		CheckCurrentSegment();

		if(m_forceSegment.segmentPath == null)
			CreateNearStuff();
	}
	
	private void CreateNearStuff()
	{
		CreatePowerUps();
		CreateItems();
		CreateObstacles();
		CreateGrinds();
		CreateCurrencies();
		CreateOtherStuff();
	}
	
	/// <summary>
	/// Returns every pooled object at once, then empties all pending and tracking lists and removes
	/// the HUD.
	/// </summary>
	private void DestroyObjectsList()
	{
		currentSegment = SegmentInfo.Empty;
		ObjectsPoolManager.GetInstance().StoreAllObjects();
		
		m_incomingHudElements.Clear();
		m_segmentQueue.Clear();
		m_segmentInfoByZ.Clear();
		m_powerUpsToLoad.Clear();
		m_itemToLoad.Clear();
		m_obstaclesToLoad.Clear();
		m_grindsToLoad.Clear();
		m_currenciesToLoad.Clear();
		m_otherStuffToLoad.Clear();
		m_listToDelete.Clear();

		if(m_distanceHUD){
			Destroy(m_distanceHUD);
			m_distanceHUD = null;
		}
				
	}

	/// <summary>
	/// Removes from the highest collected index down so earlier indices stay valid. Example: with
	/// [1, 3], element 3 goes first, then 1. Indices must have been collected in ascending order.
	/// </summary>
	private void CleanList(List<ObjectsToLoad> objectsToLoad)
	{
		for(int i=m_listToDelete.Count-1; i >= 0; --i)
			objectsToLoad.RemoveAt(m_listToDelete[i]);
		
		m_listToDelete.Clear();
	}
	
	/// <summary>
	/// A power-up that SegmentDataLoader declines to create goes straight back to the pool; either
	/// way its record is dropped.
	/// </summary>
	private void CreatePowerUps()
	{
		for(int i = 0; i < m_powerUpsToLoad.Count; ++i)
		{
			ObjectsToLoad objectToLoad = m_powerUpsToLoad[i];

			if(objectToLoad.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(m_powerUpsToLoad[i].key);
				Transform transformObject = poolObject.cachedTransform;
				transformObject.position = m_powerUpsToLoad[i].position;
				transformObject.rotation = m_powerUpsToLoad[i].rotation;

				bool created = SegmentDataLoader.CreatePowerUp(m_powerUpsToLoad[i].data, poolObject.cachedGameObject, m_activeSpirit);
				if(!created)
					ObjectsPoolManager.GetInstance().StoreObject(poolObject);

				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_powerUpsToLoad);
	}
	
	private void CreateItems()
	{
		for(int i = 0; i < m_itemToLoad.Count; ++i)
		{
			ObjectsToLoad objectToLoad = m_itemToLoad[i];

			if(objectToLoad.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{
				if(ItemBehaviour.ITEM_COOLDOWN > 0)
				{
					ItemBehaviour.ITEM_COOLDOWN--;
					if(ItemBehaviour.ITEM_COOLDOWN != 0)
					{
						m_listToDelete.Add(i);
						break;
					}
				}
				
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(m_itemToLoad[i].key);
				Transform transformObject = poolObject.cachedTransform;
				Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
				
				Vector3 position = m_itemToLoad[i].position;
				Quaternion quaternion = m_itemToLoad[i].rotation;
				
				// Objects with a rigidbody are moved through the physics API rather than by
				// setting the transform.
				if(rigidbodyObject == null)
				{
					transformObject.position = position;
					transformObject.rotation = quaternion;
				}
				else
				{
					rigidbodyObject.MovePosition(position);
					rigidbodyObject.MoveRotation(quaternion);
				}
				
				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_itemToLoad);
	}

	/// <summary>
	/// Shadow, scale and movement settings are applied before InitPosition, so the hitable starts
	/// from the recorded position.
	/// </summary>
	private void CreateObstacles()
	{
		for(int i=0; i < m_obstaclesToLoad.Count; ++i)
		{
			ObjectsToLoad objectToLoad = m_obstaclesToLoad[i];
			if(objectToLoad.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(objectToLoad.key);
				Transform transformObject = poolObject.cachedTransform;
				Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
				
				Vector3 position = m_obstaclesToLoad[i].position;
				Quaternion quaternion = m_obstaclesToLoad[i].rotation;
				
				if(poolObject.cachedShadow != null)
				{
					poolObject.cachedShadow.SetActive(objectToLoad.enableShadow);
				}

				// A zero scale means no scale was recorded, as with double ramps, so the pooled
				// object keeps whatever scale it already has.
				if(objectToLoad.scale != Vector3.zero)
				{
					transformObject.localScale = objectToLoad.scale;
				}
				
				HitableObject hitable = poolObject.hitableObject;
				
				if(hitable != null)
				{
					hitable.startPosition = objectToLoad.position;
					
					// Only moving obstacles receive the arrival and bounce settings copied from
					// segment data.
					if(hitable is MovingObstaclesBehaviour)
					{
						MovingObstaclesBehaviour movingBehaviour = (MovingObstaclesBehaviour)hitable;
						
						movingBehaviour.m_PlayerDistance = objectToLoad.playerDistance;
						movingBehaviour.m_speed = objectToLoad.speed;
						movingBehaviour.m_bounciness = objectToLoad.bounciness;
						movingBehaviour.m_matchPlayerArrival = objectToLoad.matchPlayerArrival;
						movingBehaviour.m_awaitDoubleRamp = objectToLoad.awaitDoubleRamp;
						movingBehaviour.m_useStartPoint = objectToLoad.useStartPoint;
						movingBehaviour.m_arrivalStartPoint = objectToLoad.arrivalStartPoint;
					}
					
					hitable.InitPosition();
				}
				
				// Objects with no hitable are moved by transform even when they have a rigidbody.
				if(rigidbodyObject == null || hitable == null)
				{
					transformObject.position = position;
					transformObject.rotation = quaternion;
				}
				else
				{
					rigidbodyObject.MovePosition(position);
					rigidbodyObject.MoveRotation(quaternion);
				}
				
				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_obstaclesToLoad);
	}
	
	private void CreateGrinds()
	{
		for(int i=0; i < m_grindsToLoad.Count; ++i)
		{
			ObjectsToLoad objectToLoad = m_grindsToLoad[i];

			if(objectToLoad.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{		
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(m_grindsToLoad[i].key);
				Transform transformObject = poolObject.cachedTransform;
				Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
				BoxCollider boxColliderObject = poolObject.cachedBoxCollider;
				
				Vector3 position = m_grindsToLoad[i].position;
				Quaternion quaternion = m_grindsToLoad[i].rotation;
				
				if(rigidbodyObject == null)
				{
					transformObject.position = position;
					transformObject.rotation = quaternion;
				}
				else
				{
					rigidbodyObject.MovePosition(position);
					rigidbodyObject.MoveRotation(quaternion);
				}
				
				// Puts the collider centre on the inner side. Example: a grind at x = -2 gets
				// centre x 1, one at x = 3 gets -1.
				Vector3 boxCollider = boxColliderObject.center;
				boxCollider.x = position.x<0?1:-1;
				boxColliderObject.center = boxCollider;
				
				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_grindsToLoad);
	}
	
	private void CreateCurrencies()
	{
		// Caching the count is valid because removals happen only in CleanList after the loop.
		int  currenciesCount = m_currenciesToLoad.Count;
		for(int i=0; i <currenciesCount; ++i)
		{
			ObjectsToLoad objectToLoad = m_currenciesToLoad[i];
			if(objectToLoad.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(m_currenciesToLoad[i].key);
				Transform transformObject = poolObject.cachedTransform;
				Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
				
				Vector3 position = m_currenciesToLoad[i].position;
				Quaternion quaternion = m_currenciesToLoad[i].rotation;

				if(rigidbodyObject == null)
				{
					transformObject.position = position;
					transformObject.rotation = quaternion;
				}
				else
				{
					rigidbodyObject.MovePosition(position);
					rigidbodyObject.MoveRotation(quaternion);
				}
				
				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_currenciesToLoad);
	}

	private void CreateOtherStuff()
	{
		for(int i=0; i<m_otherStuffToLoad.Count; ++i)
		{
			ObjectsToLoad objetoCargar = m_otherStuffToLoad[i];

			if(objetoCargar.position.z - PlayerTransform.position.z <= MAXIMUM_VISIBLE_DISTANCE)
			{
				IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(m_otherStuffToLoad[i].key);
				Transform transformObject = poolObject.cachedTransform;
				Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
				
				Vector3 position = m_otherStuffToLoad[i].position;
				Quaternion quaternion = m_otherStuffToLoad[i].rotation;

				if( rigidbodyObject == null)
				{
					transformObject.position = position;
					transformObject.rotation = quaternion;
				}
				else
				{
					rigidbodyObject.MovePosition(position);
					rigidbodyObject.MoveRotation(quaternion);
				}
				
				m_listToDelete.Add(i);
			}
		}
		
		CleanList(m_otherStuffToLoad);
	}
	
	/// <summary>
	/// Billboard handles the HUD's placement relative to the player, and CrystalHudScript handles
	/// when it appears and disappears.
	/// </summary>
	private void CreateDistanceHUD(GameObject player, int distanceFromPlayer, float objectPos, int appearPosition, int disappearDistance)
	{
		m_distanceHUD = Instantiate(m_distanceHUDPrefab) as GameObject;
		
		Billboard hudBehaviour = m_distanceHUD.GetComponent<Billboard>();
		CrystalHudScript appearanceBehaviour = m_distanceHUD.GetComponent<CrystalHudScript>();
		
		hudBehaviour.Initialize(player, distanceFromPlayer, objectPos);
		appearanceBehaviour.Initialize(player, appearPosition, disappearDistance);
	}
	
	/// <summary>
	/// Advances at most one segment per frame. It reports the finish, makes the entry current and
	/// drops it from the list.
	/// </summary>
	private void CheckCurrentSegment()
	{
		if(m_segmentInfoByZ.Count > 0 )
		{
			float segmentPosition = m_segmentInfoByZ[0].Key;

			if(PlayerTransform.position.z >= segmentPosition)
			{
				UserSegmentData.getInstance().finishSegment(m_segmentInfoByZ[0].Value, m_mapType);
				currentSegment = m_segmentInfoByZ[0].Value;
				m_segmentInfoByZ.RemoveAt(0);
				GameLogic.GetInstance().playerInfo.SegmentFinished();
			}
		}
	}
	
	/// <summary>
	/// Distance the player has travelled into the current segment. With SegmentInfo.Empty, whose
	/// zPosition is 0, this is the player's z.
	/// </summary>
	public float GetCurrentSegmentPosition()
	{
		if(currentSegment == null || PlayerTransform == null)
			return 0f;
		else
			return PlayerTransform.position.z - currentSegment.zPosition;
	}
	
	/// <summary>
	/// Runs only during GAME state after initialization, and builds at most one segment per frame.
	/// </summary>
	private void GenerateMapSegments()
	{
		if(!m_initialized || m_player == false || gameLogicInstance.gameState != GameLogic.GameState.GAME)
			return;

		if(m_forceSegment.segmentPath == null)
			LoadSegment();

		// Example: with the last segment ending at 500, building starts once the player reaches z
		// 335.
		if(PlayerTransform.position.z >= m_lastCreatedSegmentPosition - MINIMUM_CONSTRUCTION_DISTANCE)
		{
			if(m_forceSegment.segmentPath != null) 
				CreateTestSegments();
			else
				CreateSegment();
		}
	}
	
	/// <summary>
	/// Total size of loaded segments still waiting to be built.
	/// </summary>
	private float GetLength()
	{
		float totalLength = 0;
		for (int i = 0; i < m_segmentQueue.Count; i++) 
			totalLength += m_segmentQueue[i].size;

		return totalLength;
	}
	
	/// <summary>
	/// The priority is a debug override, then a tutorial-named segment, then the mission gate, then
	/// a random pick within the difficulty band. Each pick is appended to the queue until it
	/// exceeds MINIMUM_DISTANCE.
	/// </summary>
	private void LoadSegment()
	{
		while (GetLength() <= MINIMUM_DISTANCE)
		{
			SegmentDataInGame data = null;
			SegmentDifficultyInfo difficultyInfo;
			
			int maxTutorialSegments = Constants.GetInstance().MaxTutorialSegments;
			int maxEasySegments = Constants.GetInstance().MaxEasySegments;
			int maxMediumSegments = Constants.GetInstance().MaxMediumSegments;

			int difficulty = 0;
			int segmentIndex = 0;
			int segmentCount = 0;

			int index = -1;
			// Tutorial segments always come from WARRIOR difficulty 0, whatever the current map
			// type.
			string segmentName = m_fte.GetNextSegmentName();
			if(!String.IsNullOrEmpty(segmentName))
				index = m_segmentLoader.GetSegmentIndexByName(MapType.WARRIOR, 0, segmentName);
			
			if(DebugSegmentLoader.isEnabled)
			{
				segmentCount = 1;
				difficulty = DebugSegmentLoader.segmentDifficulty;
				segmentIndex = DebugSegmentLoader.segmentIndex;
			}
			else if(index >= 0)
			{
				segmentCount = m_segmentLoader.GetSegmentCountOfMapDifficulty(MapType.WARRIOR, 0);
				difficulty = 0;
				segmentIndex = index;
			}
			else if(m_activeSpirit && m_segmentCount == m_gateSegment-1)
			{
				m_activeSpirit = false;
				
				// Example: floor start 0, floor length 100 and 800 counted units give a gate at
				// 950.
				m_gatePosition = GameLogic.GetInstance().initialFloorStartPosition.z + m_initialFloorLength + m_segmentDistance + 50.0f;
				PrimaryMission primaryMission = MissionsHandlerInstance.GetPrimaryMission();
				primaryMission.spiritDistance = m_gatePosition;
				
				// update hud
				if(m_incomingHudElements.Count>0){
					// Retargets the queued HUD to the actual gate z before trying to show it.
					m_incomingHudElements[0] = m_gatePosition;    
					CreateDistanceHUD();
				}
				
				// The gate is always the first segment of difficulty 12.
				segmentCount = m_segmentLoader.GetSegmentCountOfMapDifficulty(m_mapType, 12);
				difficulty = 12;
				segmentIndex = 0;
			}
			else
			{
				// Example: with 3 tutorial, 5 easy and 10 medium, counts 0–7 use range 1, 8–17 use
				// range 2, and 18 onward use range 3.
				if (m_segmentCount < maxTutorialSegments + maxEasySegments) 
				{
					difficultyInfo = Constants.GetInstance().DifficultyRanges[1];
				}
				else if (m_segmentCount < maxTutorialSegments + maxEasySegments + maxMediumSegments) 
				{
					difficultyInfo = Constants.GetInstance().DifficultyRanges[2];
				}
				else
				{
					difficultyInfo = Constants.GetInstance().DifficultyRanges[3];
				}
				
				// Next's upper bound is exclusive, so the +1 includes endDifficultyIndex.
				difficulty = m_random.Next(difficultyInfo.startDifficultyIndex, difficultyInfo.endDifficultyIndex + 1);
				segmentCount = m_segmentLoader.GetSegmentCountOfMapDifficulty(m_mapType, difficulty);

				PlayerInfo playerInfo = GameLogic.GetInstance().playerInfo;
				// A one-time override that forces the named segment at difficulty 2 and clears the
				// flag.
				if(playerInfo.justUnlockedBuffalo) {
					difficulty = 2;
					segmentIndex = m_segmentLoader.GetActiveSegmentIndexByName(m_mapType, difficulty, "OpenDesert");
					playerInfo.justUnlockedBuffalo = false;
				} else if (segmentCount == 0) 
				{
					data = m_lastActiveSegment;
				}
				else if (segmentCount == 1)
				{
					segmentIndex = 0;
				}
				else
				{
					segmentIndex = m_random.Next(0, segmentCount);
					SegmentDataInGame segment= m_segmentLoader.GetSegment(m_mapType, difficulty, segmentIndex);
					string name = segment.name;
					// Retries up to 50 times while the name is among the recent ones; after that
					// the repeat is accepted.
					for(int _ = 0; m_lastSegmentNames.Contains(name) && _ < 50; _++) { // avoids repetition
						segmentIndex = m_random.Next(0, segmentCount);
						segment = m_segmentLoader.GetSegment(m_mapType, difficulty, segmentIndex);
						name = segment.name;
					}
				}
			}

			if(data == null)
				data = m_segmentLoader.GetSegment((index >= 0 && !DebugSegmentLoader.isEnabled) ? MapType.WARRIOR : m_mapType, difficulty, segmentIndex);
			// Recent names form a sliding window of the last three picks.
			m_lastSegmentNames.Enqueue(data.name);
			if(m_lastSegmentNames.Count > m_segmentsAllowedBetweenRepeat) {
				m_lastSegmentNames.Dequeue();
			}
			// Tutorial picks leave the counters alone, so the difficulty band and gate timing
			// count only real segments.
			if(index == -1) {
				m_segmentCount++;
				m_segmentDistance += data.size;
			}
			m_segmentQueue.Add(data);
			m_lastActiveSegment = data;
		}
	}

	/// <summary>
	/// Builds the front of the queue. It records the segment at its start z, while the objects are
	/// placed relative to that start plus half a part.
	/// </summary>
	private void CreateSegment()
	{

		if(m_segmentQueue.Count == 0) return;
		
		SegmentDataInGame nextSegmentData = m_segmentQueue[0];
		
		float nextSegmentPosition = m_lastCreatedSegmentPosition + (PART_SIZE*0.5f); 
		Vector3 nextPosition = new Vector3(0, 0, nextSegmentPosition);
		
		m_segmentInfoByZ.Add(new KeyValuePair<float, SegmentInfo>(m_lastCreatedSegmentPosition, new SegmentInfo(nextSegmentData.name, nextSegmentData.size, nextSegmentData.difficulty, m_lastCreatedSegmentPosition)));
		
		InstantiateAllSegmentStuff(nextSegmentData, nextPosition);
		
		m_lastCreatedSegmentPosition += nextSegmentData.size;
		
		// Remove takes the first equal entry, which is index 0 here even if the same data object
		// appears again later in the queue.
		m_segmentQueue.Remove(nextSegmentData);
	}
	
	/// <summary>
	/// Ground pieces are placed at once; every other kind is only queued as pending records for
	/// CreateNearStuff.
	/// </summary>
	private void InstantiateAllSegmentStuff(SegmentDataInGame segmentData, Vector3 startPosition)
	{
		for(int i = 0; i < segmentData.m_physicObjects.Count; i++)
			InstantiateGroundPhysics(startPosition, segmentData.m_physicObjects[i]);

		for(int i=0; i < segmentData.m_otherStuffObjects.Count; i++)
			InstantiateOtherStuff(startPosition, segmentData.m_otherStuffObjects[i]);
		
		for(int i = 0; i < segmentData.m_powerUpObjects.Count; i++)
			InstantiatePowerUps(startPosition, segmentData.m_powerUpObjects[i]);
		
		for(int i = 0; i < segmentData.m_obstacleObjects.Count; i++)
			InstantiateObstacles(startPosition, segmentData.m_obstacleObjects[i], segmentData.isSkySegment());
		
		for (int i = 0; i < segmentData.m_itemObjects.Count; i++) 
			InstantiateItems(startPosition, segmentData.m_itemObjects[i]);
		
		for(int i = 0; i < segmentData.m_grindObjects.Count; i++)
			InstantiateGrinds(startPosition, segmentData.m_grindObjects[i]);
		
		for(int i = 0; i < segmentData.m_doubleRampObjects.Count; i++)
			InstantiateDoubleRamps(startPosition, segmentData.m_doubleRampObjects[i], segmentData.isSkySegment());
		
		for(int i = 0; i < segmentData.m_currencyObjects.Count; i++)
			InstantiateCurrencies(startPosition, segmentData.m_currencyObjects[i], segmentData.isSkySegment());
	}
	
	private void InstantiateGroundPhysics(Vector3 startPosition, PhysicObject segmentObject)
	{
		IPooledObject poolObject = ObjectsPoolManager.GetInstance().GetObject(segmentObject.type);
		Transform transformObject = poolObject.cachedTransform;
		Rigidbody rigidbodyObject = poolObject.cachedRigidbody;
		
		Vector3 position = startPosition + segmentObject.position;
		
		if(rigidbodyObject == null)
		{
			transformObject.position = position;
		}
		else
		{
			rigidbodyObject.MovePosition(position);
		}
		
		// Stretches a plain segment's collider to the segment length. Example: size 200 gives
		// collider length 200 and centre z 50.
		if(segmentObject.segmentType == SegmentPartType.SEGMENT)
		{
			BoxCollider collider = poolObject.cachedBoxCollider;
			Vector3 colliderSize = collider.size;
			colliderSize.z = segmentObject.size;
			collider.size = colliderSize;
			colliderSize = collider.center;
			colliderSize.z = segmentObject.size*0.5f - 50; 
			collider.center = colliderSize;
		}
	}
	
	private void InstantiatePowerUps(Vector3 startPosition, PowerUpObject segmentObject)
	{
		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent		= null;
		newObject.key 			= segmentObject.type;
		newObject.position 		= startPosition + segmentObject.position;
		newObject.rotation		= segmentObject.quaternion;
		newObject.isSkySegment	= false;
		
		newObject.data = segmentObject.percentages;
	
		m_powerUpsToLoad.Add(newObject);
	}
	
	private void InstantiateObstacles(Vector3 startPosition, SegmentObject segmentObject, bool skySegment)
	{
		// The arrival start point is also shifted by startPosition, so it is in world space like
		// the position.
		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent				= null;
		newObject.key 					= segmentObject.type;
		newObject.position 				= startPosition + segmentObject.position;
		newObject.rotation				= segmentObject.quaternion;
		newObject.scale					= segmentObject.scale;
		newObject.enableShadow			= segmentObject.enableShadow;
		newObject.playerDistance		= segmentObject.playerDistance;
		newObject.speed					= segmentObject.speed;
		newObject.bounciness			= segmentObject.bounciness;
		newObject.matchPlayerArrival	= segmentObject.matchPlayerArrival;
		newObject.awaitDoubleRamp		= segmentObject.awaitDoubleRamp;
		newObject.useStartPoint			= segmentObject.useStartPoint;
		newObject.arrivalStartPoint		= startPosition + segmentObject.arrivalStartPoint;
		newObject.isSkySegment			= skySegment;
		
		newObject.data = null;
		
		m_obstaclesToLoad.Add(newObject);
	}
	
	private void InstantiateItems(Vector3 startPosition, SegmentObject segmentObject)
	{
		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent		= null;
		newObject.key 			= segmentObject.type;
		newObject.position 		= startPosition + segmentObject.position;
		newObject.rotation		= segmentObject.quaternion;
		
		newObject.isSkySegment	= false;
		newObject.data = null;
		
		m_itemToLoad.Add(newObject);
	}
	
	private void InstantiateOtherStuff(Vector3 startPosition, SegmentObject segmentObject)
	{
		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent		= null;
		newObject.key 			= segmentObject.type;
		newObject.position 		= startPosition + segmentObject.position;
		newObject.rotation		= segmentObject.quaternion;
		
		newObject.isSkySegment	= false;
		
		newObject.data = null;
		
		m_otherStuffToLoad.Add(newObject);
	}
	
	/// <summary>
	/// The grind itself and each of its listed pieces become separate pending records in the same
	/// list.
	/// </summary>
	private void InstantiateGrinds(Vector3 startPosition, GrindObject segmentObject)
	{
		Vector3 position = segmentObject.position;
		
		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent		= null;
		newObject.key 			= segmentObject.type;
		newObject.position 		= startPosition + position;
		newObject.rotation		= segmentObject.quaternion;
		
		newObject.isSkySegment	= false;
		
		newObject.data = null;
		
		m_grindsToLoad.Add(newObject);
		
		for(int i = 0; i < segmentObject.grindList.Count; i++)
		{
			ObjectsToLoad grindNewObject = new ObjectsToLoad();

			grindNewObject.parent		= null;
			grindNewObject.key 			= segmentObject.grindList[i].type;
			grindNewObject.position 	= startPosition + segmentObject.grindList[i].position; //size is already in the initial position
			grindNewObject.rotation		= segmentObject.grindList[i].quaternion;
			
			grindNewObject.isSkySegment	= false;
			
			grindNewObject.data = null;
			
			m_grindsToLoad.Add(grindNewObject);
		}
	}
	
	private void InstantiateDoubleRamps(Vector3 startPosition, DoubleRampObject segmentObject, bool skySegment)
	{
		Vector3 position = segmentObject.position;

		ObjectsToLoad newObject = new ObjectsToLoad();

		newObject.parent		= null;
		newObject.key 			= segmentObject.type;
		newObject.position 		= startPosition + position;
		newObject.rotation		= segmentObject.quaternion;
		newObject.isSkySegment	= false;
		
		newObject.data = null;
		
		m_obstaclesToLoad.Add(newObject);
		
		for(int i=0; i<segmentObject.childrenList.Count; i++)
		{
			// Children whose type contains "CURRENCY" become currency records; every other child
			// is treated as a PowerUpObject and keeps its percentages.
			if(segmentObject.childrenList[i].type.IndexOf("CURRENCY") != -1)
			{
				ObjectsToLoad currencyNewObject = new ObjectsToLoad();

				currencyNewObject.parent			= null;
				currencyNewObject.key 				= segmentObject.childrenList[i].type;
				currencyNewObject.position 			= startPosition + segmentObject.childrenList[i].position;
				currencyNewObject.rotation			= segmentObject.childrenList[i].quaternion;
				currencyNewObject.isSkySegment		= skySegment;
				
				currencyNewObject.data = null;
				
				m_currenciesToLoad.Add(currencyNewObject);
			}
			else
			{
				ObjectsToLoad powerUpNewObject = new ObjectsToLoad();

				powerUpNewObject.parent				= null;
				powerUpNewObject.key 				= segmentObject.childrenList[i].type;
				powerUpNewObject.position 			= startPosition + segmentObject.childrenList[i].position;
				powerUpNewObject.rotation			= segmentObject.childrenList[i].quaternion;
				powerUpNewObject.isSkySegment		= false;
				
				powerUpNewObject.data = ((PowerUpObject)segmentObject.childrenList[i]).percentages;
				
				m_powerUpsToLoad.Add(powerUpNewObject);
			}
		}
	}
	
	/// <summary>
	/// Expands one entry into size coins spaced along z. Example: size 3, distance 2 and start z 10
	/// give coins at 10, 12 and 14.
	/// </summary>
	private void InstantiateCurrencies(Vector3 startPosition, CurrencyObject segmentObject, bool skySegment)
	{
		Vector3 position = segmentObject.position;
		for(int i = 0; i < segmentObject.size; i++)
		{
			ObjectsToLoad newObject = new ObjectsToLoad();

			newObject.parent			= null;
			newObject.key 				= segmentObject.type;
			newObject.position 			= startPosition + position;
			newObject.position.z 		+= segmentObject.distance * i;
			newObject.rotation			= segmentObject.quaternion;
			newObject.isSkySegment		= skySegment;
			
			newObject.data = null;
			
			m_currenciesToLoad.Add(newObject);

		}
	}

	/// <summary>
	/// Flattens the curvature over one second.
	/// </summary>
	private void UndoCurve()
	{
		SetShaderCurve(0, 0, 1.0f, 0);
	}

	/// <summary>
	/// Restores the curvature over three seconds after a one-second delay.
	/// </summary>
	private void ApplyCurve()
	{
		SetShaderCurve(SHADER_CURVE_X, SHADER_CURVE_Y, 3.0f, 1);
	}

	/// <summary>
	/// Two independent tweens; each update pushes the current value to the global shader property.
	/// </summary>
	private void SetShaderCurve(float curveX, float curveY, float tweenTime, float delay = 0)
	{
		DOTween.To(()=> currentCurveX, x=> currentCurveX = x, curveX,tweenTime)
		.SetDelay(delay)
		.OnUpdate(()=>ChangeAllMaterialsX(currentCurveX));
		
		DOTween.To(()=> currentCurveY, x=> currentCurveY = x, curveY,tweenTime)
		.SetDelay(delay)
		.OnUpdate(()=>ChangeAllMaterialsY(currentCurveY));
	}

	private void ChangeAllMaterialsX(float newValueX)
	{
		// Example: a curve value of 1.0 sets _xCurvature to 0.001.
		Shader.SetGlobalFloat("_xCurvature", newValueX*0.001f);
	}

	private void ChangeAllMaterialsY(float newValueY)
	{
		Shader.SetGlobalFloat("_yCurvature", newValueY*0.001f);
	}	
	
	/// <summary>
	/// Sets the shader once and ends. It also sets currentCurveX, so a later tween starts from the
	/// starting curvature.
	/// </summary>
	System.Collections.IEnumerator ChangeCurveX()
	{
		float currentX = SHADER_CURVE_X;
		
		currentCurveX = currentX;
		ChangeAllMaterialsX(currentX);

		yield return null;
	}

	System.Collections.IEnumerator ChangeCurveY()
	{
		float currentY = SHADER_CURVE_Y;
		
		currentCurveY = currentY;
		ChangeAllMaterialsY(currentY);
		
		yield return null;
	}
}
