/*
 * Fills a set of Text fields and one Image from arguments, which UpgradePriceButton uses to show a
 * formatted price beside its currency icon.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextsAndImagePanel :MonoBehaviour {

	public Text[] m_allText;
	public Sprite[] m_images;
	public Image m_currentImage;

	public virtual void UpgradeTextButton(params object[] parametes)
	{
		int a = 0;
		if(parametes!=null)
		{
			// Extra arguments are ignored, e.g. 3 arguments with 2 fields sets only 2.
			a = parametes.Length > m_allText.Length? m_allText.Length: parametes.Length;
		
			for(int i=0; i< a; i++)
			{
				m_allText[i].text = parametes[i].ToString();
			}
		}
		// Fields without a matching argument are blanked, so a call with no arguments clears every
		// field.
		for(int i= a; i < m_allText.Length; i++)
		{
			m_allText[i].text = string.Empty;
		}
	}

	public virtual void UpgradeImageButton(int index)
	{
		// An index past the sprites hides the image; the free-price branch passes 99999 to get
		// this.
		if(index< m_images.Length)
		{
			m_currentImage.gameObject.SetActive(true);
			m_currentImage.sprite = m_images[index];
		}else
		{
			m_currentImage.gameObject.SetActive(false);
		}
	}

	public virtual void UpgradePriceButton(StorePrices.Price price)
	{
		if(price.price ==0)
		{
			this.UpgradeTextButton();
			this.UpgradeImageButton(99999);
		}else
		{
			this.UpgradeTextButton(StorePrices.FormatPrice(price));
			this.UpgradeImageButton((int)price.currency);
		}
	}
}
