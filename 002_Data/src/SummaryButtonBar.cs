/*
 * Fades the summary buttons and their labels in over one second with DOTween. Present first resets
 * alpha to 1 and scale to one. From() then tweens alpha from 0 up to that reset value, which is
 * why Reset must come first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SummaryButtonBar : MonoBehaviour 
{
	[SerializeField] Image[] m_buttons;
	[SerializeField] Text[] m_buttonTexts;

	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}

	public void Present()
	{
		Reset();
		foreach (Image button in m_buttons) 
		{
			button.DOFade(0.0f, 1.0f).From().SetEase(Ease.InOutQuad);
		}
		foreach (Text buttonText in m_buttonTexts) 
		{
			buttonText.DOFade(0.0f, 1.0f).From().SetEase(Ease.InOutQuad);
		}
	}

	public void Reset()
	{
		foreach (Image button in m_buttons) 
		{
			button.gameObject.transform.localScale = Vector3.one;
			Color newColor = button.color;
			newColor.a = 1.0f;
			button.color = newColor;
		}
		foreach (Text buttonText in m_buttonTexts) 
		{
			Color newColor = buttonText.color;
			newColor.a = 1.0f;
			buttonText.color = newColor;
		}
	}
}
