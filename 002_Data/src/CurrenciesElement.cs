/*
 * Path element for currency placement with seven horizontal lanes and 101 height levels. Switching
 * ground or sky mode sets the limits (half-width 4 on ground, 8 in sky, level step 0.2) and
 * re-derives lane and level from the current position. Setting Lane or Level snaps the object to
 * the matching x or y before LimitTransform runs. GetBuildElement builds its BuildCurrencies
 * lazily from this GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(GenericParts))]
public class CurrenciesElement : PathElement
{
	/// <summary>
	/// Level runs from 0 to 100, which is what GetLevelRange reports.
	/// </summary>
	public const int NUMBER_OF_LEVELS = 101;
	
    protected CurrencyLanePosition m_currencyLane;

    private BuildCurrencies m_buildCurrencies;
	
	#region Define position
	public override bool isSkySegment

    {
        get
        {
            return m_isSkySegment;

        }
        set
        {
            m_isSkySegment = value;
            if (m_isSkySegment)
            {
                // Sky: lanes reach x = ±8; each level is 0.2 higher than the one below.
                m_limits = new Vector2(8f, .2f);
            }
            else
            {
                m_limits = new Vector2(4f, .2f);
            }
            InitPosition();
        }
    }
	
	public override int Lane
    {
        get
        {
            return (int)m_currencyLane;
        }
        set
        {
            // x comes from the half-width: with the ground half-width of 4, the lane offsets are
            // ±4 for the rails, ±2 for LEFT/RIGHT, ±1 for the mid lanes and 0 for CENTER; z is
            // kept.
            m_currencyLane = (CurrencyLanePosition)value;
            switch (m_currencyLane)
            {
                case CurrencyLanePosition.RAILLEFT:
                    Vector3 railBackPosition = new Vector3(-m_limits.x, 0f, transform.position.z);
                    SetActualPosition(railBackPosition);
                    break;
            	case CurrencyLanePosition.LEFT:
                    Vector3 leftPosition = new Vector3(-m_limits.x * 0.5f, 0f, transform.position.z);
                    SetActualPosition(leftPosition);
                    break;
                case CurrencyLanePosition.LEFTCENTER:
                    Vector3 midLeftPosition = new Vector3(-m_limits.x * 0.25f, 0f, transform.position.z);
                    SetActualPosition(midLeftPosition);
                    break;
			    case CurrencyLanePosition.CENTER:
                    Vector3 centerPosition = new Vector3(0f, 0f, transform.position.z);
                    SetActualPosition(centerPosition);
                    break;
                case CurrencyLanePosition.RIGHTCENTER:
                    Vector3 midRightPosition = new Vector3( m_limits.x * 0.25f, 0f, transform.position.z);
                    SetActualPosition(midRightPosition);
                    break;
            	case CurrencyLanePosition.RIGHT:
                    Vector3 rightPosition = new Vector3( m_limits.x * 0.5f, 0f, transform.position.z);
                    SetActualPosition(rightPosition);
                    break;
                case CurrencyLanePosition.RAILRIGHT:
                    Vector3 railFowardPosition = new Vector3(m_limits.x, 0f, transform.position.z);
                    SetActualPosition(railFowardPosition);
                    break;
            }

            LimitTransform();
        }
    }
	
	public override int Level {
        get { 
            return m_level; 
        }
        
        set {
			// Clamped to 0..100; y is level times 0.2, so level 10 puts the element at y = 2.
			m_level = Mathf.Clamp(value, 0, NUMBER_OF_LEVELS-1);
            Vector3 newPosition = transform.position;
            newPosition.y = m_limits.y * m_level;
            SetActualPosition(newPosition);
            LimitTransform();
        }
    }
	

    public override string RailString {
        get { return m_currencyLane.ToString(); }
    }
		
	/// <summary>
	/// Seven lane values, 0 to 6.
	/// </summary>
	public override Vector2 GetPosRange()
    {
        return new Vector2(0, 6);
    }

    public override Vector2 GetLevelRange()
    {
        return new Vector2(0, 100);
    }

	/// <summary>
	/// Tests run from the outer edges inwards, so on ground x = -1.5 is not ≤ -4 or ≤ -2 but is ≤
	/// -1, giving LEFTCENTER; anything strictly between -1 and 1 is CENTER.
	/// </summary>
	protected override void InitPosition() {

        //Set Lane
        if (transform.position.x <= -m_limits.x)
        {
            m_currencyLane = CurrencyLanePosition.RAILLEFT;
        } else if (transform.position.x <= -m_limits.x * 0.5f)
        {
            m_currencyLane = CurrencyLanePosition.LEFT;
        } else if (transform.position.x <= -m_limits.x * 0.25f)
        {
            m_currencyLane = CurrencyLanePosition.LEFTCENTER;
        }else if (transform.position.x >= m_limits.x)
        {
            m_currencyLane = CurrencyLanePosition.RAILRIGHT;
        }else if (transform.position.x >= m_limits.x * 0.5f)
        {
            m_currencyLane = CurrencyLanePosition.RIGHT;
        }else if (transform.position.x >= m_limits.x * 0.25f)
        {
            m_currencyLane = CurrencyLanePosition.RIGHTCENTER;
        }
        else 
        {
            m_currencyLane = CurrencyLanePosition.CENTER;
        }

		m_limits = new Vector2(m_isSkySegment ? 8f : 4f, .2f);
		//Set level
		for (int i = 0; i < NUMBER_OF_LEVELS ; ++i) {
			float minPos = 0 + m_limits.y * i;
			if(transform.position.y<=minPos) {
				m_level = i;
				break;
			} 
		}

        // Assigning the properties to themselves runs their setters, which snap the position onto
        // the lane and level just found.
        Lane = Lane;
        Level = Level;

        LimitTransform();
    }
	#endregion
	
    public BuildCurrencies GetBuildElement() {
        if (m_buildCurrencies == null) {
            LoadBuildElementFromScene();
        }
		
        return m_buildCurrencies;
    }

    public void LoadBuildElementFromScene() {
        m_buildCurrencies = new BuildCurrencies();
        m_buildCurrencies.LoadFromScene(gameObject);
    }
}
