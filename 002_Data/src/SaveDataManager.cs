/*
 * Writes persistent game state to XML files through GameDataManager, found on the same GameObject
 * in Awake. Awake must run before any save, or m_gameDataManager is null. SaveGameData collects
 * scalar values, best distances, settings, segment streaks and achievements into a "Data" root in
 * data.xml. SaveMissions stores the mission set from GameLogic's MissionsHandler in missions.xml.
 * Both use CheckFile to make sure the folder and file exist, then SaveFile overwrites the file
 * whole. Values are stored as strings in "id", "count" or "value" attributes. A separate routine
 * can replace a saved root's contents with Base64 text encrypted with Rijndael.
 */
using UnityEngine;
using System.IO;
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Save data manager.
/// </summary>
public class SaveDataManager : PSBehaviour
{
	/// <summary>
	/// Holds the last ciphertext produced by EncryptXML.
	/// </summary>
	private string m_data;
	private GameDataManager m_gameDataManager;

	//-------------------------------------
	// Public
	//-------------------------------------

	/// <summary>
	/// Saves the game data.
	/// </summary>
	public void SaveGameData()
	{
		// The file is rewritten in full from the document built below, so nothing earlier in
		// data.xml survives.
		string filePath = CheckFile("data.xml");
		XmlDocument xmlDoc = new XmlDocument ();
		XmlElement element = xmlDoc.CreateElement("Data");
		//Build Version
		XmlElement bundleVersion = xmlDoc.CreateElement("BundleVersion");
		bundleVersion.SetAttribute("id",SIServerBundleInfo.bundleVersion);
		element.AppendChild(bundleVersion);
		//Patch Version
		XmlElement buildVersion = xmlDoc.CreateElement("BuildVersion");
		buildVersion.SetAttribute("id",SIServerBundleInfo.buildVersion);
		element.AppendChild(buildVersion);
		//Paid player
		XmlElement paidplayer = xmlDoc.CreateElement("IsPaidPlayer");
		paidplayer.SetAttribute("id", m_gameDataManager.GetIsPaidPlayer ().ToString ());
		element.AppendChild (paidplayer);
		//Life Capacity
		XmlElement lifeCapacity = xmlDoc.CreateElement("LifeCapacity");
		lifeCapacity.SetAttribute("id", m_gameDataManager.GetLifeCapacity ().ToString ());
		element.AppendChild (lifeCapacity);
		//Life Currency
		XmlElement lifeCurrency = xmlDoc.CreateElement("LifeCurrency");
		lifeCurrency.SetAttribute("id", m_gameDataManager.GetLifeCurrency ().ToString ());
		element.AppendChild (lifeCurrency);
		//Crystals
		XmlElement crystals = xmlDoc.CreateElement("Crystals");
		crystals.SetAttribute("id", m_gameDataManager.GetAmountCrystals ().ToString ());
		element.AppendChild (crystals);
		//Score Multiplier Currency
		XmlElement scoreMultiplier = xmlDoc.CreateElement("ScoreMultiplier");
		scoreMultiplier.SetAttribute("id", m_gameDataManager.GetScoreMultiplier ().ToString ());
		element.AppendChild (scoreMultiplier);
		//Tutorial Step
		XmlElement tutorialStep = xmlDoc.CreateElement("TutorialStep");
		tutorialStep.SetAttribute("id", m_gameDataManager.GetTutorialStep ().ToString ());
		element.AppendChild (tutorialStep);
		//Tutorial complete
		XmlElement tutorialComplete = xmlDoc.CreateElement("TutorialComplete");
		tutorialComplete.SetAttribute("id", m_gameDataManager.GetTutorialComplete ().ToString ());
		element.AppendChild (tutorialComplete);
		//Synched
		XmlElement syched = xmlDoc.CreateElement("Synched");
		syched.SetAttribute("id", m_gameDataManager.GetSynched ().ToString ());
		element.AppendChild (syched);
		//Facebook Synch
		XmlElement facebookSynch = xmlDoc.CreateElement("FacebookReward");
		facebookSynch.SetAttribute("id", m_gameDataManager.GetFacebookReward ().ToString ());
		element.AppendChild (facebookSynch);
		//App Review:
		XmlElement appReviewRequest = xmlDoc.CreateElement ("AppReviewRequest");
		appReviewRequest.SetAttribute ("id", m_gameDataManager.GetAppReviewRequest().ToString());
		element.AppendChild (appReviewRequest);
		//StarterSaleShown
		if (m_gameDataManager.HasStarterSaleShown())
		{
			XmlElement appStarterSaleShown = xmlDoc.CreateElement ("StarterSaleShown");
			// Stored as the binary form of the time, a single number.
			appStarterSaleShown.SetAttribute ("id", m_gameDataManager.GetStarterSaleShownTime().ToBinary().ToString());
			element.AppendChild (appStarterSaleShown);
		}
		// Best currencies
		XmlElement bestCurrencies = xmlDoc.CreateElement("BestCurrencies");
		// Writes one child per path index 0 to 2, named by the MapType name, holding that path's
		// best distance.
		for (int i = 0; i < 3; i++)
		{
			string wayString = ((MapType)i).ToString ();
			XmlElement way = xmlDoc.CreateElement(wayString);
			way.SetAttribute ("id", m_gameDataManager.GetBestDistanceForPath((MapType)i).ToString ());
			bestCurrencies.AppendChild(way);
		}
		element.AppendChild(bestCurrencies);
		//Settings:
		XmlElement settings = xmlDoc.CreateElement ("Settings");
		// Writes one child per settings index 0 to 7, named by the SettingsMenuType name, holding
		// "True" or "False".
		for (int i = 0; i < 8; i++) {
			string wayString = ((SettingsScreen.SettingsMenuType)i).ToString ();
			XmlElement way = xmlDoc.CreateElement (wayString);
			way.SetAttribute ("id", m_gameDataManager.IsSettingsEnable ((SettingsScreen.SettingsMenuType)i).ToString ());
			settings.AppendChild (way);
		}
		element.AppendChild (settings);
		// Segment streaks
		XmlElement segmentStreaks = xmlDoc.CreateElement("SegmentStreaks");
		UserSegmentData userSegmentData = UserSegmentData.getInstance();
		// Segment names and achievement ids become element names. CreateElement throws
		// XmlException for any name that is not a valid XML name, which aborts the save before the
		// file is written.
		foreach (string segment in userSegmentData.getKeys()){
			XmlElement segXML = xmlDoc.CreateElement(segment);
			segXML.SetAttribute("count", userSegmentData.getStreak(segment).ToString());
			segmentStreaks.AppendChild(segXML);
		}
		element.AppendChild (segmentStreaks);
		// Tips
		XmlElement tipShown = xmlDoc.CreateElement("TipsShown");
		tipShown.SetAttribute("id", m_gameDataManager.GetNumberOfTipsShow ().ToString ());
		element.AppendChild (tipShown);
		// Launch counter
		XmlElement launchCounter = xmlDoc.CreateElement("LaunchCounter");
		launchCounter.SetAttribute("id", m_gameDataManager.GetLaunchCounter().ToString());
		element.AppendChild (launchCounter);
		//DropIn counter
		XmlElement dropCounter = xmlDoc.CreateElement("DropInCounter");
		dropCounter.SetAttribute("id", m_gameDataManager.GetDropInCounter().ToString());
		element.AppendChild (dropCounter);
		//Achievements:
		XmlElement achievements = xmlDoc.CreateElement ("Achievements");
		SIAchievementsData achievementsData = m_gameDataManager.GetAchievementsData ();
		foreach(string id in achievementsData.getAchievementIds ()) {
			XmlElement achievement = xmlDoc.CreateElement(id);
			achievement.SetAttribute ("value", achievementsData.GetValue (id).ToString());
			achievements.AppendChild (achievement);
		}
		element.AppendChild (achievements);

		// The root must be attached before saving. Without it, Save has no document element to
		// write.
		xmlDoc.AppendChild (element);
		SaveFile (filePath, xmlDoc);
	}

