/*
 * Keeps a list of objects to notify and exposes handlers for the normal, highlight, disabled and
 * pressed navigation states.
 */
using UnityEngine;

public class SelectNavigationEvent : MonoBehaviour 
{
    [SerializeField]
    public GameObject[] NotifyObjects;

	public void OnNavigationNormal()
	{
	}
	
	public void OnNavigationHightlight()
	{
	}
	
	public void OnNavigationDisabled()
	{
	}

	public void OnNavigationPressed()
	{
	}
}
