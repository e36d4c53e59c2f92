/*
 * Shows a one-time starter bundle offer with its store price and handles buying it. When the
 * purchase event arrives it grants currency, reincarnate tokens and the fire skateboard, then
 * closes and equips the board. CanStarterSaleShow decides whether the offer may appear. The store
 * event subscription exists only while the window is active, and closing the window records that
 * the offer has been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using System.Collections.Generic;
using Soomla;

public class StarterSaleWindow : newMenuScript
{
    /// <summary>
    /// Static, so it is shared by every window instance. OnEnable reads it to hide the timer, and
    /// OnClickClose resets it to false.
    /// </summary>
    public static bool HideTimer = false;

	//The character images to show 
	public GameObject characterAmrita;
	public GameObject characterEido;

	//the arrow that says how much the character normally costs
	public Text saleCostText;
	public  GameObject timer;

    private ItemType m_package;
	private     StorePrices.Price m_packagePrice;
	private     string m_packageItemID;

	/// <summary>
	/// Checks run in order, and any one of them blocks the offer: crystal level below 2 (for
	/// example level 1), an owned fire board, a starter sale already held, or the offer already
	/// marked as shown.
	/// </summary>
	public static bool CanStarterSaleShow()
	{
		//Dont show unless crystal level is high enough
		int  crystalLevel = GameLogic.GetInstance ().ItemManager.GetCurrentCrystalLevel ();
		if (crystalLevel < 2)
			return false;

		//If the player already has the fire board, dont show
		string fireBoardID = GlobalFunctions.ConvertCharacterTypeToCharacterID (CharacterType.SKATEBOARD_FIRE);
        int fireBoardQuantity = SIGManager.purchaseModule.GetBalance(fireBoardID);
        if (fireBoardQuantity > 0)
			return false;

        if (GameLogic.GetInstance().ItemManager.GetStarterSale() > 0) return false;

        //If the player has ever bought the starter sale, dont show it
        return !GameLogic.GetInstance().gameDataManager.HasStarterSaleShown();
	}
	public void Start ()
	{
		Initialize ();
	}

	/// <summary>
	/// Pseudo-constructor of the panel. With it the panel is initialized
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		Initialize ();
	}
	
	
	/// <summary>
	/// Always call the finish method 
	/// </summary>
	public override void Finish ()
	{
		base.Finish ();
	}
	
	/// <summary>
	/// What the panel does when the close button is pressed
	/// </summary>
	public void OnClickClose ()
	{
        HideTimer = false;
        // The shown time is written and saved only once. Later closes leave it untouched, so
        // CanStarterSaleShow keeps returning false.
        if (!GameLogic.GetInstance().gameDataManager.HasStarterSaleShown()) {
            GameLogic.GetInstance().gameDataManager.SetStarterSaleShownTime();
            GameLogic.GetInstance().gameDataManager.SaveData();
        }
		AudioManager.Instance.PlayButtonDefault ();
		Finish ();
	}
	
	/// <summary>
	/// Buy the current package.
	/// </summary>
	public void OnClickBuy ()
	{
		// When CanAfford fails, the deny message and sound play and no purchase starts. When it
		// succeeds, the reward is granted later by onMarketPurchase, not here.
		if(!SIGManager.purchaseModule.CanAfford(m_packageItemID))
		{
			MessageNotifyScreen.CreateMessage(null, "Not enough crystals", null, null, null, null).Show();
			AudioManager.Instance.PlayButtonDeny();
		}
		else
		{
            SIGManager.purchaseModule.BuyProduct(m_packageItemID);
		}
	}

	/// <summary>
	/// Initialize all the items of the character.
	/// </summary>
	private void Initialize ()
	{
        // Runs from both Start and Init, so the price text is refreshed each time either is
        // called.
        m_package = ItemType.STARTERSALE_PACK_IAP;
		m_packagePrice = StorePrices.GetInstance ().GetItemTypeBuy (m_package);
		m_packageItemID = GlobalFunctions.ConvertItemTypeToItemID (m_package);

		saleCostText.text = StorePrices.FormatPrice(m_packagePrice);

		EventServer.Death ();
	}

	private void OnEnable()
	{
		// Subscribing while enabled and unsubscribing in OnDisable means purchases made while the
		// window is hidden are not rewarded by it.
		StoreEvents.OnMarketPurchase += onMarketPurchase;

		string characterId = SIGManager.GetInstance ().GetModule<SIInapPurchaseModule> ().GetCategoryEquippedObject(CharacterCategory.CHARACTER.ToString());
		// With no character equipped, this falls back to ROCCO, the first character, whose picture is
		// characterEido.
		CharacterType currentCharacter = string.IsNullOrEmpty(characterId) ?  CharacterType.ROCCO : GlobalFunctions.ConvertCharacterIDToCharacterType (characterId);
		
		characterEido.SetActive (currentCharacter == CharacterType.ROCCO);
		characterAmrita.SetActive (currentCharacter == CharacterType.RICCI);

        timer.SetActive(!HideTimer);
    }

	private void OnDisable()
	{
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		// The ids are compared without regard to case, so other store purchases pass through with
		// no effect.
		if (pvi.ID.ToLower() == m_packageItemID.ToLower())
		{
			RewardPack();
			// Runs after RewardPack, so the items are granted before OnClickClose marks the offer
			// shown and calls Finish.
			OnClickClose ();
			EquipFireBoard ();
			EventServer.BuyStarterSale ();
		}
	}

	private void RewardPack()
	{
		//reward the starter pack
		string iapCurrency = GlobalFunctions.ConvertGameCurrencyToCurrencyID (CurrenciesType.ICOSA);
		// The pack grants 10000 ICOSA currency, 20 reincarnate tokens and one fire skateboard,
		// each through GiveProduct.
		int currencyAmmount = 10000;
		
		string reincToken = GlobalFunctions.ConvertItemTypeToItemID (ItemType.REINCARNATETOKEN);
		int reincTokenAmmount = 20;

        SIGManager.purchaseModule.GiveProduct(iapCurrency, currencyAmmount);
        SIGManager.purchaseModule.GiveProduct(reincToken, reincTokenAmmount);

		string characterId = GlobalFunctions.ConvertCharacterTypeToCharacterID (CharacterType.SKATEBOARD_FIRE);
        SIGManager.purchaseModule.GiveProduct(characterId, 1);
    }

	private void EquipFireBoard()
	{
		// The character is reloaded before the skateboard is changed, so the newly granted fire
		// board can be equipped.
		GameLogic.GetInstance().playerInfo.ReloadCharacter();
		GameLogic.GetInstance().playerInfo.ChangeSkateboard(CharacterType.SKATEBOARD_FIRE);
	}
}