	/// <summary>
	/// Saves the missions.
	/// </summary>
	public void SaveMissions()
	{
		// CheckFile runs first, so a new missions.xml exists even when nothing is saved into it
		// below.
		string filePath = CheckFile("missions.xml");
		XmlDocument xmlDoc = new XmlDocument ();
		XmlElement element;

		element = xmlDoc.CreateElement("Data");
		MissionsHandler missionsHandler = GameLogic.GetInstance ().GetComponent<MissionsHandler> ();

		//New Set
		XmlElement isNew = xmlDoc.CreateElement("SetMissions");
		isNew.SetAttribute("isNew", missionsHandler.isNewSet.ToString());
		element.AppendChild(isNew);
		//Primary Mission
        XmlElement primary = xmlDoc.CreateElement("PrimaryMission");
		PrimaryMission primaryMission = missionsHandler.GetPrimaryMission ();
		// Without a primary mission nothing is written, and any existing missions.xml keeps its
		// old contents.
		if (primaryMission != null) {
			int missionIndex = primaryMission.index;
			primary.SetAttribute ("id", missionIndex.ToString ());
			primary.SetAttribute ("success", missionsHandler.GetPrimaryMission ().isCompleted.ToString ());
			XmlElement primaryRequirements = xmlDoc.CreateElement ("Requirements");
			for (int i = 0; i < missionsHandler.GetPrimaryMission().requirements.Count; i++) {
				XmlElement requirement = xmlDoc.CreateElement("Mission");
				requirement.SetAttribute("id", missionsHandler.GetPrimaryMission().requirements[i].index.ToString());
				requirement.SetAttribute("success", missionsHandler.GetPrimaryMission().requirements[i].isCompleted.ToString());
				primaryRequirements.AppendChild(requirement);
			}
			primary.AppendChild (primaryRequirements);
			element.AppendChild (primary);
			//Secondary Mission
			XmlElement secondary = xmlDoc.CreateElement("SecondaryMission");
			for (int i = 0; i < missionsHandler.GetSecondaryMissionCount(); i++) {
				XmlElement secondaryRequirement = xmlDoc.CreateElement("Mission");
				secondaryRequirement.SetAttribute("id", missionsHandler.GetSecondaryMission(i).index.ToString());
				secondaryRequirement.SetAttribute("success", missionsHandler.GetSecondaryMission(i).isCompleted.ToString());
				bool isPersistent = missionsHandler.GetSecondaryMission(i).isPersistent;
				secondaryRequirement.SetAttribute("isPersistent", isPersistent.ToString());
				// Progress is stored only for persistent secondary missions, so a reader can
				// expect the attribute only where isPersistent is "True".
				if (isPersistent) {
					secondaryRequirement.SetAttribute("progress", missionsHandler.GetSecondaryMission(i).progress.ToString());
				}
				secondary.AppendChild(secondaryRequirement);
			}
			element.AppendChild (secondary);
			xmlDoc.AppendChild (element);
			SaveFile (filePath, xmlDoc);
		}
	}

