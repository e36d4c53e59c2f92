/*
 * Base behaviour for store entries that can be bought or upgraded. Subclasses override
 * UpgradeFrame to redraw their buttons for the current upgrade level and BuyItem to spend
 * currency, and they reuse the shared helpers here. When the player can't pay, NotEnoughCurrency
 * shows a message whose action opens the store's currency category and scrolls to a matching pack.
 * BuyEffects plays sparkles and a fading flash over the item after a purchase goes through.
 */
using System;
using DG.Tweening;
using Soomla;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public abstract class AffordableItem : MonoBehaviour
{
	public UpgradeScreen m_store;

	public TextsAndImagePanel[] m_lockedButton;

	public TextsAndImagePanel[] m_button;

	public Image m_buyFlash;

	public virtual void UpgradeFrame()
	{
	}

	public virtual void BuyItem()
	{
	}

	protected virtual void UpgradeButtons(int level)
	{
	}

	protected virtual int GetUpgradePrice(int level)
	{
		return -1;
	}

	protected virtual bool isMaxLevel(int level)
	{
		return false;
	}

	protected void OpenUpgradesConfirmation()
	{
		ModalQueue component = newUIManager.GetInstance().GetComponent<ModalQueue>();
		ModalView modal = ConfirmationWindow.CreateConfirmationWindow(GoToUpgrades, false, null, null, false, null, 3, "Not enough, would you like to buy more?");
		component.EnqueueModal(modal);
	}

	private void GoToUpgrades(bool confirmation)
	{
		if (confirmation)
		{
			newUIManager.GetInstance().OpenPanel<UpgradeScreen>().OpenCategory(UIStoreMenu.Categories.Currencies);
		}
	}

	protected void NotEnoughCurrency(string message, CurrenciesType currencyType = CurrenciesType.PREMIUM)
	{
		Action okAction = delegate
		{
			m_store.OpenCategory(UIStoreMenu.Categories.Currencies);
			// Premium currency only opens the category; for other currencies the list is scrolled
			// to each pack that grants the requested currency.
			if (currencyType != CurrenciesType.PREMIUM)
			{
				CurrencyItem[] componentsInChildren = m_store.gameObject.GetComponentsInChildren<CurrencyItem>();
				foreach (CurrencyItem currencyItem in componentsInChildren)
				{
					if (StorePrices.GetCurrencyPackGivenCurrency(currencyItem.m_currencyPackType) == currencyType)
					{
						ScrollRect componentInParent = currencyItem.gameObject.GetComponentInParent<ScrollRect>();
						if (componentInParent != null)
						{
							// The pack's sibling index is taken as its fraction of the content's
							// children, and 1 is the top of a vertical ScrollRect; for example,
							// index 2 of 10 children gives 0.2 and a position of 0.8.
							float num = (float)currencyItem.transform.GetSiblingIndex() / (float)componentInParent.content.transform.childCount;
							componentInParent.verticalNormalizedPosition = 1f - num;
						}
					}
				}
			}
		};
		MessageNotifyScreen.CreateMessage(null, message, LocalizationManager.GetInstance().GetText("BuyMore").ToUpper(), okAction, LocalizationManager.GetInstance().GetText("Ok").ToUpper(), null).Show();
		AudioManager.Instance.PlayButtonDeny();
	}

	protected void BuyEffects()
	{
		RectTransform component = GetComponent<RectTransform>();
		SparksUI component2 = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UISparkles")) as GameObject).GetComponent<SparksUI>();
		if (component2 != null)
		{
			component2.m_area = component.rect.size;
			component2.m_scaleRange = new Vector2(10f, 50f);
			component2.m_totalSparks = 100;
			// Parenting under this item with a zero local position places the sparkles at the
			// item's pivot, spread over the item's own rect size.
			component2.transform.parent = base.transform;
			component2.transform.localPosition = Vector3.zero;
			component2.transform.localScale = 1f * Vector3.one;
			component2.Initialize();
			component2.Sparkle(true, null);
		}
		// The flash is sized to the item, starts half transparent, fades to zero over 0.5 seconds
		// and is then deactivated.
		m_buyFlash.rectTransform.sizeDelta = component.rect.size;
		m_buyFlash.gameObject.SetActive(true);
		m_buyFlash.color = new Color(1f, 1f, 1f, 0.5f);
		m_buyFlash.DOFade(0f, 0.5f).OnComplete(delegate
		{
			m_buyFlash.gameObject.SetActive(false);
		});
	}
}
