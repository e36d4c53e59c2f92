// The start's stand-in for what the game's UI prefabs held beyond blank placeholders: the store's categories and item
// rows (with buttons named after what they sell), the mission frames' steps and models, the characters to choose from,
// the settings' toggles and buttons, the unlock screen's pictures, the menus' 3-D backdrops and the events the prefabs wired.
using System;
using UnityEngine;
using static SceneBuilder;

public static class UI
{
	public static void Wire(GameObject prefab, Type screen)
	{
		if (screen == typeof(UpgradeScreen))
			Store(prefab);
		foreach (PrimaryMissionFrame frame in prefab.GetComponentsInChildren<PrimaryMissionFrame>(true))
			frame.m_steps = new MissionStep[] { Part<BuyStep>(frame, "BuyStep"), Part<TimeStep>(frame, "TimeStep"), Part<FindStep>(frame, "FindStep") };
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
			choose.m_characters = new[] { Character(choose, CharacterType.ROCCO), Character(choose, CharacterType.RICCI) };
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

	// the store's five categories (UIStoreMenu.Categories), each with its item rows, named after what they sell
	static void Store(GameObject prefab)
	{
		UIStoreMenu menu = prefab.GetComponent<UIStoreMenu>();
		UpgradeScreen store = prefab.GetComponent<UpgradeScreen>();
		UIStoreMenuCategory[] categories = new UIStoreMenuCategory[5];
		for (int i = 0; i < categories.Length; i++)
		{
			UIStoreMenu.Categories category = (UIStoreMenu.Categories)i;
			categories[i] = Part<UIStoreMenuCategory>(menu, category.ToString());
			categories[i].category = category;
			categories[i].StoreMenu = menu;
			UIStoreScrollList list = categories[i].ScrollParent;
			switch (category)
			{
				case UIStoreMenu.Categories.Boosters:
					list.m_affordableItems = new AffordableItem[] {
						Item<BoosterItem>(list, store, "SHIELD", b => b.m_booster = PowerUpType.SHIELD),
						Item<BoosterItem>(list, store, "SUPER_START", b => b.m_booster = PowerUpType.SUPER_START),
						Item<BoosterItem>(list, store, "COINMAGNET", b => b.m_booster = PowerUpType.COINMAGNET),
						Item<BoosterItem>(list, store, "COINS_MULTIPLIER", b => b.m_booster = PowerUpType.COINS_MULTIPLIER),
						Item<PurchasableItem>(list, store, "MYSTERYBOX", p => p.m_itemType = ItemType.MYSTERYBOX),
						Item<PurchasableItem>(list, store, "REINCARNATETOKEN_PACK_1", p => p.m_itemType = ItemType.REINCARNATETOKEN_PACK_1) };
					break;
				case UIStoreMenu.Categories.Animals:
					list.m_affordableItems = new AffordableItem[] {
						Item<AnimalItem>(list, store, "BUFFALO", a => a.m_animal = AnimalSpirit.BUFFALO),
						Item<AnimalItem>(list, store, "EAGLE", a => a.m_animal = AnimalSpirit.EAGLE),
						Item<AnimalItem>(list, store, "WOLF", a => a.m_animal = AnimalSpirit.WOLF) };
					break;
				case UIStoreMenu.Categories.Currencies:
					list.m_affordableItems = new AffordableItem[] {
						Item<CurrencyItem>(list, store, "WARRIOR_CRYSTALS_PACK_1", c => c.m_currencyPackType = CurrencyPackType.WARRIOR_CRYSTALS_PACK_1),
						Item<CurrencyItem>(list, store, "HEART_CRYSTALS_PACK_1", c => c.m_currencyPackType = CurrencyPackType.HEART_CRYSTALS_PACK_1) };
					break;
				case UIStoreMenu.Categories.Characters:
					list.m_affordableItems = new AffordableItem[] {
						Item<CharacterItem>(list, store, "ROCCO", c => c.m_characterModel = CharacterType.ROCCO),
						Item<CharacterItem>(list, store, "RICCI", c => c.m_characterModel = CharacterType.RICCI),
						Item<CharacterItem>(list, store, "SKATEBOARD_DEFAULT", c => c.m_characterModel = CharacterType.SKATEBOARD_DEFAULT),
						Item<CharacterItem>(list, store, "SKATEBOARD_FLAME", c => c.m_characterModel = CharacterType.SKATEBOARD_FLAME) };
					break;
				case UIStoreMenu.Categories.IAPS:
					list.m_affordableItems = new AffordableItem[] {
						Item<CurrencyItem>(list, store, "PREMIUM_CRYSTALS_PACK_1", c => c.m_currencyPackType = PremiumPack()),
						Item<PurchasableItem>(list, store, "DOUBLE_COINS_FOREVER", p => p.m_itemType = ItemType.DOUBLE_COINS_FOREVER) };
					break;
			}
		}
		Set(menu, "CategoriesObjects", categories);
		menu.CurrentCategory = UIStoreMenu.Categories.Boosters;
	}

	// the first pack of the premium currency, sold for real money
	static CurrencyPackType PremiumPack()
	{
		foreach (CurrencyPackType t in Enum.GetValues(typeof(CurrencyPackType)))
			if (t.ToString().StartsWith("BLACK"))
				return t;
		return CurrencyPackType.WARRIOR_CRYSTALS_PACK_1;
	}

	static T Item<T>(UIStoreScrollList list, UpgradeScreen store, string name, Action<T> setup) where T : AffordableItem
	{
		GameObject go = Child(list, name).gameObject;
		T item = go.AddComponent<T>();
		item.m_store = store;
		setup(item);
		Fill(go);
		// the row's buttons, named after what it sells: buy, upgrade, equip
		Press(go, item, "BuyItem");
		if (item is BoosterItem)
			Press(Child(item, name + "Upgrade").gameObject, item, "BuyUpgrade");
		if (item is CharacterItem)
			Press(Child(item, name + "Equip").gameObject, item, "OnClickEquipObject");
		return item;
	}

	static void Press(GameObject go, Component target, string method)
	{
		go.AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(target, method);
	}
}
