/*
 * Holds the player's Seed and Bucket and persists each with BinaryFormatter to its own file under
 * GlobalFunctions.GetFilePath. Initialize loads both. A missing or unreadable bucket is replaced
 * by a new Bucket, while a missing or unreadable seed stays null. Events subscribed in OnEnable
 * drive the rest: buying creates and saves a seed, growth removes it and deletes its file, a
 * filled bucket is saved, and exit saves both before the seed's SendNotification. Update forwards
 * each frame to whichever objects exist.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class ObjectsCollector : MonoBehaviour {
	private Seed m_seed;
	private Bucket m_bucket;
	
	// Properties -------------------
	public Seed Seed {
		get { 
			if(m_seed == null) {
				CreateSeed();
			}
			return m_seed;
		}
	}
	
	private string m_seedFileName {
		get { return GlobalFunctions.GetFilePath("seed.gd"); }
	}
	
	public Bucket Bucket {
		get { return m_bucket; }
	}
	
	private string m_bucketFileName {
		get{ return GlobalFunctions.GetFilePath("bucket.gd"); }
	}
			
	// Methods -------------------
	public void Initialize() {
		// Clears any earlier seed so a missing file leaves it null.
		m_seed = null;
		DeserializeData();
	}
	
	public void ApplicationExit() {
		SaveData();
		// Data is written before the seed's notification is sent.
		if(m_seed != null) {
			m_seed.SendNotification();
		}
	}
	
	public void SaveData() {
		SerializeData();
	}
	
	public void RemoveSeed() {
		// Nulling first makes SerializeSeed delete the seed file instead of writing it.
		m_seed = null;
		SerializeSeed();
	}
	
	// Mono Methods -------------------
	void Awake() {
	}
	
	void OnEnable() {
		EventServer.BucketFilledEvent += SerializeBucket;
		EventServer.ExitApplicationEvent += ApplicationExit;
		EventServer.BuySeedForSpiritEvent += CreateSeed;
		EventServer.GrownSeedEvent += RemoveSeed;
	}
	
	void OnDisable() {
		EventServer.BucketFilledEvent -= SerializeBucket;
		EventServer.ExitApplicationEvent -= ApplicationExit;
		EventServer.BuySeedForSpiritEvent -= CreateSeed;
		EventServer.GrownSeedEvent -= RemoveSeed;
	}
	
	void Update() {
		if(null != m_seed) {
			m_seed.Update();
		}
		if(null != m_bucket) {
			m_bucket.Update();
		}
	}
	
	// private Methods
	private void DeserializeData() {
		DeserializeSeed();
		DeserializeBucket();
	}

	private void DeserializeSeed() {
		if(File.Exists(m_seedFileName)) {
			FileStream fileStreamt = File.Open(m_seedFileName, FileMode.Open);
			try {
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				m_seed = (Seed)binaryFormatter.Deserialize(fileStreamt);
			} 
			catch(System.Runtime.Serialization.SerializationException e) {
				m_seed = null;
				Debug.LogWarning("Error in Deserialize Seed: " + e.Message.ToString());
			}
			finally {
				fileStreamt.Close();
			}
		} 
		else {
			m_seed = null;
		}
	}
	
	private void DeserializeBucket() {
		if(File.Exists(m_bucketFileName)) {
			FileStream fileStreamt = File.Open(m_bucketFileName, FileMode.Open);
			try {
				BinaryFormatter binaryFormatter = new BinaryFormatter ();
				m_bucket = (Bucket)binaryFormatter.Deserialize(fileStreamt);
			} 
			catch(System.Runtime.Serialization.SerializationException e) {
				//If fail then create a new Bucket
				m_bucket = new Bucket();
				Debug.LogWarning("Error in Deserialize Bucket: " + e.Message.ToString());
				Debug.LogWarning("Created new Bucket.");
			}
			finally {
				fileStreamt.Close();
			}
		} 
		else {
			m_bucket = new Bucket();
		}
	}
	 
	private void SerializeData() {
		SerializeSeed();
		SerializeBucket();
	}
	
	private void SerializeSeed() {
		if(m_seed != null) {
			BinaryFormatter binaryFormatter = new BinaryFormatter ();
			FileStream file = File.Create(m_seedFileName);
			binaryFormatter.Serialize(file, m_seed);
			file.Close();
		} 
		else {
			// File.Delete does not throw when the file is already absent.
			File.Delete(m_seedFileName);
		}
	}
	
	private void SerializeBucket() {
		// The bucket is null only before Initialize has run.
		if(m_bucket != null) {
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			FileStream file = File.Create(m_bucketFileName);
			binaryFormatter.Serialize(file, m_bucket);
			file.Close();
		} 
	}
	
	private void CreateSeed() {
		PrimaryMission primaryMission = GameLogic.GetInstance().GetComponent<MissionsHandler>().GetPrimaryMission();
		// Overwrites any current seed and saves it at once.
		m_seed = new Seed(primaryMission.GiftTime);
		SerializeSeed();
	}
}
