/*
 * On Start, sets its GameObject active or inactive according to SwitchToState, but only for the
 * DEFAULT and UNITY_ANDROID conditions; every other condition leaves the object unchanged.
 */
using UnityEngine;

public class AutoSwitchState : MonoBehaviour
{
	public enum Define
	{
		DEFAULT = 0,
		UNITY_TVOS = 1,
		UNITY_ANDROID = 2,
		FACEBOOK = 3,
		AMAZON_ANALYTICS = 4
	}

	[SerializeField]
	public Define condition = Define.DEFAULT;

	[SerializeField]
	public bool SwitchToState = true;

	private void Start()
	{
		switch (condition)
		{
		case Define.UNITY_TVOS:
		case Define.FACEBOOK:
		case Define.AMAZON_ANALYTICS:
			break;
		case Define.DEFAULT:
		case Define.UNITY_ANDROID:
			SetState();
			break;
		}
	}

	private void SetState()
	{
		base.gameObject.SetActive(SwitchToState);
	}
}
