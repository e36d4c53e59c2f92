/*
 * Shows a countdown button for a one-time starter sale that lasts SaleLengthHours from when the
 * sale was first recorded as shown. OnEnable reads that time and fixes the sale window. Update
 * refreshes the countdown each frame and hides the button once the sale ends. OnClick queues the
 * sale window and toggles the assigned frame until the window hides.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class StarterSaleTimer : MonoBehaviour
{
    public static int SaleLengthHours = 24; //Length of the sale in hours
	public Text timerText;
	public GameObject starterSaleButton;
	private DateTime _saleStartTime;
	private DateTime _saleEndTime;
    private StarterSaleFrame m_frame;
    public bool isClickable = true;
	
	/// <summary>
	/// Must be assigned before OnClick or OnHide run, since both use m_frame without a null check.
	/// </summary>
	public StarterSaleFrame frame { set { m_frame = value; } }

	public void OnClick()
	{
		if(IsSaleActive())
		{
			ModalQueue modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
			ModalView modalView = ModalViewGUIPrefab.LoadModalView<StarterSaleWindow>(ModalPriority.SALE_STARTER);
			modalQueue.EnqueueModal(modalView);
			modalQueue.OnModalHideFinished(modalView);
			modalView.ExecuteOnHide(OnHide);
            m_frame.Display(true);
		}
	}

    private void OnHide()
    {
        m_frame.Display(false);
    }

	void OnEnable()
	{
		if(GameLogic.GetInstance().gameDataManager.HasStarterSaleShown())
		{
			_saleStartTime = GameLogic.GetInstance().gameDataManager.GetStarterSaleShownTime();
		}
		else
		{
			// MinValue marks a sale that was never shown, and IsSaleActive rejects it explicitly.
			_saleStartTime = DateTime.MinValue;
		}

		_saleEndTime = _saleStartTime + new TimeSpan(SaleLengthHours, 0, 0);
		
		if(IsSaleActive())
		{
			if(UpdateTimerText())
			{
				starterSaleButton.SetActive(true);
			}
		}
	}

	void OnDisable()
	{
		starterSaleButton.SetActive(false);
	}

	void Update()
	{
		if(starterSaleButton.activeSelf)
		{
			if(!UpdateTimerText())
			{
				starterSaleButton.SetActive(false);
			}
		}	
	}

	private bool IsSaleActive()
	{
		string skateboardFireString = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_FIRE);
		int balance = SIGManager.purchaseModule.GetBalance(skateboardFireString);
		if (balance > 0)
		{
			// The user already had a character so they don't need this
			return false;
		}

		if(GameLogic.GetInstance().ItemManager.GetStarterSale() > 0)
		{
			// The user already purchased this
			return false;
		}

		DateTime now = DateTime.Now;
		// Start is exclusive and end inclusive, and the ownership and purchase checks above
		// override any time window.
		return _saleStartTime != DateTime.MinValue && _saleStartTime < now && now <= _saleEndTime;
	}

	private bool UpdateTimerText()
	{
		if(!IsSaleActive())
		{
			return false;
		}

		DateTime now = DateTime.Now;
		if(now <= _saleEndTime)
		{
			TimeSpan timeRemaining = _saleEndTime - now;
			// For example, shown at 10:00:00 with now at 15:30:20 the same day, the end is
			// 10:00:00 next day and the text reads 18:29:40.
			string timeRemainingString = timeRemaining.Hours.ToString("00")+":"+timeRemaining.Minutes.ToString("00")+":"+timeRemaining.Seconds.ToString("00");
			timerText.text = timeRemainingString;
			return true;		
		}
		else
		{
			return false;
		}
	}
}
