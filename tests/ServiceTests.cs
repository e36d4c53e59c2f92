// Save and load, localized texts, backend, notifications, analytics and the save-system demo, through the game's own
// code as the start joins it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the running game through Boot, Device and the game's singletons. Tests that
/// need the save folder take it from Boot.Start or MenuTests.Menu, and a later Boot.Start in that
/// folder stands for the next launch.
/// </summary>
public class ServiceTests
{
	/// <summary>
	/// Evaluated on every access rather than cached, so code after a Boot.Start reads whatever
	/// GetInstance returns at that moment.
	/// </summary>
	static GameLogic Logic { get { return GameLogic.GetInstance(); } }
	static GameDataManager Data { get { return Logic.gameDataManager; } }
	/// <summary>
	/// Computed once, when the class is first used; it is the currency ID that the balance and
	/// GiveProduct calls below take.
	/// </summary>
	static readonly string Premium = GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM);

	// runs frames until the condition holds (the backend answers on its own thread)
	static bool Until(Func<bool> condition, float seconds = 10f)
	{
		// The timeout is wall-clock. Device.Wait advances the game 0.1 s each pass and
		// Thread.Sleep gives the backend's thread real time. With the default 10 s, the helper
		// returns false after about 10 s of real time, which callers wrap in Assert.True.
		Stopwatch watch = Stopwatch.StartNew();
		// The condition is checked before any waiting, so a condition that already holds returns
		// true at once.
		while (!condition())
		{
			if (watch.Elapsed.TotalSeconds > seconds)
				return false;
			Device.Wait(0.1f);
			Thread.Sleep(5);
		}
		return true;
	}

	static System.Collections.Generic.IReadOnlyList<UTNotifications.ScheduledNotification> Scheduled
	{
		// Reads the manager's live list each time, so reads after Background and after
		// ApplicationPause(false) see different contents.
		get { return UTNotifications.Manager.Instance.ScheduledNotifications; }
	}

	// the settings screen's toggle as the player taps it
	static void FlipSetting(SettingsScreen.SettingsMenuType type, bool on)
	{
		Assert.True(Device.Click("OnStartSettingsScreen"));
		Device.Wait(0.5f);
		// Takes the first active toggle for the type; First throws, and fails the test, if the
		// open screen shows none.
		SettingsToggleButton toggle = UnityEngine.Object.FindObjectsOfType<SettingsToggleButton>().First(t => t.isActiveAndEnabled && t.m_toggleButton == type);
		toggle.m_toggle.isOn = on;	// a tap on the toggle: its onValueChanged reaches the button
		// Checks that the change reached the game data before the screen is left.
		Assert.Equal(on, Data.IsSettingsEnable(type));
		Assert.True(Device.Click("SettingsScreen.OnBackButton"));
		Device.Wait(0.5f);
	}

	#region Save and load
	[Fact]
	public void ProgressIsSavedOnGoingToTheBackgroundAndReadBackOnTheNextStart()
	{
		// Menu returns the save folder; Background and Start below reuse it, so the second start
		// reads what the first wrote.
		string folder = MenuTests.Menu();
		// The expected balance is the current one plus the 7 given next, e.g. 20 now means 27
		// after the reload.
		int premium = SIGManager.purchaseModule.GetBalance(Premium) + 7;
		SIGManager.purchaseModule.GiveProduct(Premium, 7);
		Data.LoadBestDistanceForPath(345, MapType.HEART);
		FlipSetting(SettingsScreen.SettingsMenuType.TOGGLE_MUSIC, false);
		MissionsHandler missions = Logic.GetComponent<MissionsHandler>();
		GenericMission done = missions.GetSecondaryMission(0);
		Logic.fte.CompleteStep(FTEStep.Complete);	// the tutorial holds missions back
		// Fires events at the first secondary mission until it completes. The 1000 bound stops a
		// mission that never completes from looping forever. The final assertion expects it to be
		// the only completed one.
		for (int i = 0; i < 1000 && !done.isCompleted; i++)
			done.OnEvent();
		// Captures every secondary mission's text in order, so the reload can be checked to
		// restore the same missions.
		string[] texts = Enumerable.Range(0, missions.GetSecondaryMissionCount()).Select(i => missions.GetSecondaryMission(i).GetSecondaryMissionText()).ToArray();
		int tutorialStep = Data.GetTutorialStep();
		// A nonzero step shows tutorial progress is really recorded, so the equality after the
		// reload is not just zero equals zero.
		Assert.NotEqual(0, tutorialStep);
		string uuid = SIServerBundleInfo.uuid;
		// Background writes the files. FileInfo.Length throws for a missing file, and each file
		// name is the message if one is empty.
		Boot.Background();
		foreach (string file in new[] { "data.xml", "missions.xml", "bucket.gd", "PlayerPrefs.txt" })
			Assert.True(new FileInfo(Path.Combine(folder, file)).Length > 0, file);

		Boot.Start(folder);
		Assert.Equal(premium, SIGManager.purchaseModule.GetBalance(Premium));
		Assert.Equal(345, Data.GetBestDistanceForPath(MapType.HEART));
		Assert.Equal(tutorialStep, Data.GetTutorialStep());
		Assert.False(Data.IsSettingsEnable(SettingsScreen.SettingsMenuType.TOGGLE_MUSIC));
		// Sound must stay on, since only music was flipped; this catches one toggle's change
		// spilling onto another.
		Assert.True(Data.IsSettingsEnable(SettingsScreen.SettingsMenuType.TOGGLE_SOUND));
		Assert.Equal(uuid, SIServerBundleInfo.uuid);
		// Fetched again after the restart; the old reference, done, is used only for its text.
		missions = Logic.GetComponent<MissionsHandler>();
		Assert.Equal(texts, Enumerable.Range(0, missions.GetSecondaryMissionCount()).Select(i => missions.GetSecondaryMission(i).GetSecondaryMissionText()).ToArray());
		Assert.Equal(new[] { done.GetSecondaryMissionText() }, Enumerable.Range(0, missions.GetSecondaryMissionCount()).Select(i => missions.GetSecondaryMission(i))
			.Where(m => m.isCompleted).Select(m => m.GetSecondaryMissionText()).ToArray());
	}
	#endregion

	#region Localized texts
	[Fact]
	public void TextsComeFromTheLanguageFileAndAKeyWithoutTextComesBackAsTheKey()
	{
		MenuTests.Menu();
		// Reads the English file as key=value lines; each expected text is the rest of the line
		// after the key and '='.
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "Language.en.txt"));
		string title = lines.First(l => l.StartsWith("NotificationComeBackTitle=")).Substring("NotificationComeBackTitle=".Length);
		Assert.Equal(title, LocalizationManager.GetInstance().GetText("NotificationComeBackTitle"));
		// An unknown key comes back unchanged, not as an empty string or an error.
		Assert.Equal("NoSuchKeyInTheFile", LocalizationManager.GetInstance().GetText("NoSuchKeyInTheFile"));

		// the missions screen's primary mission: its title is the spirit's text in the file
		Assert.True(Device.Click("MissionsButton.OnClick"));
		Device.Wait(0.5f);
		string spirit = lines.First(l => l.StartsWith("BUFFALOSpirit=")).Substring("BUFFALOSpirit=".Length);
		// Device.Screen dumps the screen as text. The trailing newline makes the title match
		// exactly rather than as a prefix.
		Assert.Contains("m_title: " + spirit + "\n", Device.Screen());
	}
	#endregion

	#region Backend
	// the game's own log-in: the settings' Connect signs the player (the stand-in's GAME_PLAYER_ID) in to Facebook, and the
	// game authenticates with the backend, then runs the login sync
	internal static void SignIn(string player)
	{
		// The previous value is restored in finally, so a failed sign-in does not leave this
		// player id set for later tests.
		string before = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
		Environment.SetEnvironmentVariable("GAME_PLAYER_ID", player);
		try
		{
			Assert.True(Device.Click("OnStartSettingsScreen"));
			Device.Wait(0.5f);
			Assert.True(Device.Click("SettingsFacebookButton.OnClick"));
			// Waits until the backend has both authenticated and finished its sync.
			Assert.True(Until(() => SIServer.Instance.auth.authenticated && !SIServer.Instance.sync.synching));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", before);
		}
		Device.Wait(1f);
	}

	// the player's kept game data on the backend, as the game's own requests read it
	static string ServerDataXml()
	{
		// The auth id and token, joined by ':', go in the auth_token parameter, so this only works
		// after SignIn has authenticated.
		string url = SIServer.baseUrl + "/games/" + SIServerBundleInfo.bundleId + "/synced_data.json?auth_token="
			+ SIServer.Instance.auth.authId + ":" + SIServer.Instance.auth.authToken;
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
		{
			// .Result blocks until the response arrives. No 'skate' entry means nothing is
			// uploaded yet, which gives null.
			System.Text.Json.Nodes.JsonNode skate = System.Text.Json.Nodes.JsonNode.Parse(client.GetStringAsync(url).Result)["data"]["skate"];
			if (skate == null)
				return null;
			// Returns the first custom entry holding 'data.xml'; if none holds it, null tells
			// Until the upload is not there yet.
			foreach (System.Text.Json.Nodes.JsonNode custom in skate["data"]["custom"].AsArray())
				if (custom["data.xml"] != null)
					return custom["data.xml"].GetValue<string>();
			return null;
		}
	}

	// device A signs in first and uploads; the same player then signs in on a device without synced data: a conflict
	static string Conflict(out int premiumOnA)
	{
		string a = MenuTests.Menu();
		Data.LoadBestDistanceForPath(777, MapType.WARRIOR);
		SIGManager.purchaseModule.GiveProduct(Premium, 5);
		premiumOnA = SIGManager.purchaseModule.GetBalance(Premium);
		// A random player id per test keeps server data from other tests out of the comparison.
		string player = "fb-player-" + Guid.NewGuid().ToString("N");
		SignIn(player);
		Assert.True(Data.GetSynched());
		// Device A's 777 must be on the server before A goes to the background.
		Assert.True(Until(() => ServerDataXml() != null && ServerDataXml().Contains("<WARRIOR id=\"777\"")));
		Boot.Background();

		string b = Boot.NewFolder();
		// Only PlayerPrefs.txt is copied; B gets none of A's data.xml.
		File.Copy(Path.Combine(a, "PlayerPrefs.txt"), Path.Combine(b, "PlayerPrefs.txt"));
		MenuTests.Menu(b);
		// B's values differ from A's (123, and 100 more premium), so each conflict choice shows
		// which side won.
		Data.LoadBestDistanceForPath(123, MapType.WARRIOR);
		SIGManager.purchaseModule.GiveProduct(Premium, 100);
		// Checked before sign-in, so the conflict screen is known to come from the sync and not
		// from the start.
		Assert.DoesNotContain("[SyncConflictScreen]", Device.Screen());
		SignIn(player);
		Assert.Contains("[SyncConflictScreen]", Device.Screen());
		return b;
	}

	[Fact]
	public void ASyncConflictKeepingTheServersDataLoadsItOnTheDevice()
	{
		int premiumOnA;
		string b = Conflict(out premiumOnA);
		Assert.True(Device.Click("OnClickKeepServer"));
		// Keeping the server's data replaces B's 123 and balance with A's, and writes them to B's
		// data.xml.
		Assert.True(Until(() => Data.GetBestDistanceForPath(MapType.WARRIOR) == 777));
		Assert.Equal(premiumOnA, SIGManager.purchaseModule.GetBalance(Premium));
		Assert.Contains("<WARRIOR id=\"777\"", File.ReadAllText(Path.Combine(b, "data.xml")));
		Assert.DoesNotContain("[SyncConflictScreen]", Device.Screen());
		// Checks the game is left running at normal speed once the conflict screen closes.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ASyncConflictKeepingTheDevicesDataUploadsIt()
	{
		int premiumOnA;
		Conflict(out premiumOnA);
		Assert.True(Device.Click("OnClickKeepDevice"));
		// Keeping the device sends B's 123 to the server and keeps it locally.
		Assert.True(Until(() => ServerDataXml().Contains("<WARRIOR id=\"123\"")));
		Assert.Equal(123, Data.GetBestDistanceForPath(MapType.WARRIOR));
	}

	[Fact]
	public void SigningInAgainOnTheSameDeviceIsNoConflictAndUploadsTheDevicesData()
	{
		string folder = MenuTests.Menu();
		string player = "fb-player-" + Guid.NewGuid().ToString("N");
		SignIn(player);
		Boot.Background();

		// Same folder as the first sign-in, so the second sign-in must upload instead of asking.
		Boot.Start(folder);
		Data.LoadBestDistanceForPath(456, MapType.WARRIOR);
		SignIn(player);
		Assert.DoesNotContain("[SyncConflictScreen]", Device.Screen());
		Assert.True(Until(() => ServerDataXml().Contains("<WARRIOR id=\"456\"")));
	}

	[Fact]
	public void NothingIsSyncedBeforeAuthentication()
	{
		Boot.Start();
		// Both sync directions are requested without signing in; 2 s of game time later, none of
		// them has had an effect.
		SIServer.Instance.SyncFromServer();
		SIGManager.syncModule.SyncToServerNow();
		Device.Wait(2f);
		Assert.False(SIServer.Instance.auth.authenticated);
		Assert.False(Data.GetSynched());
		Assert.DoesNotContain("[SyncConflictScreen]", Device.Screen());
	}
	#endregion

	#region Notifications
	[Fact]
	public void ComeBackNotificationsAreScheduledInTheBackgroundAndCancelledOnReturn()
	{
		Boot.Start();
		Boot.Background();
		// Five come-back notifications when no seed gift is pending.
		Assert.Equal(5, Scheduled.Count);
		Assert.All(Scheduled, n => Assert.Equal(LocalizationManager.GetInstance().GetText("NotificationComeBackTitle"), n.title));
		Assert.Contains(Scheduled, n => n.text == LocalizationManager.GetInstance().GetText("NotificationComeBackText1"));
		// No text keeps a '{0}' placeholder or comes back as a raw key name.
		Assert.DoesNotContain(Scheduled, n => n.text.Contains("{0}") || n.text.StartsWith("NotificationComeBack"));

		// Resuming from pause cancels every scheduled notification.
		Engine.ApplicationPause(false);
		Device.Wait(0.1f);
		Assert.Empty(Scheduled);
	}

	[Fact]
	public void ABoughtSpiritGiftIsKeptAndNotifiesWhenItHasGrown()
	{
		string folder = MenuTests.Menu();
		foreach (CurrenciesType currency in new[] { CurrenciesType.ICOSA, CurrenciesType.OCTA, CurrenciesType.TETRA })
			SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(currency), 1000);
		Assert.True(Device.Click("MissionsButton.OnClick"));
		Device.Wait(0.5f);
		Assert.True(Device.Click("BuyStep.OnClickButton"));
		Device.Wait(0.5f);
		Boot.Background();
		Assert.True(File.Exists(Path.Combine(folder, "seed.gd")));
		// Six: the five come-back notifications plus the seed-grow one.
		Assert.Equal(6, Scheduled.Count);
		// Single fails if no notification, or more than one, has the SeedGrow id.
		UTNotifications.ScheduledNotification seed = Scheduled.Single(n => n.id == (int)LocalNotificationId.SeedGrow);
		Assert.Equal(LocalizationManager.GetInstance().GetText("NotificationSeedGrowTitle"), seed.title);
		Assert.NotEqual("NotificationSeedGrowTitle", seed.title);
		Assert.NotEqual("NotificationSeedGrowText", seed.text);

		Boot.Start(folder);
		Boot.Background();
		// After a restart the kept gift is scheduled once again, not twice.
		Assert.Single(Scheduled, n => n.id == (int)LocalNotificationId.SeedGrow);
	}

	[Fact]
	public void TheNotificationsToggleStopsThemAndIsKept()
	{
		// a device with none pending (the toggle doesn't cancel what an earlier start scheduled)
		UTNotifications.Manager.Instance.CancelAllNotifications();
		string folder = MenuTests.Menu();
		FlipSetting(SettingsScreen.SettingsMenuType.TOGGLE_NOTIFICATIONS, false);
		Boot.Background();
		// The second start checks that the off setting was saved and still schedules nothing.
		Assert.Empty(Scheduled);

		Boot.Start(folder);
		Boot.Background();
		Assert.Empty(Scheduled);
	}
	#endregion

	#region Analytics
	static int Count(string eventType)
	{
		// Counts cover every event recorded so far in the process, so tests compare before and
		// after, never absolute values.
		return Amazon.MobileAnalytics.MobileAnalyticsManager.MobileAnalyticsManager.GetOrCreateInstance(null, Amazon.RegionEndpoint.USEast1, "YourAppId")
			.RecordedEvents.Count(e => e.EventType == eventType);
	}

	[Fact]
	public void FirstLaunchIsRecordedOnce()
	{
		// Taken before Start; a fresh folder records exactly one first launch.
		int first = Count("first_launch_event");
		string folder = Boot.Start();
		Assert.Equal(first + 1, Count("first_launch_event"));
		Assert.True(Device.Click("ChooseCharacter"));
		Device.Wait(1f);
		Boot.Background();
		Boot.Start(folder);
		// A restart in the same folder, after a character was chosen, records no second first
		// launch.
		Assert.Equal(first + 1, Count("first_launch_event"));
	}

	[Fact]
	public void PurchasesAndUpgradesInTheStoreAreRecorded()
	{
		Boot.Start();
		foreach (CurrenciesType currency in new[] { CurrenciesType.ICOSA, CurrenciesType.OCTA, CurrenciesType.TETRA, CurrenciesType.PREMIUM })
			SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(currency), 100000);
		int purchases = Count("purchase_item"), upgrades = Count("upgrade_item");
		UnityEngine.Object.FindObjectOfType<MainScreen>().OnStartUpgradesScreen(UIStoreMenu.Categories.Boosters);
		Device.Wait(0.5f);
		BoosterItem shield = UnityEngine.Object.FindObjectsOfType<BoosterItem>().First(b => b.isActiveAndEnabled && b.m_booster == PowerUpType.SHIELD);
		shield.BuyItem();
		Assert.Equal(purchases + 1, Count("purchase_item"));
		shield.BuyUpgrade();
		Assert.Equal(upgrades + 1, Count("upgrade_item"));

		UnityEngine.Object.FindObjectOfType<UpgradeScreen>().OpenCategory(UIStoreMenu.Categories.Animals);
		Device.Wait(0.5f);
		// Buying an animal records an upgrade, not a purchase: the upgrade count reaches two and
		// buffalo_id reaches level 1.
		UnityEngine.Object.FindObjectsOfType<AnimalItem>().First(a => a.isActiveAndEnabled && a.m_animal == AnimalSpirit.BUFFALO).BuyItem();
		Assert.Equal(upgrades + 2, Count("upgrade_item"));
		Assert.Equal(1, SIGManager.purchaseModule.GetObjectUpgradeLevel("buffalo_id"));
	}

	[Fact]
	public void AReincarnationAndTheRunsEndAreRecordedAndTheBestDistanceSaved()
	{
		int reincarnations = Count("reincarnate"), runs = Count("run_complete");
		RunTests.StartRun();
		RunTests.Die();
		Assert.True(Device.Click("ReincarnateButton.OnClick"));
		// Five seconds for the reincarnation to play out; the run goes on, so no run_complete is
		// recorded yet.
		Device.Wait(5f);
		Assert.Equal(reincarnations + 1, Count("reincarnate"));
		Assert.Equal(runs, Count("run_complete"));

		// no token left: the reincarnate window times out, then the high score screen goes on to the summary
		RunTests.Die();
		// No token is left, so 15 s lets the reincarnate window time out; the run is not counted
		// until the menu is pressed.
		Device.Wait(15f);
		Assert.Equal(runs, Count("run_complete"));
		Assert.True(Device.Click("OnMenuPressed"));
		Device.Wait(3f);
		Assert.Contains("[SummaryScreen]", Device.Screen());
		Assert.Equal(runs + 1, Count("run_complete"));
		Assert.Equal(reincarnations + 1, Count("reincarnate"));

		// the run's end writes the best distance during play
		MapType map = Logic.mapManager.GetMapType();
		int best = Data.GetBestDistanceForPath(map);
		Assert.True(best > 0);
		// The saved element is named after the map, with the distance as its id, e.g. <HEART
		// id="345".
		Assert.Contains("<" + map + " id=\"" + best + "\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data.xml")));
		Assert.True(Device.Click("OnHomeButton"));
		Device.Wait(1f);
	}
	#endregion

	#region The save-system demo
	[Fact]
	public void TheSaveSystemDemoSavesASlotAndLoadsItBack()
	{
		// A fresh, empty folder for the demo's saves.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Boot.NewFolder());
		// Each half sets the values, holds a key for some seconds, then saves everything to a
		// slot: slot 1 first, slot 2 after the changes.
		string[] play = { "set Int Array: 2 35", "set Bool: 1 true", "set String: 1 first", "hold d 1", "click Save All: 1",
			"set Int Array: 2 5", "set Bool: 1 false", "set String: 1 second", "hold LeftArrow 2", "click Save All: 2" };
		string[][] shown = { new[] { "Int Array: 10, 35, 30,", "Bool: True", "String: first", "cube: (0.6, 0.0" },
			new[] { "Int Array: 10, 5, 30,", "Bool: False", "String: second", "cube: (-0.6, 0.0" } };
		// the first launch sets, moves and saves both slots; the relaunch loads them back
		for (int launch = 0; launch < 2; launch++, Device.Quit())
		{
			Engine.Reset();
			Scene.BuildExample();
			Device.Wait(0.1f);
			if (launch == 0)
				foreach (string line in play)
					Device.Command(line);
			for (int slot = 1; slot <= 2; slot++)
			{
				// Loading slot 2 after slot 1 shows that a load replaces the values shown.
				Device.Command("click Load All: " + slot);
				foreach (string text in shown[slot - 1])
					Assert.Contains(text, Device.Screen());
			}
		}
	}
	#endregion
}
