/*
 * Holds an inspector-chosen condition and a state flag; Start branches on that condition.
 */
using UnityEngine;

public class DisableOnAppleTV : MonoBehaviour {


	/**
	The options are UNITY_TVOS, FACEBOOK, AMAZON_ANALYTICS
		*/
	public enum Define{
	    UNITY_TVOS,
	    FACEBOOK,
	    AMAZON_ANALYTICS
	}

    public bool SwitchToState;
	public Define condition;
	
	void Start () {

		switch (condition)
		{
			case Define.UNITY_TVOS:
			break;
			
		    case Define.FACEBOOK:
				break;
		    case Define.AMAZON_ANALYTICS:
				
				break;
		}
	}
}