	/// <summary>
	/// Deletes all saved data.
	/// </summary>
	public void DeleteFile()
    {
        // Only data.xml is removed; missions.xml is left in place.
        string path = GlobalFunctions.GetFilePath("data.xml");

        if (File.Exists(path))
        {
            File.Delete(path);

            Log("Saved game deleted");
        }
        else
        {
            Log("File not found");
        }
    }


    //-------------------------------------
    // Private
    //-------------------------------------

    void Awake () 
	{
        m_gameDataManager = gameObject.GetComponent<GameDataManager>();
    }

	/// <summary>
	/// Checks/creates the specified file.
	/// </summary>
	/// <param name="nameFile">File name.</param>
	private string CheckFile(string nameFile)
	{
		// An empty name gives the save folder itself, which is created if missing so that
		// File.Create below does not fail.
		string directory = GlobalFunctions.GetFilePath(string.Empty);
		string filePath = GlobalFunctions.GetFilePath(nameFile);
		if (!Directory.Exists(directory)) {
			Directory.CreateDirectory(directory);
		}
		// An existing file is left untouched here; it is replaced later by XmlDocument.Save.
		if (!File.Exists(filePath)){
			Stream data = File.Create(filePath);
			data.Close ();
		}

		return filePath;
	}

	/// <summary>
	/// Saves the XML to the file.
	/// </summary>
	/// <param name="filepath">File path.</param>
	/// <param name="xmlDoc">Xml document.</param>
	private void SaveFile(string filepath, XmlDocument xmlDoc)
	{
		xmlDoc.Save(filepath);
	}

	/// <summary>
	/// Encrypts the XML file.
	/// </summary>
	/// <param name="xmlDoc">Xml document.</param>
	/// <param name="filePath">File path.</param>
	void EncryptXML(XmlDocument xmlDoc, string filePath)
	{
		XmlElement rootNode = xmlDoc.DocumentElement;

		// Runs only when the root has more than one child. An already encrypted root holds a
		// single text node, so a second call leaves it unchanged.
		if(rootNode.ChildNodes.Count > 1){
			this.m_data = Encrypt(rootNode.InnerXml);
			rootNode.RemoveAll();
			// The child elements are replaced by one text node holding the Base64 ciphertext,
			// which is then saved to filePath.
			rootNode.InnerText = this.m_data;
			xmlDoc.Save(filePath);
		}
	}

	/// <summary>
	/// Encrypts the specified toEncrypt.
	/// </summary>
	/// <param name="toEncrypt">To encrypt.</param>
	private static string Encrypt(string toEncrypt)
	{
		// The key is the UTF-8 bytes of the literal, used directly as the Rijndael key.
		byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes("12345678901234567890123456789012");
		byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes(toEncrypt);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		// ECB encrypts each block alone with no IV, so the same input and key always give the same
		// output. PKCS7 pads the input to a whole number of blocks.
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		// Base64 makes the ciphertext bytes storable as XML text.
		return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}

}
