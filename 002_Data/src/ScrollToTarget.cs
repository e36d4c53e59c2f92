/*
 * Holds inspector settings for centering on an item inside a ScrollRect: animation time, vertical
 * speed, padding and a mask transform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent makes Unity add a ScrollRect to any object that gets this component.
/// </summary>
[RequireComponent (typeof (ScrollRect))]
public class ScrollToTarget : MonoBehaviour {

	public float AnimTime = 0.15f;
	public bool Log = true;
	public Vector3 OriginalPosition = Vector3.zero;
	public RectTransform MaskTransform;
	public float SpeedY = 500.0f;
	public float ScrollPaddingY;

	private ScrollRect _sr;
	private Vector3 _desiredAnchoredPosition;
	private bool _scrollEnabled = true;

	// Use this for initialization
	void Awake()
	{
		
	}

	public void Reset(bool scrollEnabled)
	{
		
	}

	public void CenterOnItem(RectTransform target)
	{
		
	}

	public void OnGUI()
	{

	}
}
