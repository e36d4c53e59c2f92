// Menus and screens, through the start's scene: the main menu's buttons open each screen, and what they do.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots its own game through Boot.Start on a new save folder, so nothing one test saves
/// reaches another. Menu, Click and RestartWithSecondaryMissions are the shared steps, and
/// PaidTests also reaches them through a static using.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Store and Data are read again on every use, so after a Boot.Start restart they reach the
	/// objects of the new launch and not those of the previous one.
	/// </summary>
	internal static SIInapPurchaseModule Store { get { return SIGManager.purchaseModule; } }
	internal static GameDataManager Data { get { return GameLogic.GetInstance().gameDataManager; } }
	/// <summary>
	/// Maps a currency kind to the string id that the store's balances and GiveProduct calls are
	/// keyed by.
	/// </summary>
	internal static string Currency(CurrenciesType type) { return GlobalFunctions.ConvertGameCurrencyToCurrencyID(type); }

	// a player past the first-time experience on the main menu (on the save folder, a new one when null): the character
	// chosen, the tutorial done, the game restarted
	internal static string Menu(string folder = null)
	{
		folder = Boot.Start(folder);
		// The first-time steps are marked complete both before and after the character is chosen,
		// so the choice screen's click does not leave a step behind.
		GameLogic.GetInstance().fte.CompleteStep(FTEStep.Complete);
		Assert.True(Device.Click("ChooseCharacter"));
		GameLogic.GetInstance().fte.CompleteStep(FTEStep.Complete);
		// Quitting and booting again on the same folder makes the next launch load what the first
		// one saved, as a returning player's would.
		Boot.Background();
		Boot.Start(folder);
		// The screen dump lists each open panel's name in brackets, so this only passes once the
		// restart lands on the main screen.
		Assert.Contains("[MainScreen]", Device.Screen());
		return folder;
	}

	/// <summary>
	/// Clicks the named buttons in order. It fails, naming the button, when one is not on screen,
	/// and waits half a second after each click so the screen that click opens is up before the
	/// next name is looked up.
	/// </summary>
	internal static void Click(params string[] buttons)
	{
		foreach (string b in buttons)
		{
			Assert.True(Device.Click(b), "no button " + b);
			Device.Wait(0.5f);
		}
	}

	[Fact]
	public void BuyingABoosterSpendsCrystalsAndIsKept()
	{
		Menu();
		string booster = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
		// The shield is priced in one of several currencies, so the test asks the price table
		// which one before granting 5000 of it.
		string currency = Currency(StorePrices.GetInstance().GetPowerUPCurrency(PowerUpType.SHIELD));
		Store.GiveProduct(currency, 5000);
		int before = Store.GetBalance(booster);
		Click("UpgradesButton.OnClick", "SHIELD");
		// A booster bought is kept as a balance. With a balance of 0 before the purchase, the new
		// balance must be exactly 1.
		Assert.Equal(before + 1, Store.GetBalance(booster));
		Assert.True(Store.GetBalance(currency) < 5000);
	}

	[Fact]
	public void BuyingWithoutEnoughCrystalsShowsTheMessageAndTakesNothing()
	{
		Menu();
		string booster = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
		int before = Store.GetBalance(booster);
		Click("UpgradesButton.OnClick", "SHIELD");
		Assert.Contains("Not enough crystals to buy this booster", Device.Screen());
		Assert.Equal(before, Store.GetBalance(booster));
	}

	[Fact]
	public void UpgradingABoosterAndAnAnimalRaisesTheirLevels()
	{
		Menu();
		string booster = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
		// 50000 of all four currencies is granted, so each upgrade is affordable whatever currency
		// it is priced in.
		foreach (CurrenciesType t in new[] { CurrenciesType.ICOSA, CurrenciesType.OCTA, CurrenciesType.TETRA, CurrenciesType.PREMIUM })
			Store.GiveProduct(Currency(t), 50000);
		// Owning one buffalo is what puts its upgrade button in the animals list. The eagle is not
		// granted, so clicking its upgrade button finds nothing and returns false.
		Store.GiveProduct(GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.BUFFALO), 1);
		Click("UpgradesButton.OnClick", "SHIELDUpgrade", "AnimalsCategory", "BUFFALOUpgrade");
		Assert.False(Device.Click("EAGLEUpgrade"));
		// Both levels start at 0 for a new save, so a single upgrade click each leaves them at 1.
		Assert.Equal(1, Store.GetObjectUpgradeLevel(booster));
		Assert.Equal(1, Store.GetObjectUpgradeLevel(GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.BUFFALO)));
	}

	[Fact]
	public void SettingsToggleSavesTheChoice()
	{
		Menu();
		Click("OnStartSettingsScreen");
		// The current music setting is read only once the settings screen is open, and the check
		// expects it flipped after the toggle and the back button.
		bool music = Data.IsSettingsEnable(SettingsScreen.SettingsMenuType.TOGGLE_MUSIC);
		Click("Music", "SettingsScreen.OnBackButton");
		Assert.Equal(!music, Data.IsSettingsEnable(SettingsScreen.SettingsMenuType.TOGGLE_MUSIC));
		Assert.Contains("[MainScreen]", Device.Screen());
	}

	[Fact]
	public void SettingsSignInsSignTheLocalPlayerIn()
	{
		Menu();
		// The sign-in id is made unique with a new GUID. Click asserts that each button exists, so
		// the social reward screen must be showing after this sign-in before settings can be
		// reached.
		ServiceTests.SignIn("fb-player-" + System.Guid.NewGuid().ToString("N"));
		Click("SocialRewardScreen.OnBackButton", "SettingsGoogleServices.OnClick");
		string screen = Device.Screen();
		Assert.Contains("m_facebookTextLogin: Disconnect", screen);
		Assert.Contains("GooglePlayText: Disconnect", screen);
		// When false, the Facebook button has finished connecting rather than still waiting on the
		// sign-in.
		Assert.False(Object.FindObjectOfType<SettingsFacebookButton>().isConnecting);
	}

	[Fact]
	public void LeaderboardsShowThePathChosen()
	{
		Menu();
		// Records a best distance of 500 on the heart path only, so every other path has no
		// distance for this player.
		Data.LoadBestDistanceForPath(500, MapType.HEART);
		ServiceTests.SignIn("fb-player-" + System.Guid.NewGuid().ToString("N"));
		Click("SocialRewardScreen.OnBackButton", "SettingsScreen.OnBackButton", "OnStartLeaderBoardScreen");
		// published and fetched: a path the player has no distance on shows the player's row at 0
		Assert.Contains("m_score: 0\n  currentPathText: Warrior", Device.Screen());
		// Moves the board off the warrior path it opens on. The next path must be the heart one,
		// since the row then shows 500.
		Click("OnNextPathClicked");
		Assert.DoesNotContain("currentPathText: Warrior", Device.Screen());
		// the player's row on the heart path
		Assert.Contains("m_name: Local Player\n  m_level: 1\n  m_score: 500\n", Device.Screen());
	}

	[Fact]
	public void PlayingWithoutLifeForceShowsTheErrorAndStartsNoRun()
	{
		Menu();
		// SetLifeCurrency adds the amount it is given, so passing minus the current balance
		// empties it. For example, a balance of 5 with a change of -5 leaves 0, as the next test
		// checks.
		Data.SetLifeCurrency(-Data.GetLifeCurrency());
		Click("OnStartGame");
		Assert.Contains("[ErrorWindow]", Device.Screen());
		// Without life force the start button only opens the error window, and the game stays in
		// its menus state.
		Assert.Equal(GameLogic.GameState.MENUS, GameLogic.GetInstance().gameState);
	}

	[Fact]
	public void SpentLifeForceRefillsWhenItsTimeHasCome()
	{
		Menu();
		Data.SetLifeCurrency(-Data.GetLifeCurrency());
		Device.Wait(0.1f);
		Assert.Equal(0, Data.GetLifeCurrency());
		Assert.True(PlayerPrefs.HasKey("LifeForceNextRefill"));
		// the refill time a session of two refill periods ago recorded
		PlayerPrefs.SetString("LifeForceNextRefill", System.DateTime.Now.AddMinutes(-LifeForce.GetInstance().RefillMinutes - 1).ToBinary().ToString());
		Device.Wait(0.1f);
		Assert.Equal(2, Data.GetLifeCurrency());
	}

	[Fact]
	public void LifeForceCapacityUpgradeIsBoughtWithPremiumCrystals()
	{
		Menu();
		string premium = Currency(CurrenciesType.PREMIUM);
		// No premium crystals are granted, so the upgrade is paid from what a new save starts
		// with.
		int capacity = Data.GetLifeCapacity(), crystals = Store.GetBalance(premium);
		Click("LifeForceButton.OnClick");
		// The life force screen must show the capacity read before the purchase.
		Assert.Contains("m_maxLifeForce: " + capacity, Device.Screen());
		Click("OnClickShowStore", "BuyUpgrade");
		Assert.True(Data.GetLifeCapacity() > capacity);
		Assert.True(Store.GetBalance(premium) < crystals);
	}

	[Fact]
	public void LifeForceCapacityUpgradeWithoutCrystalsShowsTheError()
	{
		Menu();
		string premium = Currency(CurrenciesType.PREMIUM);
		// Taking the whole balance leaves exactly 0 premium crystals, whatever the start gave.
		Store.TakeProduct(premium, Store.GetBalance(premium));
		int capacity = Data.GetLifeCapacity();
		Click("LifeForceButton.OnClick", "OnClickShowStore", "BuyUpgrade");
		Assert.Contains("[ErrorWindow]", Device.Screen());
		Assert.Equal(capacity, Data.GetLifeCapacity());
	}

	[Fact]
	public void BuyingWithRealMoneyIsCancelledAndGivesNothing()
	{
		Menu();
		string item = GlobalFunctions.ConvertItemTypeToItemID(ItemType.DOUBLE_COINS_FOREVER);
		Click("UpgradesButton.OnClick", "IAPSCategory", "DOUBLE_COINS_FOREVER");
		Assert.Equal(0, Store.GetBalance(item));
		// The screen lock is looked up after the purchase click. Its background stays up with the
		// cancellation message until the player dismisses it.
		IAPScreenLock screenLock = Object.FindObjectOfType<IAPScreenLock>();
		Assert.Contains("message: The purchase was cancelled.", Device.Screen());
		Assert.True(screenLock.background.activeSelf);
		Click("OnClickDismiss");
		Assert.False(screenLock.background.activeSelf);
	}

	[Fact]
	public void RestoringPurchasesFromSettingsGivesNothing()
	{
		Menu();
		string item = GlobalFunctions.ConvertItemTypeToItemID(ItemType.DOUBLE_COINS_FOREVER);
		Click("OnStartSettingsScreen", "SettingsIAPRestoreButton.OnClick");
		Assert.Equal(0, Store.GetBalance(item));
		// When false, the restore has run to its end with nothing given back.
		Assert.False(Object.FindObjectOfType<SettingsIAPRestoreButton>().isRestoring);
	}

	[Fact]
	public void EquippingAnOwnedCharacterInTheStore()
	{
		Menu();
		string ricci = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.RICCI);
		// Owning one RICCI is what shows its equip button in the characters category.
		Store.GiveProduct(ricci, 1);
		Click("UpgradesButton.OnClick", "CharactersCategory", "RICCIEquip");
		Assert.True(Store.IsObjectEquipped(ricci));
		// Equipping RICCI is checked to leave ROCCO not equipped.
		Assert.False(Store.IsObjectEquipped(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.ROCCO)));
	}

	[Fact]
	public void MissionsScreenShowsThePrimaryAndSecondaryMissions()
	{
		Menu();
		Click("MissionsButton.OnClick");
		string screen = Device.Screen();
		Assert.Contains("[MissionScreen]", screen);
		// The primary mission is at its first step for a player who has only completed the
		// first-time experience, and the secondary mission's text field is present.
		Assert.Contains("Step 1: Buy grass for the Buffalo", screen);
		Assert.Contains("m_mainText: ", screen);
		Click("MissionScreen.OnBackButton");
		Assert.Contains("[MainScreen]", Device.Screen());
	}

	[Fact]
	public void WisdomCrystalScreenShowsTheLevelAndCloses()
	{
		Menu();
		Click("MainScreen.OnStartCrystalScreen");
		Assert.Contains("[WisdomCrystalScreen]", Device.Screen());
		Click("WisdomCrystalScreen.OnClick");
		// The crystal screen closes over time, so the check waits two seconds after the click.
		Device.Wait(2f);
		Assert.DoesNotContain("[WisdomCrystalScreen]", Device.Screen());
	}

	[Fact]
	public void LevelUpShowsAnUnlockScreenPerRewardOfTheLevel()
	{
		// Leaves a new player in the run that follows the gift to the spirit, at crystal level 1,
		// so this run's end brings a level-up.
		RunTests.GiftToTheSpirit();
		ItemManager items = GameLogic.GetInstance().ItemManager;
		RunTests.Quit();
		// after the best score so far
		Click("OnMenuPressed");
		Device.Wait(1f);
		Assert.Contains("m_title: LEVEL UP!", Device.Screen());
		// the first crystal's window, the level-up message, the pyramid
		for (int i = 0; i < 3; i++)
		{
			Click("WisdomCrystalScreen.OnClick");
			Device.Wait(1f);
		}
		// Each reward of the new level has its own unlock screen: here the buffalo and then the x2
		// multiplier, and the screen is gone after the second is closed.
		Assert.Contains("m_name: UNLOCKED_BUFFALO", Device.Screen());
		Click("UnlockScreen.OnClick");
		Assert.Contains("m_name: UNLOCKED_MULTIPLIER x2", Device.Screen());
		Click("UnlockScreen.OnClick");
		Assert.DoesNotContain("[UnlockScreen]", Device.Screen());
		Assert.Equal(2, items.GetCurrentCrystalLevel());
		// A second run, dropped in from the summary and quit once in play, ends on the starter
		// sale offer rather than the summary.
		RunTests.GoOnTo("[SummaryScreen]");
		Click("OnDropInButton", "OnButtonPress");
		RunTests.PlayUntil(() => GameLogic.GetInstance().gameState == GameLogic.GameState.GAME);
		RunTests.Quit();
		RunTests.GoOnTo("[StarterSaleWindow]");
	}

	[Fact]
	public void WatchingAnAdGivesItsReward()
	{
		Menu();
		// a best distance to beat, the grass bought and grown: the summary shows the find step, without its drop-in button
		Data.LoadBestDistanceForPath(1000, MapType.WARRIOR);
		Store.GiveProduct(Currency(CurrenciesType.ICOSA), 1000);
		// With 1000 ICOSA crystals the grass is bought and then grown at once from the missions
		// screen, and the run starts from the main menu.
		Click("MissionsButton.OnClick", "BuyStep.OnClickButton", "TimeStep.OnClickButton", "MissionScreen.OnBackButton", "OnStartGame");
		Device.Wait(6f);
		RunTests.Quit();
		RunTests.GoOnTo("[SummaryScreen]");
		Assert.Contains("Step 3: Find", Device.Screen());
		// OnPressButton is the drop-in button, which the summary must not offer at the find step.
		Assert.DoesNotContain("OnPressButton", Device.Screen());
		// the summary's ad, then the main menu's own; the reward's screen closed (a mystery box opened first)
		for (int ad = 0; ad < 2; ad++)
		{
			Click("WatchAdButton.OnClick");
			string screen = Device.Screen();
			Assert.True(screen.Contains("[WatchAdRewardScreen]") || screen.Contains("[MysteryBoxScreen]"), screen);
			// Up to five closing clicks, on either the reward screen's back button or the mystery
			// box, stopping at the first round where neither is on screen, with a second's wait
			// after each.
			for (int i = 0; i < 5 && (Device.Click("WatchAdRewardScreen.OnBackButton") || Device.Click("MysteryBoxScreen.OnClick")); i++)
				Device.Wait(1f);
			// This click is not asserted, so the loop goes on whether or not the summary's home
			// button is showing.
			Device.Click("OnHomeButton");
			Device.Wait(1f);
		}
	}

	[Fact]
	public void AskingFriendsForLifeForceOpensTheShareScreen()
	{
		Menu();
		Click("LifeForceButton.OnClick", "AskForLifeForceRequest");
		// Asking for life force opens the share screen with its title, and closing it goes back to
		// the life force screen.
		Assert.Contains("m_titleText: Ask for life force", Device.Screen());
		Click("ShareEnergyScreen.OnCloseButton");
		Assert.Contains("[LifeForceScreen]", Device.Screen());
	}

	[Fact]
	public void BuyingACrystalPackAsksForConfirmationFirst()
	{
		Menu();
		string premium = Currency(CurrenciesType.PREMIUM), warrior = Currency(CurrenciesType.ICOSA);
		Store.GiveProduct(premium, 1000);
		Click("UpgradesButton.OnClick", "CurrenciesCategory", "WARRIOR_CRYSTALS_PACK_1");
		// Buying a pack only opens the confirmation window. The warrior crystal balance stays at 0
		// until the player confirms.
		Assert.Contains("[ConfirmationWindow]", Device.Screen());
		Assert.Equal(0, Store.GetBalance(warrior));
		Click("OnUserConfirmation true");
		Assert.True(Store.GetBalance(warrior) > 0);
		Assert.True(Store.GetBalance(premium) < 1010);
		Assert.DoesNotContain("[ConfirmationWindow]", Device.Screen());
	}

	[Fact]
	public void MysteryBoxFromTheStoreOpensAndGivesAPrize()
	{
		Menu();
		string box = GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX);
		Store.GiveProduct(Currency(CurrenciesType.PREMIUM), 1000);
		Click("UpgradesButton.OnClick", "MYSTERYBOX");
		Assert.Contains("m_message: Tap the box to open it", Device.Screen());
		// Taps the box up to ten times, stopping once its button is gone. The extra three seconds
		// let the screen close.
		for (int i = 0; i < 10 && Device.Click("MysteryBoxScreen.OnClick"); i++)
			Device.Wait(1f);
		Device.Wait(3f);
		Assert.DoesNotContain("[MysteryBoxScreen]", Device.Screen());
		// A box bought from the store is opened on the spot rather than kept, so the balance ends
		// at 0.
		Assert.Equal(0, Store.GetBalance(box));
	}

	[Fact]
	public void StarterSaleTimerOpensTheOfferWhichCannotBePaidHere()
	{
		string folder = Menu();
		// Records the sale as shown now. The restart then brings up its timer, which reads 23:59
		// and some seconds just after a restart.
		Data.SetStarterSaleShownTime();
		Boot.Background();
		Boot.Start(folder);
		Assert.Contains("timerText: 23:59:", Device.Screen());
		Click("StarterSaleTimer.OnClick");
		Assert.Contains("[StarterSaleWindow]", Device.Screen());
		Click("OnClickBuy");
		// The offer's buy button cannot complete a payment in this setup, so the offered character
		// is not owned afterwards.
		Assert.Equal(0, Store.GetBalance(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_FIRE)));
		Click("OnClickClose");
		Assert.DoesNotContain("[StarterSaleWindow]", Device.Screen());
	}

	[Fact]
	public void FifthLaunchAsksToConnectForASocialReward()
	{
		// Only the character is chosen, so the tutorial stays unfinished.
		string folder = Boot.Start();
		Click("ChooseCharacter");
		// The first boot plus four restarts on the same folder makes five launches, and the fifth
		// is the one that shows the social reward screen.
		for (int i = 0; i < 4; i++)
		{
			Boot.Background();
			Boot.Start(folder);
		}
		Assert.Contains("[SocialRewardScreen]", Device.Screen());
		Click("SocialRewardScreen.OnBackButton");
		Assert.DoesNotContain("[SocialRewardScreen]", Device.Screen());
	}

	[Fact]
	public void FirstLaunchChoosesACharacterAndLeadsIntoTheTutorialRun()
	{
		Boot.Start();
		// Moving the selection right shows RICCI, the character that choosing then equips.
		Click("SelectRight");
		Assert.Contains("m_characterName: RICCI", Device.Screen());
		Click("ChooseCharacter");
		Assert.True(Store.IsObjectEquipped(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.RICCI)));
		Assert.Contains("[EagleDropInPanel]", Device.Screen());
		Click("OnButtonPress");
		Device.Wait(5f);
		string screen = Device.Screen();
		Assert.Contains("message: Swipe left and right to change lanes", screen);
		Assert.Equal(GameLogic.GameState.GAME, GameLogic.GetInstance().gameState);
		// While the tutorial runs the store cannot be shown.
		Assert.False(GameLogic.GetInstance().fte.CanDisplayStore());
	}

	[Fact]
	public void TappingTheShownCharacterChoosesIt()
	{
		Boot.Start();
		// A left swipe reaches RICCI as well, and a tap on the shown character both chooses it and
		// opens the eagle drop-in.
		Device.Swipe("left");
		Device.Wait(1f);
		Device.Tap();
		Assert.True(Store.IsObjectEquipped(GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.RICCI)));
		Assert.Contains("[EagleDropInPanel]", Device.Screen());
	}

	[Fact]
	public void ClaimingACompletedMissionGivesItsReward()
	{
		Menu();
		GenericMission mission = GameLogic.GetInstance().GetComponent<MissionsHandler>().GetSecondaryMission(0);
		// Each OnEvent call counts one toward the mission's goal, so the loop stops exactly when
		// it completes.
		while (!mission.isCompleted)
			mission.OnEvent();
		// the mission-completed window covers the menu for its countdown
		Device.Wait(4f);
		Click("MissionsButton.OnClick");
		Click("CollectReward");
		Device.Wait(1f);
		// Collecting the reward replaces the mission in slot 0, so the slot then holds a different
		// object.
		Assert.NotSame(mission, GameLogic.GetInstance().GetComponent<MissionsHandler>().GetSecondaryMission(0));
	}

	// a player on the main menu whose saved current secondary missions are changed before the next start
	static void RestartWithSecondaryMissions(System.Action<System.Xml.XmlNode> change)
	{
		string folder = Menu();
		Boot.Background();
		// The file is edited only after the quit, so whatever the quit writes is already on disk
		// before the change is made and saved.
		string path = System.IO.Path.Combine(folder, "missions.xml");
		System.Xml.XmlDocument missions = new System.Xml.XmlDocument();
		missions.Load(path);
		// Passes the first SecondaryMission element found anywhere in the document.
		change(missions.SelectSingleNode("//SecondaryMission"));
		missions.Save(path);
		Boot.Start(folder);
	}

	[Fact]
	public void AMissionAfterAMysteryBoxMissionGivesItsOwnReward()
	{
		// on to the missions whose first gives a mystery box
		RestartWithSecondaryMissions(secondary =>
		{
			// Sets the ids of the first two children. The change assumes at least two children,
			// since a missing one makes ChildNodes[1] null and the assignment throws.
			secondary.ChildNodes[0].Attributes["id"].Value = "5";
			secondary.ChildNodes[1].Attributes["id"].Value = "6";
		});
		MissionsHandler missions = GameLogic.GetInstance().GetComponent<MissionsHandler>();
		string box = GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX);
		// Completes the mission in slot 0, waits out the completion window, then collects the
		// reward from the missions screen.
		void Claim()
		{
			GenericMission mission = missions.GetSecondaryMission(0);
			while (!mission.isCompleted)
				mission.OnEvent();
			Device.Wait(4f);
			Click("MissionsButton.OnClick", "CollectReward");
			Device.Wait(1f);
		}
		Claim();
		Assert.Equal(1, Store.GetBalance(box));
		// Goes back to the main menu so that the next Claim can find the missions button.
		Click("MissionScreen.OnBackButton");
		// the next mission in that frame, claimed while the box is held
		Claim();
		Assert.DoesNotContain("[MysteryBoxScreen]", Device.Screen());
		// The second reward is its own rather than another box, so the balance stays at the one
		// box held and no box screen opens.
		Assert.Equal(1, Store.GetBalance(box));
	}

	[Fact]
	public void APlayerWhoClaimedEverySecondaryMissionStillReachesTheMainMenu()
	{
		// such a player's save holds no current secondary mission
		RestartWithSecondaryMissions(secondary => secondary.RemoveAll());
		Assert.Contains("[MainScreen]", Device.Screen());
	}
}
