/*
 * Turns mouse clicks on the dreidel into the static DreidelClicked notification, ignoring them
 * while inactive, and reactivates the object whenever any UI background is disabled.
 */
using System;
using UnityEngine;

public class Dreidel :
	MonoBehaviour
{
	public const int MAX_CLICKS = 2;

	public static Action DreidelClicked;

	public MeshExploder exploder;

	public Dreidel()
	{
	}
	
	void Start ()
	{
		EventServer.UIBackgroundDisableEvent += HandleUIBackgroundDisableEvent;
	}

	void OnDestroy ()
	{
		EventServer.UIBackgroundDisableEvent -= HandleUIBackgroundDisableEvent;
	}

	void HandleUIBackgroundDisableEvent (UIBackgroundType bgType)
	{
		gameObject.SetActive(true);
	}

	void OnMouseDown()
	{
		if (! gameObject.activeSelf)
		{
			return;
		}

		if (DreidelClicked != null)
		{
			DreidelClicked();
		}
	}
}
