	/*
	 * Builds a looping scene behind the high score UI. When enabled, it shows one of two character
	 * models depending on whether ROCCO is equipped, attaches the first equipped skateboard, pulls
	 * two terrain pieces from the pool, starts the sky and finds the shadow target. Update then
	 * moves the character forward and keeps the blob shadow under it. Disabling returns the
	 * terrains to the pool, resets the sky and parks the skateboard. OnStart has to run before
	 * Enable, because Enable uses the purchase module cached there.
	 */
	using UnityEngine;

public class HighScoreUIBackground : UIBackgroundScene
{
    [SerializeField] Transform           m_character;
    [SerializeField] Transform           m_characterModel;
    [SerializeField] GameObject[]        m_models;
    [SerializeField] Transform           m_shadow;
    [SerializeField] Transform           m_gameWorld;
    [SerializeField] HighScoreClouds     m_sky;

    public GameObject[]                  m_skateboards;
    public Skateboard[]                  m_skateboardParents;
    public Transform                     m_skateboardContainer;

    Animator m_characterAnimator;
    Vector3 m_initialPosition;
    Transform m_targetShadow;
    GameObject                           m_skateboard;
    IPooledObject                        m_terrain1;
    IPooledObject                        m_terrain2;
    
    SIInapPurchaseModule                 m_siinap;
    float                                m_speed         = 10.0f; 
    int                                  m_characterIndex = -1;


    protected override void OnStart()
    {
        m_initialPosition = m_character.localPosition;
        m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        base.OnStart();
    }

    public override void Enable(bool isEnabled)
    {
        base.Enable(isEnabled);

        if (isEnabled)
        {
            // Index 0 selects the first entry of m_models and m_skateboardParents, and 1 selects
            // the second, so both arrays need at least two entries.
            if ( m_siinap.IsObjectEquipped( GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.ROCCO) ) )
            {
                m_characterIndex = 0;
            }
            else
            {
                m_characterIndex = 1;
            }

            ActivateModel(m_characterIndex);

            int t_start = 20;
            int t_size = 30;

            // 30 - 20 gives 10 checks, covering CharacterType values 20 through 29; loop index i
            // also picks m_skateboards[i], so item type 20 maps to board 0 and type 29 to board 9.
            int t_max = t_size - t_start;

            for (int i = 0; i < t_max; i++)
            {
                CharacterType t_type = (CharacterType)(i + t_start);

                if (m_siinap.IsObjectEquipped(GlobalFunctions.ConvertCharacterTypeToCharacterID(t_type)))
                {
                    ActivateSkateboard(i, m_characterIndex);
                    // The first equipped board wins. If none is equipped, no board is attached on
                    // this enable.
                    break;
                }
            }

            ActivateWorld(MapManager.GetInstance().GetMapType());

            m_sky.Animate();

            m_characterAnimator = m_characterModel.GetComponentInChildren<Animator>();

            SetShadowTarget();
        }
        else
        {
            UnloadTerrains();

            m_sky.Reset();

            if (m_skateboard != null)
            {
                // The board goes back under the container so it is not left inside the character's
                // parent while hidden.
                m_skateboard.transform.parent = m_skateboardContainer;
                m_skateboard.SetActive(false);
                // This uses the same m_characterIndex that was set when the board was attached, so
                // particles are turned off on that parent.
                m_skateboardParents[m_characterIndex].DisableParticles();
            }
        }

    }
    
    //------------------------------------------------------------------------------------
    // World
    //------------------------------------------------------------------------------------

    void LoadTerrains(string terrainName)
    {
        m_terrain1 = ObjectsPoolManager.GetInstance().GetObject(terrainName);
        m_terrain2 = ObjectsPoolManager.GetInstance().GetObject(terrainName);
        
        // show
        m_terrain1.visibility.enabled   = false;
        m_terrain1.cachedTransform.SetParent(m_gameWorld.transform);
        // The two copies are spaced 150 units apart on z, which matches the distance after which
        // Update snaps the character back.
        m_terrain1.cachedTransform.localPosition = Vector3.zero;
        
        // show
        m_terrain2.visibility.enabled   = false;
        m_terrain2.cachedTransform.SetParent(m_gameWorld.transform);
        m_terrain2.cachedTransform.localPosition = Vector3.forward * -150;
    }
    
    void UnloadTerrains()
    {
        // hide
        if (m_terrain1 != null && m_terrain2 != null)
        {
            // The visibility flag is restored before the pieces go back to the pool. The fields
            // stay set after storing.
            m_terrain1.visibility.enabled = true;
            m_terrain2.visibility.enabled = true;
            ObjectsPoolManager.GetInstance().StoreObject(m_terrain1);
            ObjectsPoolManager.GetInstance().StoreObject(m_terrain2);
        }
    }
    
    void ActivateWorld(MapType mapType)
    {
        LoadTerrains("OPENDESERTSCENE");
    }
    
    //------------------------------------------------------------------------------------
    // Skins
    //------------------------------------------------------------------------------------
    
    void ActivateModel(int characterIndex)
    {
        // Only the model whose index equals characterIndex stays active; every other one is
        // deactivated.
        for(int i = 0; i < m_models.Length; i++)
        {
            m_models[i].SetActive(characterIndex == i);
        }
    }

    void ActivateSkateboard(int skateboardIndex, int characterIndex)
    {
        m_skateboard = m_skateboards[skateboardIndex];
        m_skateboard.SetActive(true);
        // The board is reparented under the chosen character's Skateboard and placed at its
        // skateboardPoint. Scale and rotation are reset so the parent's transform alone decides
        // how it looks. Init on that parent runs last.
        m_skateboard.transform.parent = m_skateboardParents[characterIndex].transform;
        m_skateboard.transform.localPosition = m_skateboardParents[characterIndex].skateboardPoint;
        m_skateboard.transform.localScale = Vector3.one;
        m_skateboard.transform.localRotation = Quaternion.identity;

        m_skateboardParents[characterIndex].Init();
    }

    void SetShadowTarget()
    {
        BlobShadowTarget[] t_shadowTargets = m_characterModel.GetComponentsInChildren<BlobShadowTarget>();
        
        for (int i = 0; i < t_shadowTargets.Length; i++)
        {
            // If several CENTER targets exist, the last one in the array is kept.
            if (t_shadowTargets[i].targetType == BlobShadowTarget.TargetType.CENTER)
            {
                m_targetShadow = t_shadowTargets[i].transform;
            }
        }
    }
    
    //------------------------------------------------------------------------------------
    
    void Update()
    {
        // With m_speed 10, the character moves 10 units per second, about 0.17 per frame at 60
        // fps, so it covers 150 units in roughly 15 seconds.
        m_character.Translate(new Vector3(0, 0, +Time.deltaTime * m_speed));
        
        if (m_character.position.z > m_initialPosition.z + 150)
        {
            m_character.localPosition = m_initialPosition;
        }
        
        // The shadow follows the target's world x and y, offset down by 99, with a fixed z. This
        // needs SetShadowTarget to have set m_targetShadow first.
        m_shadow.localPosition = new Vector3(m_targetShadow.position.x, m_targetShadow.position.y - 99, -0.25f);
    }
}
