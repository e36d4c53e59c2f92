// The start's stand-in for what the game's UI prefabs held beyond blank placeholders: the store's categories and item
// rows (one per item of the catalogue, with the game's own buttons named after what they sell), the mission frames' steps
// and models, the characters to choose from, the settings' toggles, the screens' buttons, the leaderboards' paths, the
// unlock screen's pictures, the menus' 3-D backdrops and the events the prefabs wired.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static class UI
{
	// the buttons the prefabs wired: the script, the method its button calls (with the stored argument) and where the
	// button is: the object in the script's field, a new child of that object ("field/"), the script's own object (".")
	// or a new child of the script (null)
	static readonly (Type type, string method, object arg, string at)[] s_buttons = {
		(typeof(MainScreen), "OnBackButton", null, null), (typeof(MainScreen), "OnStartCrystalScreen", null, null),
		(typeof(MainScreen), "OnStartLeaderBoardScreen", null, null), (typeof(MainScreen), "OnStartSettingsScreen", null, null),
		(typeof(LifeForceButton), "OnClick", null, "."), (typeof(MissionsButton), "OnClick", null, "."),
		(typeof(UpgradesButton), "OnClick", null, "."), (typeof(WatchAdButton), "OnClick", null, "m_button"),
		(typeof(DropInPanel), "OnStartGame", null, "m_dropInButton"), (typeof(DropInPanel), "OnChangeMap", true, null),
		(typeof(DropInPanel), "OnChangeMap", false, null), (typeof(StarterSaleTimer), "OnClick", null, "starterSaleButton"),
		(typeof(StarterSaleWindow), "OnClickBuy", null, null), (typeof(StarterSaleWindow), "OnClickClose", null, null),
		(typeof(SummaryScreen), "OnHomeButton", null, null), (typeof(SummaryScreen), "OnStartCrystalScreen", null, null),
		(typeof(SummaryScreen), "OnDropInButton", null, "m_dropInButton"), (typeof(SummaryScreen), "OnUpgradeButton", null, "m_upgradeButton"),
		(typeof(TipFrame), "OnClickTip", null, "m_detailsButton"),
		(typeof(UpgradeScreen), "OnBackButton", null, null), (typeof(MissionScreen), "OnBackButton", null, null),
		(typeof(LifeForceScreen), "OnBackButton", null, null), (typeof(LeaderboardsScreen), "OnBackButton", null, null),
		(typeof(SettingsScreen), "OnBackButton", null, null), (typeof(SocialRewardScreen), "OnBackButton", null, null),
		(typeof(SyncConflictScreen), "OnBackButton", null, null), (typeof(WatchAdRewardScreen), "OnBackButton", null, null),
		(typeof(PaidPlayerRewardScreen), "OnBackButton", null, null), (typeof(WisdomCrystalScreen), "OnBackButton", null, null),
		(typeof(LeaderboardsScreen), "OnPreviousPathClicked", null, null), (typeof(LeaderboardsScreen), "OnNextPathClicked", null, null),
		(typeof(SyncConflictScreen), "OnClickKeepServer", null, null), (typeof(SyncConflictScreen), "OnClickKeepDevice", null, null),
		(typeof(SettingsFacebookButton), "OnClick", null, "m_button"), (typeof(SettingsIAPRestoreButton), "OnClick", null, "m_button"),
		(typeof(SettingsGoogleServices), "OnClick", null, "."), (typeof(FTESettings), "OnClickResetFTE", null, null),
		(typeof(FTESettings), "OnClickCompleteFTE", null, null),
		(typeof(LifeForceScreen), "AskForLifeForceRequest", null, "m_facebookOptions/"),
		(typeof(LifeForceScreen), "SendLifeForceRequest", null, "m_facebookOptions/"),
		(typeof(LifeForceScreen), "HonorLifeForceRequest", null, "m_facebookOptions/"),
		(typeof(LifeForceStore), "OnClickShowStore", null, null), (typeof(LifeForceStore), "OnClickHideStore", null, "m_storeContent/"),
		(typeof(UILifeForceUpgradeItem), "BuyUpgrade", null, "."),
		(typeof(ShareEnergyScreen), "Submit", null, "m_button"), (typeof(ShareEnergyScreen), "OnCloseButton", null, null),
		(typeof(SecondaryMissionFrame), "CollectReward", null, "m_completedSecondaryFrame"),
		(typeof(BuyStep), "OnClickButton", null, "m_buyButton"), (typeof(TimeStep), "OnClickButton", null, "m_buyButton"),
		(typeof(FindStep), "OnPressButton", null, "m_dropInButton"),
		(typeof(WisdomCrystalScreen), "OnClick", null, null), (typeof(UnlockScreen), "OnClick", null, null),
		(typeof(MysteryBoxScreen), "OnClick", null, null), (typeof(HighScoreScreen), "OnMenuPressed", null, null),
		(typeof(SpiritScreen), "OnClickButton", null, "m_offer/"), (typeof(ReincarnateWindow), "OnCloseButton", null, null),
		(typeof(ReincarnateButton), "OnClick", null, "."), (typeof(EagleDropInPanel), "OnButtonPress", null, "button"),
		(typeof(ChooseCharacterScreen), "ChooseCharacter", null, null),
		(typeof(ConfirmationWindow), "OnUserConfirmation", true, null), (typeof(ConfirmationWindow), "OnUserConfirmation", false, null),
		(typeof(ErrorWindow), "OnUserAcknowledgement", null, null), (typeof(QuitGame), "OnUserAcknowledgement", true, null),
		(typeof(QuitGame), "OnUserAcknowledgement", false, null), (typeof(HUDScreen), "OnStartPause", true, "m_pauseButton"),
		(typeof(PowerUpsPanel), "OnClickSuperStart", null, "m_superStartButton"),
		(typeof(PowerUpsPanel), "OnClickCoinsMultiplier", null, "m_coinsMultiplierButton"),
		(typeof(IAPScreenLock), "OnClickDismiss", null, "dismissButton") };

	public static void Wire(GameObject prefab, Type screen)
	{
		if (screen == typeof(UpgradeScreen))
			Store(prefab);
		foreach (PrimaryMissionFrame frame in prefab.GetComponentsInChildren<PrimaryMissionFrame>(true))
		{
			frame.m_steps = new MissionStep[] { Part<BuyStep>(frame, "BuyStep"), Part<TimeStep>(frame, "TimeStep"), Part<FindStep>(frame, "FindStep") };
			// the find step's drop-in button, which the summary hides
			frame.m_dropInButton = ((FindStep)frame.m_steps[2]).m_dropInButton.gameObject;
		}
		if (screen == typeof(SummaryScreen))
			prefab.GetComponent<SummaryScreen>().m_watchAdFrame.m_location = AdsManager.AdLocation.SummaryScreen;
		if (screen == typeof(MainScreen))
		{
			Part<StarterSaleFrame>(prefab.transform, "StarterSaleFrame");
			Prefab("Prefabs/UISparkles", typeof(SparksUI));
		}
		foreach (SecondaryMissionFrame frame in prefab.GetComponentsInChildren<SecondaryMissionFrame>(true))
			// the bar's image sits in the bar's own frame, which HideProgressBar hides
			((Component)Get(frame, "m_progressBar")).transform.SetParent(Child(frame, "ProgressBar"), false);
		UnlockScreen unlock = prefab.GetComponent<UnlockScreen>();
		if (unlock != null)
		{
			// one picture per RewardItem, each in its own frame, with its name
			unlock.m_RewardImages = new GameObject[10];
			unlock.m_RewardNames = new string[10];
			for (int i = 0; i < 10; i++)
			{
				unlock.m_RewardNames[i] = ((RewardItem)i).ToString();
				unlock.m_RewardImages[i] = Child(Child(unlock, "Frame" + i), unlock.m_RewardNames[i]).gameObject;
			}
			unlock.m_RewardImages[(int)RewardItem.UNLOCKED_MULTIPLIER].AddComponent<ScoreMultiplierNumber>();
			Fill(unlock.m_RewardImages[(int)RewardItem.UNLOCKED_MULTIPLIER]);
		}
		ChooseCharacterScreen choose = prefab.GetComponent<ChooseCharacterScreen>();
		if (choose != null)
		{
			choose.m_characters = new[] { Character(choose, CharacterType.ROCCO), Character(choose, CharacterType.RICCI) };
			Press(choose.m_arrowButtons[0].gameObject, choose, "SelectLeft", "SelectLeft");
			Press(choose.m_arrowButtons[1].gameObject, choose, "SelectRight", "SelectRight");
		}
		CountDownWindow countDown = prefab.GetComponent<CountDownWindow>();
		if (countDown != null)
		{
			countDown.m_initialTime = 3;
			countDown.m_countDown.onFinish.AddPersistentListener(countDown, "OnContinueGame");
		}
		ConfirmationWindow confirmation = prefab.GetComponent<ConfirmationWindow>();
		if (confirmation != null)
		{
			confirmation.m_cost.AddComponent<TextsAndImagePanel>();
			Fill(confirmation.m_cost);
		}
		SettingsScreen settings = prefab.GetComponent<SettingsScreen>();
		if (settings != null)
		{
			Toggle(settings.m_sound, SettingsScreen.SettingsMenuType.TOGGLE_SOUND, "Sound");
			Toggle(settings.m_music, SettingsScreen.SettingsMenuType.TOGGLE_MUSIC, "Music");
			Toggle(settings.m_notifications, SettingsScreen.SettingsMenuType.TOGGLE_NOTIFICATIONS, "Notifications");
			Toggle(settings.m_invincible, SettingsScreen.SettingsMenuType.TOOGLE_INVINCIBLE, "Invincible");
			Part<SettingsGoogleServices>(settings.m_gameServices.transform, "GoogleServices");
			Part<SettingsIAPRestoreButton>(settings, "RestorePurchases");
			Part<FTESettings>(settings.m_debugMenu.transform, "FTE");
			settings.m_invincible.transform.SetParent(settings.m_debugMenu.transform, false);
		}
		MessageNotifyScreen message = prefab.GetComponent<MessageNotifyScreen>();
		if (message != null)
		{
			// the buttons the screen wires itself, named as its select links name them
			((Button)Get(message, "m_button1")).name = "MessageWindowButton1";
			((Button)Get(message, "m_button2")).name = "MessageWindowButton2";
			((Button)Get(message, "m_close")).name = "MessageWindowClose";
		}
		// what a panel shows lies on it, hidden with it
		TutorialPanel tutorial = prefab.GetComponent<TutorialPanel>();
		if (tutorial != null)
			tutorial.message.transform.SetParent(tutorial.panel.transform, false);
		foreach (LifeForceStore lifeForceStore in prefab.GetComponentsInChildren<LifeForceStore>(true))
			lifeForceStore.m_storeList.transform.SetParent(lifeForceStore.m_storeContent.transform, false);
		IAPScreenLock screenLock = prefab.GetComponent<IAPScreenLock>();
		if (screenLock != null)
		{
			screenLock.message.transform.SetParent(screenLock.background.transform, false);
			screenLock.dismissButton.transform.SetParent(screenLock.background.transform, false);
		}
		foreach (SettingsFacebookButton facebook in prefab.GetComponentsInChildren<SettingsFacebookButton>(true))
			facebook.m_facebookTextLogin.gameObject.AddComponent<InternationalLabel>();
		LeaderboardsScreen leaderboards = prefab.GetComponent<LeaderboardsScreen>();
		if (leaderboards != null)
		{
			// each list shows its own path's board (the Warrior's is the first path)
			leaderboards.leaderboardsHeart.m_path = MapType.HEART;
			leaderboards.leaderboardsVision.m_path = MapType.VISION;
		}
		QuitGame quit = prefab.GetComponent<QuitGame>();
		if (quit != null)
		{
			// the mission frames lie in the missions panel, which the tutorial hides
			Transform missions = ((GameObject)Get(quit, "m_missionsPanel")).transform;
			((Component)Get(quit, "m_secondaryMission1")).transform.SetParent(missions, false);
			((Component)Get(quit, "m_secondaryMission2")).transform.SetParent(missions, false);
		}
		MissionCompletedWindow completed = prefab.GetComponent<MissionCompletedWindow>();
		if (completed != null)
			completed.m_countDown.onFinish.AddPersistentListener(completed, "Finish");
		foreach (var b in s_buttons)
			foreach (Component target in prefab.GetComponentsInChildren(b.type, true))
			{
				object field = b.at == null || b.at == "." ? target : Get(target, b.at.TrimEnd('/'));
				GameObject holder = field as GameObject ?? ((Component)field).gameObject;
				GameObject button = b.at == null || b.at.EndsWith("/") ? Child(holder.transform, "").gameObject : holder;
				// named after the method, with its script's name where two scripts' buttons call the same name
				string name = Array.Exists(s_buttons, o => o.method == b.method && o.type != b.type) ? b.type.Name + "." + b.method : b.method;
				Press(button, target, b.arg == null ? name : name + " " + b.arg.ToString().ToLowerInvariant(), b.method, b.arg == null ? new object[0] : new[] { b.arg });
			}
	}

	// a 3-D backdrop of the menus: the screen it stands behind, and the camera's place (the target's first child)
	public static void Backdrop(UIBackgroundScene backdrop)
	{
		backdrop.backgroundType = backdrop is PyramidUIBackground ? UIBackgroundType.LEVEL_UP
			: backdrop is LifeForceUIBackground ? UIBackgroundType.LIFE_FORCE
			: backdrop is DreidelUIBackground ? UIBackgroundType.MYSTERY_BOX
			: backdrop is HighScoreUIBackground ? UIBackgroundType.HIGH_SCORE : UIBackgroundType.UNLOCK;
		backdrop.cameraTarget = Child(backdrop, "cameraTarget");
		Child(backdrop.cameraTarget, "camera");
		HighScoreUIBackground highScore = backdrop as HighScoreUIBackground;
		if (highScore != null)
		{
			// the running character: the player's models, each with the skateboard parent the board goes on
			Transform model = Child(Child(backdrop, "m_character"), "m_characterModel");
			Set(highScore, "m_character", model.parent);
			Set(highScore, "m_characterModel", model);
			GameObject[] models = { Run.Model(model, "Rocco"), Run.Model(model, "Ricci") };
			Set(highScore, "m_models", models);
			highScore.m_skateboardParents = Array.ConvertAll(models, m => m.GetComponentsInChildren<Skateboard>(true)[0]);
		}
		if (backdrop is PyramidUIBackground)
		{
			// the pyramid's liquid is a mesh it ripples
			GameObject liquid = Child(backdrop, "liquid").gameObject;
			liquid.AddComponent<MeshFilter>();
			liquid.AddComponent<MeshRenderer>();
			Set(backdrop, "liquid", liquid.AddComponent<PyramidLiquidAnimation>());
		}
	}

	// a settings toggle: what it sets, named for the device, its change wired to the button's OnClick
	static void Toggle(SettingsToggleButton button, SettingsScreen.SettingsMenuType type, string name)
	{
		button.m_toggleButton = type;
		button.m_toggle.name = name;
		button.m_toggle.onValueChanged.AddPersistentListener(button, "OnClick");
	}

	static T Part<T>(Component owner, string name) where T : MonoBehaviour
	{
		GameObject go = Child(owner, name).gameObject;
		T part = go.AddComponent<T>();
		Fill(go);
		return part;
	}

	static CharacterScreenInfo Character(Component owner, CharacterType type)
	{
		GameObject model = new GameObject(type.ToString(), typeof(BoxCollider));
		model.transform.SetParent(owner.transform, false);
		// on the layer CheckTap casts on
		model.layer = LayerMask.NameToLayer("3DGUI");
		return new CharacterScreenInfo { characterType = type, characterTransform = model.transform, characterName = type.ToString() };
	}

	// the store's five categories (UIStoreMenu.Categories), each with a row per item of the catalogue it sells, only the
	// current category's rows shown
	static void Store(GameObject prefab)
	{
		UIStoreMenu menu = prefab.GetComponent<UIStoreMenu>();
		UpgradeScreen store = prefab.GetComponent<UpgradeScreen>();
		StorePrices prices = StorePrices.GetInstance();
		menu.CurrentCategory = UIStoreMenu.Categories.Boosters;
		UIStoreMenuCategory[] categories = new UIStoreMenuCategory[5];
		for (int i = 0; i < categories.Length; i++)
		{
			UIStoreMenu.Categories category = (UIStoreMenu.Categories)i;
			categories[i] = Part<UIStoreMenuCategory>(menu, category + "Category");
			categories[i].category = category;
			categories[i].StoreMenu = menu;
			Press(categories[i].gameObject, categories[i], category + "Category", "OnClick");
			UIStoreScrollList list = categories[i].ScrollParent;
			List<AffordableItem> items = new List<AffordableItem>();
			switch (category)
			{
				case UIStoreMenu.Categories.Boosters:
					foreach (PowerUpType p in ((Dictionary<PowerUpType, StorePrices.Price>)Get(prices, "m_powerUpPrices")).Keys)
						items.Add(Item<BoosterItem>(list, store, p.ToString(), 2, 2, b => b.m_booster = p));
					break;
				case UIStoreMenu.Categories.Animals:
					// the animals a level's reward unlocks
					for (AnimalSpirit a = 0; a < AnimalSpirit.COUNT; a++)
						if (Enum.IsDefined(typeof(RewardItem), "UNLOCKED_" + a))
							items.Add(Item<AnimalItem>(list, store, a.ToString(), 1, 1, item => item.m_animal = a));
					break;
				case UIStoreMenu.Categories.Characters:
					foreach (CharacterType c in ((Dictionary<CharacterType, StorePrices.Price>)Get(prices, "m_characterPrices")).Keys)
						items.Add(Item<CharacterItem>(list, store, c.ToString(), 1, 1, item => { item.m_characterModel = c; item.m_uiStoreScrollList = list; }));
					break;
			}
			// the packs and items bought with crystals, and those for real money (the starter sale's pack has its own window)
			bool realMoney = category == UIStoreMenu.Categories.IAPS;
			if (realMoney || category == UIStoreMenu.Categories.Currencies)
				foreach (KeyValuePair<CurrencyPackType, StorePrices.Price> c in (Dictionary<CurrencyPackType, StorePrices.Price>)Get(prices, "m_currencyPackPrices"))
					if ((c.Value.currency == CurrenciesType.REAL_MONEY) == realMoney)
						items.Add(Item<CurrencyItem>(list, store, c.Key.ToString(), 1, 0, item => item.m_currencyPackType = c.Key));
			if (realMoney || category == UIStoreMenu.Categories.Boosters)
				foreach (KeyValuePair<ItemType, StorePrices.Price> p in (Dictionary<ItemType, StorePrices.Price>)Get(prices, "m_itemPrices"))
					if ((p.Value.currency == CurrenciesType.REAL_MONEY) == realMoney && p.Key != ItemType.STARTERSALE_PACK_IAP)
						items.Add(Item<PurchasableItem>(list, store, p.Key.ToString(), 1, 1, item => item.m_itemType = p.Key));
			list.m_affordableItems = items.ToArray();
			list.gameObject.SetActive(category == menu.CurrentCategory);
		}
		Set(menu, "CategoriesObjects", categories);
	}

	// a row of the store with the game's buttons: m_button buys (the second a booster's upgrade), m_lockedButton equips
	// a character; a locked button of the others only shows why the row can't be bought
	static T Item<T>(UIStoreScrollList list, UpgradeScreen store, string name, int buttons, int locked, Action<T> setup) where T : AffordableItem
	{
		GameObject go = Child(list, name).gameObject;
		T item = go.AddComponent<T>();
		item.m_store = store;
		setup(item);
		item.m_button = new TextsAndImagePanel[buttons];
		item.m_lockedButton = new TextsAndImagePanel[locked];
		string buy = item is AnimalItem ? "Upgrade" : "";
		for (int i = 0; i < buttons; i++)
		{
			item.m_button[i] = Part<TextsAndImagePanel>(item, "");
			Press(item.m_button[i].gameObject, item, name + (i == 0 ? buy : "Upgrade"), i == 0 ? "BuyItem" : "BuyUpgrade");
		}
		for (int i = 0; i < locked; i++)
			item.m_lockedButton[i] = Part<TextsAndImagePanel>(item, name + "Locked");
		if (item is CharacterItem)
			Press(item.m_lockedButton[0].gameObject, item, name + "Equip", "OnClickEquipObject");
		Fill(go);
		return item;
	}

	// the object's button (one added where it has none), named for the device, calling the target's method
	static Button Press(GameObject go, Component target, string name, string method, params object[] args)
	{
		go.name = name;
		Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
		button.onClick.AddPersistentListener(target, method, args);
		return button;
	}
}
