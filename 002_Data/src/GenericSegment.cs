/*
 * Base scene component for a segment. Start loads the segment's build element from the scene,
 * caches its own transform and takes the player from GameLogic. Subclasses give the segment width
 * and build element.
 */
using UnityEngine;


public abstract class GenericSegment : PSBehaviour {
	
	protected const float OFFSET = 60f;

    protected int m_difficulty = 1;

    public int difficulty {
        get {
            return m_difficulty;
        }

        set {
            m_difficulty = value;
        }
    }

	protected Transform m_transform;
	protected GameObject m_player;
	protected Transform m_playerTransform;
	protected bool m_sending;

	/// <summary>
	/// The player's transform is cached on first access once a player is known; before that it
	/// stays null.
	/// </summary>
	protected Transform m_PlayerTransform {
		get {
			if (m_playerTransform == null && m_player != null) {
				m_playerTransform = m_player.transform;
			}
			return m_playerTransform;
		}
	}
	
    #region setParams
	public abstract float segmentWidth
	{
		get;
	}
    #endregion
    
    #region BuildElementFunctions
	public abstract BuildElement GetBuildElement();

    public abstract void LoadBuildElementFromScene();
    #endregion

    private PlayerInfo m_playerInfo { 
		get { return GameLogic.GetInstance().playerInfo; }}

	#region UnityFunctions
	/// <summary>
	/// Subclasses must set anything LoadBuildElementFromScene relies on before this runs, for
	/// example in Awake.
	/// </summary>
	void Start() {
		LoadBuildElementFromScene();
		m_transform = transform;
		m_sending = false;
        m_player = GameLogic.GetInstance().player;
	}
	
	void Update() {
	}
	#endregion

}
