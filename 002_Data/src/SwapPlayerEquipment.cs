/*
 * Shows the player's equipped character and skateboard and reads and updates those choices through
 * the purchase module. Characters are objects already in the scene, picked by enum index and
 * switched on or off. Skateboards are instantiated from prefabs under the active character's
 * container. Init must run before any load or change call, because it fetches the purchase module.
 * The character must be set before the skateboard, because placing the character is what finds the
 * skateboard container.
 */
using UnityEngine;

public class SwapPlayerEquipment : MonoBehaviour
{
	public static SwapPlayerEquipment	Instance {get; private set;}

	public GameObject[]	m_characterModels;
	public GameObject[]	m_skateboardModels;

	GameObject			m_character;
	GameObject			m_skateboardModel;
	Skateboard			m_skateboardParent;

	[HideInInspector] public Transform	m_characterParent;

	SIInapPurchaseModule	m_siinap;

	void Awake()
	{
		// Each Awake overwrites the static, so the last instance to wake is the one returned.
		Instance = this;
	}

	public void Init()
	{
		m_siinap = SIGManager.purchaseModule;
		
		LoadCurrentCharacterModel();
		LoadCurrentSkateboardModel();
	}

	public void LoadCurrentCharacterModel()
	{
		string characterID = m_siinap.GetCategoryEquippedObject( CharacterCategory.CHARACTER.ToString() );

		// An empty equipped id falls back to ROCCO.
		CharacterType selectedType = ( string.IsNullOrEmpty(characterID) )? CharacterType.ROCCO : GlobalFunctions.ConvertCharacterIDToCharacterType( characterID );

		InstantiateCharacterModel( selectedType );
	}

	public void OnGUI()
	{
	}

	public void LoadCurrentSkateboardModel()
	{
		string skateboardID = m_siinap.GetCategoryEquippedObject( CharacterCategory.SKATEBOARD.ToString() );
		CharacterType selectedType = ( string.IsNullOrEmpty( skateboardID ) )? CharacterType.SKATEBOARD_DEFAULT : GlobalFunctions.ConvertCharacterIDToCharacterType( skateboardID );

		InstantiateSkateboardModel( selectedType );
	}

	public void ChangeCharacterModel( CharacterType type )
	{
		string id = GlobalFunctions.ConvertCharacterTypeToCharacterID( type );

		// A product not yet owned is granted once and then equipped, so the model shown is also
		// the stored choice.
		if( m_siinap.GetBalance( id ) == 0 )
		{
			m_siinap.GiveProduct( id, 1 );
		}
		if( !m_siinap.IsObjectEquipped( id ) )
		{
			m_siinap.EquipObject( id );
		}

		if( m_character != null )
		{
			ToggleCharacter( m_character, false );
		}

        InstantiateCharacterModel( type );
	}

	public void ChangeSkateboardModel( CharacterType type )
	{
		string id = GlobalFunctions.ConvertCharacterTypeToCharacterID( type );

		if( m_siinap.GetBalance( id ) == 0 )
		{
			m_siinap.GiveProduct( id, 1 );
		}
		if( !m_siinap.IsObjectEquipped( id ) )
		{
			m_siinap.EquipObject( id );
		}
		if( m_skateboardModel != null )
		{
			Destroy( m_skateboardModel );
		}

		InstantiateSkateboardModel( type );
	}

    private void InstantiateCharacterModel( CharacterType type )
    {
		int userChosen = (int)type;

		foreach( GameObject temp in m_characterModels )
    	{
			ToggleCharacter( temp, false );
    	}

		// The array is indexed by the enum's numeric value, so its order must match CharacterType.
		m_character = m_characterModels[ userChosen ];

		ToggleCharacter( m_character, true );

    	m_character.SetActive( true );

		Transform charTransform = m_character.transform;

		charTransform.SetParent( m_characterParent );
		charTransform.localRotation = Quaternion.identity;
		charTransform.localPosition = Vector3.zero;

		// Stores the new character's skateboard container for the next skateboard instantiation.
		m_skateboardParent = charTransform.GetComponent<CharacterAnimation>().skateboardContainer.GetComponent<Skateboard>();
    }

	/// <summary>
	/// Switches the object, its Animator and its CharacterAnimation together, and updates blob
	/// shadow targets to match.
	/// </summary>
	void ToggleCharacter( GameObject character, bool isActive )
	{
		character.SetActive( isActive );
		character.GetComponent<Animator>().enabled = isActive;
		
		CharacterAnimation charAnimation = character.GetComponent<CharacterAnimation>();
		charAnimation.enabled = isActive;
		charAnimation.ResetBlobShadowTargets( isActive );
	}

    private void InstantiateSkateboardModel( CharacterType type )
    {
		// Skateboard types come after SKATEBOARD_DEFAULT in the enum: SKATEBOARD_DEFAULT maps to
		// index 0 and the next type to 1.
		int userChosen = (int)type - (int)CharacterType.SKATEBOARD_DEFAULT;

		if( m_skateboardModel != null )
		{
			Destroy( m_skateboardModel );
		}
		m_skateboardModel = Instantiate( m_skateboardModels[userChosen], Vector3.zero, Quaternion.identity ) as GameObject;
		Transform skateTransform = m_skateboardModel.transform;
		skateTransform.SetParent( m_skateboardParent.transform );
		skateTransform.localRotation = Quaternion.identity;
		// The board sits at the container's own skateboard point, and the container is then
		// initialized for the new board.
		skateTransform.localPosition = m_skateboardParent.skateboardPoint;

		m_skateboardParent.Init();
    }
}
