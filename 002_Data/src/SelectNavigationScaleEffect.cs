/*
 * Exposes StartEffect and StopEffect entry points for a scale effect on selection.
 */
using UnityEngine;
using DG.Tweening;

public class SelectNavigationScaleEffect : MonoBehaviour {

	public void StartEffect()
	{
	}
	
	public void StopEffect()
	{
	}
}
