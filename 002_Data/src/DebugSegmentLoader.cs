/*
 * Debug menu that lists every segment of each map type as a button that starts that segment. Start
 * unlocks all segments on the SegmentLoaderInGame found on the GameLogic object, then fills one
 * parent transform per pathList entry with buttons built from the prefab. The static isEnabled,
 * segmentIndex and segmentDifficulty are shared state other code can read. LoadSegment only sets
 * them, while PlayLevel also picks a random player speed for the difficulty and calls
 * StartSegment.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSegmentLoader : MonoBehaviour {
	[SerializeField]
	private Transform[] pathList;
	[SerializeField]
	private GameObject m_segmentPrefab;
	private SegmentLoaderInGame m_segmentLoader;

	private GameLogic m_GameLogic { get { return GameLogic.GetInstance (); } }
	public static bool isEnabled { get; private set; }
	public static int segmentIndex { get; private set; }
	public static int segmentDifficulty { get; private set; }

	public static void LoadSegment(int index, int difficulty) {
		segmentIndex = index;
		segmentDifficulty = difficulty;
		isEnabled = true;
	}

	private void Start() {
		m_segmentLoader = m_GameLogic.GetComponent<SegmentLoaderInGame> ();

		m_segmentLoader.UnlockAllSegments();
		for (int path = 0; path < pathList.Length; path++) {
			LoadSegments(pathList [path], path);
		}
	}

	private void LoadSegments(Transform root, int path) {
		// The array index doubles as the MapType value, so pathList order must match the enum:
		// pathList[1] gets the segments of MapType 1.
		MapType mapType = (MapType)path;

		var countOfDifficulty = m_segmentLoader.GetCountOfDifficulty(mapType);
		for(int difficultyLevel = 0 ; difficultyLevel < countOfDifficulty ; difficultyLevel++){
			var amount = m_segmentLoader.GetSegmentCountOfMapDifficulty(mapType, difficultyLevel);
			for(int segment = 0 ; segment < amount ; segment++){
				CreateSegmentOption(m_segmentLoader.GetSegmentName(mapType, difficultyLevel, segment),segment).SetParent(root, false);
			}
		}
	}

	public void PlayLevel(SegmentDataInGame segment,int segmentNumber) {
		isEnabled = true;
		segmentDifficulty = segment.difficulty;
		segmentIndex = segmentNumber;
		m_GameLogic.playerInfo.speed = m_GameLogic.playerInfo.GetRandomPlayerSpeedBetweenLimits(segment.difficulty);
		m_GameLogic.StartSegment();
	}

	public void OpenPath () {}

	public void Disable() {
		isEnabled = false;
		gameObject.SetActive(false);
	}

	private Transform CreateSegmentOption(SegmentDataInGame segment,int segmentNumber) {
		var obj = Instantiate(m_segmentPrefab);

		obj.GetComponentInChildren<Text>().text = "[" + segment.difficulty + "]" + "  " + segment.name;

		// The lambda captures this segment and its index within its difficulty level, so each
		// button plays its own entry.
		obj.GetComponentInChildren<Button>().onClick.AddListener(() => PlayLevel(segment,segmentNumber));

		return obj.transform;
	}
}
