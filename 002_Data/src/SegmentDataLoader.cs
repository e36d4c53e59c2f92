/*
 * Segment data helpers. CreatePowerUp sets up a pooled power-up spot for the run: it gives the
 * spot's PowerUpBehaviour the segment's chance of each power-up (the p* attributes), lets it draw
 * one, and refuses a shield while the shield limit after a collected shield is running. The level
 * editor's side reads a segment file into a SegmentData (LoadFromXml), in the same format the run
 * reads, and loads the prefabs a segment names (LoadResources).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public static class SegmentDataLoader {

	// The chance attribute of each power-up, in PowerUpType order.
	private static readonly string[] PERCENTAGE_ATTRIBUTES = {
		"pBuffalo",				// INVINCIBLE
		"pRideCart",			// RIDE_IN_A_CART
		"pCoinMagnet",			// COINMAGNET
		"pCoinsMultiplier",		// COINS_MULTIPLIER
		"pFly",					// SHOOT_UP_AND_FLY
		"pMagicGlassBridge",	// MAGIC_GLASS_BRIDGE
		"pSlowTime",			// SLOWTIME
		"pShield",				// SHIELD
		"pSuperStart",			// SUPER_START
		"pHighJump"				// HIGH_JUMP
	};

	#region Run
	/// <summary>
	/// Returns false when the spot should not show a power-up this time (no PowerUpBehaviour on
	/// it, no power-up drawn, or a shield while shields are held back); the caller then pools it.
	/// A chance missing from the segment counts as 0.
	/// </summary>
	public static bool CreatePowerUp(Dictionary<string, string> percentages, GameObject powerUpObject, bool activeSpirit) {
		PowerUpBehaviour powerUp = powerUpObject.GetComponent<PowerUpBehaviour>();
		if(powerUp == null) {
			return false;
		}

		for(int i = 0; i < PERCENTAGE_ATTRIBUTES.Length; i++) {
			int percentage = 0;
			string value;
			if(percentages != null && percentages.TryGetValue(PERCENTAGE_ATTRIBUTES[i], out value)) {
				percentage = GlobalFunctions.ConvertStringToInt(value);
			}
			powerUp.AddPercentage((PowerUpType)i, percentage);
		}

		if(!powerUp.Init(activeSpirit)) {
			return false;
		}
		return HittablePowerUp.CheckPowerUpLimits(powerUp.m_powerUp);
	}
	#endregion

	#region Level editor
	/// <summary>
	/// Reads the segment file at the Resources path, or returns null when there is none. Every
	/// object becomes the dictionary of its attributes; grinds, double ramps and currency groups
	/// keep their children's attributes beside their own.
	/// </summary>
	public static SegmentData LoadFromXml(string path) {
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if(textAsset == null) {
			return null;
		}

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text);

		XmlNode segmentNode = xmlDoc.GetElementsByTagName("Segment").Item(0);
		if(segmentNode == null) {
			return null;
		}

		SegmentData segmentData = new SegmentData();
		XmlAttribute description = segmentNode.Attributes["description"];
		if(description != null) {
			segmentData.m_segmentDescription = description.Value;
		}

		foreach(XmlNode group in segmentNode.ChildNodes) {
			if(group.NodeType != XmlNodeType.Element) {
				continue;
			}
			switch(group.Name) {
				case "Parts":
					AddElements(group, segmentData.m_PartsData);
					break;
				case "Powerups":
					AddElements(group, segmentData.m_PowerUpsData);
					break;
				case "Obstacles":
					AddElements(group, segmentData.m_ObstaclesData);
					break;
				case "Items":
					AddElements(group, segmentData.m_ItemsData);
					break;
				case "Other":
					AddElements(group, segmentData.m_AestheticItems);
					break;
				case "Grinds":
					AddComplexElements(group, segmentData.m_GrindsData);
					break;
				case "DoubleRamps":
					AddComplexElements(group, segmentData.m_doubleRampsData);
					break;
				case "Currencies":
					foreach(XmlNode currency in group.ChildNodes) {
						if(currency.NodeType != XmlNodeType.Element) {
							continue;
						}
						// A currency run has its own model; a group only holds its children.
						if(currency.Attributes["ModelType"] != null) {
							segmentData.m_currenciesListData.Add(ReadAttributes(currency));
						} else {
							segmentData.m_currenciesData.Add(ReadComplexData(currency));
						}
					}
					break;
			}
		}

		return segmentData;
	}

	/// <summary>
	/// Adds to prefabs, keyed by Resources path, every prefab the segment names that is not in it
	/// yet.
	/// </summary>
	public static void LoadResources(ref Dictionary<string, GameObject> prefabs, SegmentData segmentData) {
		if(segmentData == null) {
			return;
		}
		if(prefabs == null) {
			prefabs = new Dictionary<string, GameObject>();
		}

		List<Dictionary<string, string>>[] lists = {
			segmentData.m_PartsData, segmentData.m_PowerUpsData, segmentData.m_ObstaclesData, segmentData.m_ItemsData,
			segmentData.m_AestheticItems, segmentData.m_currenciesListData, segmentData.m_doubleRampsListData
		};
		foreach(List<Dictionary<string, string>> list in lists) {
			foreach(Dictionary<string, string> element in list) {
				LoadResource(prefabs, element);
			}
		}

		List<ComplexData>[] complexLists = { segmentData.m_GrindsData, segmentData.m_currenciesData, segmentData.m_doubleRampsData };
		foreach(List<ComplexData> list in complexLists) {
			foreach(ComplexData complex in list) {
				LoadResource(prefabs, complex.data);
				foreach(Dictionary<string, string> child in complex.childrenData) {
					LoadResource(prefabs, child);
				}
			}
		}
	}
	#endregion

	#region Private
	private static void AddElements(XmlNode group, List<Dictionary<string, string>> list) {
		foreach(XmlNode element in group.ChildNodes) {
			if(element.NodeType == XmlNodeType.Element) {
				list.Add(ReadAttributes(element));
			}
		}
	}

	private static void AddComplexElements(XmlNode group, List<ComplexData> list) {
		foreach(XmlNode element in group.ChildNodes) {
			if(element.NodeType == XmlNodeType.Element) {
				list.Add(ReadComplexData(element));
			}
		}
	}

	private static ComplexData ReadComplexData(XmlNode node) {
		ComplexData complex = new ComplexData();
		complex.data = ReadAttributes(node);
		complex.childrenData = new List<Dictionary<string, string>>();
		foreach(XmlNode child in node.ChildNodes) {
			if(child.NodeType == XmlNodeType.Element) {
				complex.childrenData.Add(ReadAttributes(child));
			}
		}
		return complex;
	}

	private static Dictionary<string, string> ReadAttributes(XmlNode node) {
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		foreach(XmlAttribute attribute in node.Attributes) {
			attributes[attribute.Name] = attribute.Value;
		}
		return attributes;
	}

	private static void LoadResource(Dictionary<string, GameObject> prefabs, Dictionary<string, string> element) {
		string path;
		if(element == null || !element.TryGetValue("path", out path) || string.IsNullOrEmpty(path) || prefabs.ContainsKey(path)) {
			return;
		}
		prefabs.Add(path, Resources.Load<GameObject>(path));
	}
	#endregion
}
