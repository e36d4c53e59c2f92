/*
 * Entry point of the store, levels, sync and social-login layer. One manager lives on its own
 * GameObject that survives scene loads; it is created on first use and carries the four modules as
 * components, so they can be reached (and subscribed to) before a session starts. StartSession
 * hands each module its options and makes sure the backend connector (SIServer) exists.
 */
using UnityEngine;
using QUAMEBEX.Data;

public class SIGManager : MonoBehaviour
{
	private static SIGManager m_instance = null;

	#region Singleton
	public static SIGManager GetInstance()
	{
		if (m_instance == null)
		{
			GameObject managerObject = new GameObject("SIGManager");
			DontDestroyOnLoad(managerObject);
			m_instance = managerObject.AddComponent<SIGManager>();
		}
		return m_instance;
	}
	#endregion

	#region Modules
	public static SIInapPurchaseModule purchaseModule
	{
		get { return GetInstance().GetModule<SIInapPurchaseModule>(); }
	}

	public static SISyncModule syncModule
	{
		get { return GetInstance().GetModule<SISyncModule>(); }
	}

	public static SIAuthModule authModule
	{
		get { return GetInstance().GetModule<SIAuthModule>(); }
	}

	public static SILevelsModule levelsModule
	{
		get { return GetInstance().GetModule<SILevelsModule>(); }
	}

	public T GetModule<T>() where T : SIModule
	{
		return GetComponent<T>();
	}
	#endregion

	/// <summary>
	/// Starts the store (with its catalogue), the levels, the sync and the social login.
	/// </summary>
	public void StartSession(SIDataOptions options, int version)
	{
		if (SIServer.Instance == null)
		{
			new GameObject("SIServer").AddComponent<SIServer>();
		}

		GetModule<SIInapPurchaseModule>().Init(options.purchaseOptions, version);
		GetModule<SILevelsModule>().Init(options.levelsOptions, version);
		GetModule<SISyncModule>().Init(options.syncOptions, version);
		GetModule<SIAuthModule>().Init(options.profileOptions);
	}

	#region Unity events
	void Awake()
	{
		if (m_instance != null && m_instance != this)
		{
			Destroy(this);
			return;
		}
		m_instance = this;

		gameObject.AddComponent<SIInapPurchaseModule>();
		gameObject.AddComponent<SILevelsModule>();
		gameObject.AddComponent<SISyncModule>();
		gameObject.AddComponent<SIAuthModule>();
	}
	#endregion
}

// The sync layer's own namespace ("using SIG;"); its types live in the global namespace.
namespace SIG
{
}
