/*
 * Reads the saved files and the shipped mission definitions into the GameDataManager and
 * MissionsHandler that share its GameObject. A saved file is fetched with
 * GlobalFunctions.CheckFile, where null means there is no file, and its root comes from
 * GlobalFunctions.DecryptFile. Each child element of that root is then handled by its name, with
 * the value usually in an "id" attribute. Mission definitions are plain XML from Resources and
 * become PrimaryMission and GenericMission objects registered by index. The saved missions file
 * then picks the current primary and secondary missions, restores their completion and progress,
 * and activates the secondary ones not yet done.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Load data manager: reads back what SaveDataManager writes (data.xml through the
/// GameDataManager setters, missions.xml into the MissionsHandler) and the mission definitions,
/// which ship as game data in Resources (Data/Missions/missions).
/// </summary>
public class LoadDataManager : PSBehaviour
{
	private const string GameDataFile = "data.xml";
	private const string MissionsFile = "missions.xml";
	private const string MissionsDefinitionPath = "Data/Missions/missions";

	private GameDataManager m_gameDataManager;
	/// <summary>
	/// Looked up once and then cached; it stays null if the GameObject has no GameDataManager.
	/// </summary>
	private GameDataManager m_GameDataManager
	{
		get
		{
			if (m_gameDataManager == null)
			{
				m_gameDataManager = gameObject.GetComponent<GameDataManager>();
			}
			return m_gameDataManager;
		}
	}

	/// <summary>
	/// Not cached: every use calls GetComponent again, so callers below read it into a local first.
	/// </summary>
	private MissionsHandler m_MissionsHandler
	{
		get { return gameObject.GetComponent<MissionsHandler>(); }
	}

	//-------------------------------------
	// Game data
	//-------------------------------------

	/// <summary>
	/// Whether a saved game (data.xml) exists, i.e. this is not the first launch.
	/// </summary>
	public bool XMLisCreated()
	{
		return GlobalFunctions.CheckFile(GameDataFile) != null;
	}

	/// <summary>
	/// Loads the saved data.xml, if there is one.
	/// </summary>
	/// <returns>Whether a saved game was loaded.</returns>
	public bool LoadGameData()
	{
		XmlDocument xmlDoc = GlobalFunctions.CheckFile(GameDataFile);
		if (xmlDoc == null)
		{
			return false;
		}

		// true marks this as the device's own file, so its Settings section is applied.
		LoadGameData(xmlDoc, true);
		return true;
	}

	/// <summary>
	/// Loads a data.xml document.
	/// </summary>
	/// <param name="xmlDoc">The document.</param>
	/// <param name="localFile">True for this device's own file; a copy from the sync server leaves
	/// this device's settings (sound, music, notifications...) as they are.</param>
	public void LoadGameData(XmlDocument xmlDoc, bool localFile)
	{
		// Elements are read in file order; a later element with the same name overwrites what an
		// earlier one set.
		XmlElement root = GlobalFunctions.DecryptFile(xmlDoc);
		GameDataManager gameData = m_GameDataManager;

		foreach (XmlNode node in root.ChildNodes)
		{
			// Comments, whitespace and other non-element nodes are skipped.
			XmlElement element = node as XmlElement;
			if (element == null)
			{
				continue;
			}

			string id = element.GetAttribute("id");
			// Names with no case here are ignored without a warning, and values whose element is
			// absent keep whatever GameDataManager already held.
			switch (element.Name)
			{
				case "BundleVersion":
					gameData.LoadBundleVersion(id);
					break;
				case "BuildVersion":
					gameData.LoadBuildVersion(id);
					break;
				case "IsPaidPlayer":
					gameData.LoadIsPaidPlayer(GlobalFunctions.ConvertStringToBool(id));
					break;
				case "LifeCapacity":
					gameData.LoadLifeCapacity(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "LifeCurrency":
					gameData.LoadLifeCurrency(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "Crystals":
					gameData.LoadAmountCrystals(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "ScoreMultiplier":
					gameData.LoadScoreMultiplier(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "TutorialStep":
					gameData.LoadTutorialStep(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "TutorialComplete":
					gameData.LoadTutorialComplete(GlobalFunctions.ConvertStringToBool(id));
					break;
				case "Synched":
					gameData.SetSynched(GlobalFunctions.ConvertStringToBool(id));
					break;
				case "FacebookReward":
					gameData.SetFacebookReward(GlobalFunctions.ConvertStringToBool(id));
					break;
				case "AppReviewRequest":
					gameData.LoadAppReviewRequest(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "StarterSaleShown":
					gameData.LoadStarterSaleShown(id);
					break;
				case "BestCurrencies":
					// Each child's element name is converted to the map type, and its "id" is that
					// path's best distance.
					foreach (XmlElement way in ChildElements(element))
					{
						gameData.LoadBestDistanceForPath(GlobalFunctions.ConvertStringToInt(way.GetAttribute("id")), GlobalFunctions.ConvertStringToMapType(way.Name), true);
					}
					break;
				case "Settings":
					// A copy from the sync server skips this, keeping this device's settings.
					if (localFile)
					{
						LoadSettings(element);
					}
					break;
				case "SegmentStreaks":
					foreach (XmlElement segment in ChildElements(element))
					{
						// The child's element name is the segment and its "count" attribute is the
						// streak.
						UserSegmentData.getInstance().setStreak(segment.Name, GlobalFunctions.ConvertStringToInt(segment.GetAttribute("count")));
					}
					break;
				case "TipsShown":
					gameData.SetNumberOfTipsShown(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "LaunchCounter":
					gameData.LoadLaunchCounter(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "DropInCounter":
					gameData.LoadDropInCounter(GlobalFunctions.ConvertStringToInt(id));
					break;
				case "Achievements":
					// A fresh set is built and handed over whole, so achievements absent from the
					// file are not kept from before.
					SIAchievementsData achievements = new SIAchievementsData();
					foreach (XmlElement achievement in ChildElements(element))
					{
						achievements.SetValue(achievement.Name, GlobalFunctions.ConvertStringToInt(achievement.GetAttribute("value")));
					}
					gameData.setAchievementsData(achievements);
					break;
			}
		}
	}

	private void LoadSettings(XmlElement settings)
	{
		foreach (XmlElement setting in ChildElements(settings))
		{
			SettingsScreen.SettingsMenuType type;
			// Names that are not SettingsMenuType members are skipped rather than throwing; the
			// match is case-sensitive.
			if (Enum.TryParse<SettingsScreen.SettingsMenuType>(setting.Name, out type))
			{
				m_GameDataManager.SetSettingsEnable(type, GlobalFunctions.ConvertStringToBool(setting.GetAttribute("id")));
			}
		}
	}

	//-------------------------------------
	// Missions
	//-------------------------------------

	/// <summary>
	/// Loads every mission definition into the MissionsHandler.
	/// </summary>
	public void LoadMissions()
	{
		// The path has no extension, as Resources.Load expects; if the asset is missing, a warning
		// is logged and no mission is registered.
		TextAsset textAsset = Resources.Load<TextAsset>(MissionsDefinitionPath);
		if (textAsset == null)
		{
			Debug.LogWarning("Missions definitions not found: " + MissionsDefinitionPath);
			return;
		}

		XmlDocument xmlDoc = new XmlDocument();
		// Malformed definition text throws an XmlException here.
		xmlDoc.LoadXml(textAsset.text);
		MissionsHandler missionsHandler = m_MissionsHandler;

		// A missing PrimaryMissions section is indexed as null, which ChildElements turns into an
		// empty loop.
		foreach (XmlElement mission in ChildElements(xmlDoc.DocumentElement["PrimaryMissions"]))
		{
			// Keyed by requirement index, so requirements come out ordered by index whatever their
			// order in the file; two requirements with the same index make Add throw.
			SortedList<int, GenericMission> requirements = new SortedList<int, GenericMission>();
			Reward reward = null;
			foreach (XmlElement child in ChildElements(mission))
			{
				if (child.Name == "Reward")
				{
					// With several Reward children the last one wins; with none the mission gets a
					// null reward.
					reward = CreateReward(child);
				}
				else if (child.Name == "Requirement")
				{
					GenericMission requirement = CreateMission(child);
					requirements.Add(requirement.index, requirement);
				}
			}

			int index = GlobalFunctions.ConvertStringToInt(mission.GetAttribute("index"));
			missionsHandler.LoadPrimaryMission(index, new PrimaryMission(index,
				GlobalFunctions.ConvertStringToSpiritAnimal(mission.GetAttribute("spirit")),
				reward,
				requirements,
				GlobalFunctions.ConvertStringToInt(mission.GetAttribute("segments")),
				GlobalFunctions.ConvertStringToInt(mission.GetAttribute("giftAmount")),
				GlobalFunctions.ConvertStringToInt(mission.GetAttribute("giftCost")),
				GlobalFunctions.ConvertStringToInt(mission.GetAttribute("grownCost")),
				GlobalFunctions.ConvertStringToInt(mission.GetAttribute("giftTime")),
				GlobalFunctions.ConvertStringToMapType(mission.GetAttribute("map"))));
		}

		// Each child of SecondaryMissions is itself a full mission definition with its own index.
		foreach (XmlElement mission in ChildElements(xmlDoc.DocumentElement["SecondaryMissions"]))
		{
			GenericMission secondary = CreateMission(mission);
			missionsHandler.LoadSecondaryMission(secondary.index, secondary);
		}
	}

	/// <summary>
	/// A mission from its definition: a missionType gives its text from that key, otherwise the
	/// text comes from the TextBefore/TextAfter keys.
	/// </summary>
	private GenericMission CreateMission(XmlElement definition)
	{
		int index = GlobalFunctions.ConvertStringToInt(definition.GetAttribute("index"));
		string eventName = definition.GetAttribute("event");
		int value = GlobalFunctions.ConvertStringToInt(definition.GetAttribute("value"));
		bool isPersistent = GlobalFunctions.ConvertStringToBool(definition.GetAttribute("persistent"));

		Reward reward = null;
		List<string> textBefore = new List<string>();
		List<string> textAfter = new List<string>();
		foreach (XmlElement child in ChildElements(definition))
		{
			switch (child.Name)
			{
				case "Reward":
					reward = CreateReward(child);
					break;
				case "TextBefore":
					textBefore.Add(child.GetAttribute("key"));
					break;
				case "TextAfter":
					textAfter.Add(child.GetAttribute("key"));
					break;
			}
		}

		string missionType = definition.GetAttribute("missionType");
		// GetAttribute returns an empty string, not null, for a missing attribute, hence the
		// IsNullOrEmpty test.
		if (!string.IsNullOrEmpty(missionType))
		{
			return new GenericMission(index, reward, eventName, value, isPersistent, missionType);
		}
		return new GenericMission(index, reward, eventName, value, isPersistent, textBefore, textAfter);
	}

	private Reward CreateReward(XmlElement definition)
	{
		int amount = GlobalFunctions.ConvertStringToInt(definition.GetAttribute("amount"));
		// Enum.Parse throws for a currency, item or power-up name that is not a member of its
		// enum.
		switch (definition.GetAttribute("type"))
		{
			case "Coin":
				return new CoinReward((CurrenciesType)Enum.Parse(typeof(CurrenciesType), definition.GetAttribute("currency")), amount);
			case "Item":
				return new ItemReward((ItemType)Enum.Parse(typeof(ItemType), definition.GetAttribute("item")), amount);
			case "PowerUp":
				return new PowerUpReward((PowerUpType)Enum.Parse(typeof(PowerUpType), definition.GetAttribute("powerUp")), amount);
			case "LifeForce":
				return new LifeForceReward(amount);
			case "ScoreMultiplier":
				return new ScoreMultiplierReward(amount);
			case "Crystal":
				// The amount attribute is ignored for this type.
				return new CrystalReward();
			default:
				Debug.LogWarning("Unknown mission reward: " + definition.GetAttribute("type"));
				// An unknown type gives a null reward, which the caller stores as it is.
				return null;
		}
	}

	/// <summary>
	/// Loads the current missions and their progress from the saved missions.xml.
	/// </summary>
	/// <returns>False when there is no saved set, so the first missions are created.</returns>
	public bool LoadCurrentMissions()
	{
		XmlDocument xmlDoc = GlobalFunctions.CheckFile(MissionsFile);
		if (xmlDoc == null)
		{
			return false;
		}

		// Returns false also when the file exists but names no primary mission.
		return LoadCurrentMissions(xmlDoc);
	}

	/// <summary>
	/// Replaces the current missions with those of a missions.xml from the sync server.
	/// </summary>
	public void LoadMissionsFromXml(XmlDocument xmlDoc)
	{
		MissionsHandler missionsHandler = m_MissionsHandler;

		// The missions being replaced stop listening to the game's events.
		PrimaryMission primaryMission = missionsHandler.GetPrimaryMission();
		if (primaryMission != null)
		{
			foreach (KeyValuePair<int, GenericMission> pair in primaryMission.requirements)
			{
				StopMission(pair.Value);
			}
		}
		for (int i = 0; i < missionsHandler.GetSecondaryMissionCount(); i++)
		{
			StopMission(missionsHandler.GetSecondaryMission(i));
		}

		missionsHandler.InitMissions();
		LoadCurrentMissions(xmlDoc);
	}

	private void StopMission(GenericMission mission)
	{
		// Only activated missions are unregistered from EventServer.
		if (mission.isActivated)
		{
			EventServer.UnRegisterEvent(mission.eventName, mission);
		}
	}

	private bool LoadCurrentMissions(XmlDocument xmlDoc)
	{
		XmlElement root = GlobalFunctions.DecryptFile(xmlDoc);
		XmlElement primary = root["PrimaryMission"];
		// Without a primary mission id nothing is loaded; after LoadMissionsFromXml the handler
		// stays as InitMissions left it.
		if (primary == null || !primary.HasAttribute("id"))
		{
			return false;
		}

		MissionsHandler missionsHandler = m_MissionsHandler;

		XmlElement setMissions = root["SetMissions"];
		if (setMissions != null)
		{
			// Without a SetMissions element, isNewSet keeps its previous value.
			missionsHandler.isNewSet = GlobalFunctions.ConvertStringToBool(setMissions.GetAttribute("isNew"));
		}

		// Primary mission and the state of its requirements
		missionsHandler.LoadCurrentPrimaryMission(GlobalFunctions.ConvertStringToInt(primary.GetAttribute("id")));
		PrimaryMission primaryMission = missionsHandler.GetPrimaryMission();
		primaryMission.isCompleted = GlobalFunctions.ConvertStringToBool(primary.GetAttribute("success"));
		XmlElement requirements = primary["Requirements"];
		if (requirements != null)
		{
			foreach (XmlElement requirement in ChildElements(requirements))
			{
				int id = GlobalFunctions.ConvertStringToInt(requirement.GetAttribute("id"));
				// Saved requirement ids that the definition lacks are ignored.
				if (primaryMission.requirements.ContainsKey(id))
				{
					primaryMission.requirements[id].isCompleted = GlobalFunctions.ConvertStringToBool(requirement.GetAttribute("success"));
				}
			}
		}
		// Called only after the saved completion flags are set, so Init sees the restored state.
		primaryMission.Init();

		// Secondary missions and their progress
		XmlElement secondary = root["SecondaryMission"];
		if (secondary != null)
		{
			foreach (XmlElement mission in ChildElements(secondary))
			{
				missionsHandler.LoadCurrentSecondaryMission(GlobalFunctions.ConvertStringToInt(mission.GetAttribute("id")));
				// The mission just loaded is read back as the last one in the handler's list.
				GenericMission current = missionsHandler.GetSecondaryMission(missionsHandler.GetSecondaryMissionCount() - 1);
				current.isCompleted = GlobalFunctions.ConvertStringToBool(mission.GetAttribute("success"));
				if (current.isPersistent && mission.HasAttribute("progress"))
				{
					// Restored only for persistent missions; the text is parsed with the device's
					// current culture.
					current.progress = GlobalFunctions.ConvertStringToFloat(mission.GetAttribute("progress"), System.Globalization.CultureInfo.CurrentCulture);
				}
				// Completed missions are left inactive, so they receive no further events.
				if (!current.isCompleted)
				{
					current.ActivateMission();
				}
			}
		}

		return true;
	}

	//-------------------------------------
	// Private
	//-------------------------------------

	private static IEnumerable<XmlElement> ChildElements(XmlElement parent)
	{
		// A null parent yields an empty sequence, so callers can pass a missing section as it is.
		if (parent == null)
		{
			yield break;
		}
		foreach (XmlNode node in parent.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			// Only element nodes are returned; text and comment nodes are dropped.
			if (element != null)
			{
				yield return element;
			}
		}
	}
}
