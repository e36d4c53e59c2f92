// The run, through the start's scene: a run started from the main menu and played with swipes, taps and
// time. The engine stand-in raises the trigger contacts; a test places the object to meet in the player's lane ahead,
// as a segment would, and lets the run reach it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	internal static GameLogic Logic { get { return GameLogic.GetInstance(); } }
	internal static PlayerInfo Player { get { return Logic.playerInfo; } }

	internal static bool Has<T>() where T : State
	{
		return Logic.stateMachine.HasState(typeof(T));
	}

	// boots, chooses the first character (a veteran has done the tutorial), starts a run and waits for the drop-in
	internal static void StartRun(bool veteran = true)
	{
		Launch(veteran);
		Play();
	}

	static string Launch(bool veteran = true)
	{
		string folder = Boot.Start();
		Assert.True(Device.Click("ChooseCharacter"));
		if (veteran)
			Logic.fte.CompleteStep(FTEStep.Complete);
		Device.Wait(1f);
		return folder;
	}

	static void Play()
	{
		Assert.True(Device.Click("OnButtonPress") || Device.Click("OnStartGame"));
		Device.Wait(6f);
	}

	// the distance to the nearest obstacle ahead in the lane, and its box
	static (float distance, Bounds box) Obstacle(int lane)
	{
		float z = Player.Position.z, x = lane * 2f;
		return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
			.Select(c => (c.bounds.min.z - z, c.bounds)).Where(o => o.Item2.max.z > z && o.Item2.min.x < x + 0.6f && o.Item2.max.x > x - 0.6f)
			.DefaultIfEmpty((float.MaxValue, default(Bounds))).Min();
	}

	// the player's part in a run a test lets go on: every tenth of a second, an obstacle close ahead is left for the
	// lane whose next obstacle is farther, or jumped (ducked when it stands high) when no lane is clearer
	internal static void Ride(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.1f)
		{
			int lane = Mathf.Clamp((int)Player.currentLane, -1, 1);
			var ahead = Obstacle(lane);
			if (ahead.distance < 15f)
			{
				int best = lane;
				foreach (int side in new[] { lane - 1, lane + 1 })
					if (side >= -1 && side <= 1 && Obstacle(side).distance > Obstacle(best).distance + 3f)
						best = side;
				if (best != lane)
					Device.Swipe(best < lane ? "left" : "right");
				else if (ahead.distance < 5f)
					Device.Swipe(ahead.box.min.y > 0.7f ? "down" : "up");
			}
			Device.Wait(0.1f);
		}
	}

	internal static void Die()
	{
		Place("ROCK", 5f);
		Device.Wait(5f);
		Assert.Equal(GameLogic.GameState.DEATH, Logic.gameState);
	}

	#region Starting and input
	[Fact]
	public void FirstRunDropsInToTheTutorialWithTheHud()
	{
		StartRun(veteran: false);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
		string screen = Device.Screen();
		Assert.Contains("[HUDScreen]", screen);
		Assert.Contains("Swipe left and right", screen);
		Assert.True(Has<StateMovingForward>() && Has<StateGrounded>());
		Assert.True(Player.Position.z > 0f);
	}

	[Fact]
	public void AVeteranRunFromTheMainMenuDropsInAndCostsLifeForce()
	{
		string folder = Launch();
		Boot.Background();
		Boot.Start(folder);
		GameDataManager gdm = Logic.GetComponent<GameDataManager>();
		int before = gdm.GetLifeCurrency();
		Assert.True(Device.Click("OnStartGame"));
		Device.Wait(8f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
		Assert.Equal(before - LifeForce.GetInstance().GetCostToPlay(Logic.mapManager.GetMapType()), gdm.GetLifeCurrency());
	}

	[Fact]
	public void AnEagleDropInWithACrystalStartsTheRunAsTheCharacterHovers()
	{
		Boot.Start();
		MenuTests.Data.SetAmountCrystals();
		Assert.True(Device.Click("ChooseCharacter"));
		Device.Wait(5f);
		Assert.Equal(GameLogic.GameState.MENUS, Logic.gameState);
		Device.Wait(7f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
	}

	[Fact]
	public void SwipesAndTapsMoveThePlayer()
	{
		StartRun();
		Device.Swipe("left");
		Device.Wait(0.5f);
		Assert.Equal(PlayerInfo.Path.Left, Player.currentLane);
		Assert.Equal(-2f, Player.Position.x, 1);
		Device.Swipe("up");
		Device.Wait(0.1f);
		Assert.True(Has<StateJumping>());
		Ride(2f);
		Device.Swipe("down");
		Device.Wait(0.1f);
		Assert.True(Has<StateCrouching>());
		Ride(2f);
		Shields().GiveProduct(ShieldId, 1);
		Device.Tap();
		Device.Tap();
		Device.Wait(0.2f);
		Assert.True(Has<StateShieldPW>());
	}

	static SIInapPurchaseModule Shields() { return SIGManager.GetInstance().GetModule<SIInapPurchaseModule>(); }
	static string ShieldId { get { return GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD); } }

	[Fact]
	public void ADoubleTapWithoutAShieldRaisesNone()
	{
		StartRun();
		Assert.Equal(0, Shields().GetBalance(ShieldId));
		Device.Tap();
		Device.Tap();
		Device.Wait(0.2f);
		Assert.False(Has<StateShieldPW>());
	}

	[Fact]
	public void ALaneChangeAtTheEdgeGoesNowhere()
	{
		StartRun();
		Device.Swipe("right");
		Device.Wait(0.5f);
		Device.Swipe("right");
		Device.Wait(0.5f);
		Assert.Equal(PlayerInfo.Path.Right, Player.currentLane);
		Assert.Equal(2f, Player.Position.x, 1);
	}
	#endregion

	#region The track, score and pick-ups
	[Fact]
	public void SegmentsStreamAndRecycleWhileScoreAndDistanceGrow()
	{
		StartRun();
		float distance = Player.distance, speed = Player.speed;
		Ride(10f);
		int roads = Object.FindObjectsOfType<Visibility>().Count(v => v.name.StartsWith("ROAD"));
		Ride(10f);
		Assert.True(Player.SegmentsFinished >= 2);
		Assert.True(Player.distance > distance + 100f);
		Assert.Equal((int)Player.distance, Player.score);
		Assert.True(Player.speed > speed);
		Assert.True(Object.FindObjectsOfType<Visibility>().Count(v => v.name.StartsWith("ROAD")) <= roads + 8);
		Assert.NotNull(MapManager.currentSegment);
	}

	[Fact]
	public void CoinsAndPowerUpsAreCollected()
	{
		StartRun();
		Place("CURRENCY", 5f);
		Device.Wait(0.5f);
		Assert.True(Player.coins >= 1);
		// a coin beside the player in the next lane is collected with the magnet only
		Assert.True(Place("CURRENCY", 0f, 2f).GetComponent<BoxCollider>().enabled);
		Place("POWERUP", 5f, chance: "pCoinMagnet");
		Device.Wait(0.5f);
		Assert.True(Has<StateCoinMagnet>());
		Assert.False(Place("CURRENCY", 0f, 2f).GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ASuperStartCarriesThePlayerThroughTheObstaclesInItsLane()
	{
		Launch();
		SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START), 1);
		Assert.True(Device.Click("OnButtonPress") || Device.Click("OnStartGame"));
		for (int i = 0; i < 100 && !Device.Click("OnClickSuperStart"); i++)
			Device.Wait(0.1f);
		// a rock in its lane, far enough ahead for the run to count a crash
		Place("ROCK", 30f);
		Assert.True(Has<StateSuperStartPW>());
		Device.Wait(1f);
		Assert.False(Player.isDead);
		PlayUntil(() => !Has<StateSuperStartPW>());
		Ride(3f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
	}
	#endregion

	#region Death, reincarnation and the end of the run
	[Fact]
	public void AHitKillsThenAReincarnateTokenRevives()
	{
		StartRun();
		Assert.Equal(1, Logic.ItemManager.GetReincarnateTokensBalance());
		Die();
		Assert.True(Player.isDead);
		Assert.Contains("[ReincarnateWindow]", Device.Screen());
		Assert.True(Device.Click("ReincarnateButton.OnClick"));
		Device.Wait(0.5f);
		// the countdown's circle shows the time left
		Assert.InRange(Object.FindObjectOfType<CountDownWindow>().m_countDown.m_circle.fillAmount, 0.6f, 1f);
		Ride(5f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
		Assert.False(Player.isDead);
		Assert.Equal(0, Logic.ItemManager.GetReincarnateTokensBalance());
	}

	[Fact]
	public void WithoutTokensTheRunEndsInTheSummary()
	{
		StartRun();
		Logic.ItemManager.TakeReincarnateTokens(Logic.ItemManager.GetReincarnateTokensBalance());
		Die();
		Device.Click("ReincarnateButton.OnClick");
		Device.Wait(15f);
		int score = Player.score;
		Assert.Contains("[HighScoreScreen]", Device.Screen());
		Assert.True(Device.Click("OnMenuPressed"));
		Device.Wait(3f);
		string screen = Device.Screen();
		Assert.Contains("[SummaryScreen]", screen);
		Assert.Contains("Best: " + score, screen);
		Assert.Equal(GameLogic.GameState.MENUS, Logic.gameState);
		Assert.True(Device.Click("OnDropInButton"));
		Device.Wait(7f);
		Assert.True(GameLogic.GameState.GAME == Logic.gameState, Device.Screen());
		Assert.True(Player.score < score);
	}

	[Fact]
	public void ARunThatOnlyEqualsTheBestDistanceIsNoNewRecord()
	{
		StartRun();
		Assert.True(Device.Click("OnStartPause true"));
		Device.Wait(1f);
		// an earlier run's best, equalled
		Logic.gameDataManager.LoadBestDistanceForPath(Player.score, Logic.mapManager.GetMapType(), true);
		Assert.True(Device.Click("QuitGame.OnUserAcknowledgement true"));
		Device.Wait(5f);
		Assert.DoesNotContain("[HighScoreScreen]", Device.Screen());
	}
	#endregion

	#region Pause
	[Fact]
	public void PauseShowsQuitGameAndBackResumes()
	{
		StartRun();
		Assert.True(Device.Click("OnStartPause true"));
		Device.Wait(1f);
		Assert.Equal(GameLogic.GameState.PAUSE, Logic.gameState);
		Assert.Contains("[QuitGame]", Device.Screen());
		float z = Player.Position.z;
		Device.Wait(1f);
		Assert.Equal(z, Player.Position.z, 1);
		Assert.True(Device.Click("QuitGame.OnUserAcknowledgement false"));
		Ride(5f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
		Assert.True(Player.Position.z > z + 10f);
	}

	[Fact]
	public void QuittingARunEndsIt()
	{
		StartRun();
		Device.Click("OnStartPause true");
		Device.Wait(1f);
		Assert.True(Device.Click("QuitGame.OnUserAcknowledgement true"));
		Device.Wait(1f);
		Assert.Equal(GameLogic.GameState.DEATH, Logic.gameState);
		Assert.DoesNotContain("[ReincarnateWindow]", Device.Screen());
	}
	#endregion

	#region Animals, ramps, the spirit gate, the camera
	// MapManager's part for a test: a pooled object of the kind placed ahead of the player, as a segment places it
	// (in the player's lane, or on the ground at x); a power-up spot with the segment's chance of 100 for one power-up
	internal static GameObject Place(string key, float ahead, float? x = null, string chance = null)
	{
		GameObject go = ((Component)ObjectsPoolManager.GetInstance().GetObject(key)).gameObject;
		go.transform.position = x == null ? Player.Position + new Vector3(0f, 0f, ahead) : new Vector3(x.Value, 0f, Player.Position.z + ahead);
		if (chance != null)
			Assert.True(SegmentDataLoader.CreatePowerUp(new Dictionary<string, string> { { chance, "100" } }, go, false));
		go.SetActive(true);
		Device.Wait(0.1f);
		return go;
	}

	[Fact]
	public void TheBuffaloIsMountedOnContactAndDismountedAtTheRidesEnd()
	{
		StartRun();
		Place("BUFFALO", 10f);
		Device.Wait(2f);
		Assert.True(Has<StateRideBuffaloPW>());
		Assert.True(Player.isInvincible);
		Assert.Equal(StatePW.RidingState.RIDING, Logic.stateMachine.GetState<StateRideBuffaloPW>().state);
		PlayUntil(() => !Has<StateRideBuffaloPW>());
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
	}

	[Fact]
	public void RampsAndTheSuperJumpLiftThePlayer()
	{
		StartRun();
		Place("RAMP", 3f);
		Device.Wait(0.2f);
		Assert.True(Has<StateOnRamp>());
		Ride(2f);
		Place("SUPERJUMP", 3f);
		Device.Wait(0.5f);
		Assert.True(Has<StateSuperJump>());
		Assert.True(Player.Position.y > 3f);
	}

	// a new player's tutorial run played until the grass is affordable (its price banked first: the lanes the run keeps
	// to hold too few coins without a magnet), quit, and the grass bought from the summary's mission frame; returns the
	// save folder
	static string BuyTheGrass()
	{
		string folder = Boot.Start();
		Assert.True(Device.Click("ChooseCharacter"));
		SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.ICOSA), 100);
		Device.Wait(1f);
		Assert.True(Device.Click("OnButtonPress"));
		PlayUntil(() => Logic.fte.currentStep == FTEStep.BuyGrass);
		Quit();
		GoOnTo("[SummaryScreen]");
		// the summary's mission frame opens the missions screen
		Assert.True(Device.Click("PrimaryMissionFrame(Clone)"));
		Device.Wait(0.5f);
		Assert.True(Device.Click("BuyStep.OnClickButton"));
		Device.Wait(0.5f);
		return folder;
	}

	[Fact]
	public void AGiftGrownWhileTheGameWasClosedCompletesTheTutorialsGrassStep()
	{
		string folder = BuyTheGrass();
		Boot.Background();
		// the game closed for the gift's growing time
		ObjectsCollector collector = Logic.GetComponent<ObjectsCollector>();
		typeof(Seed).GetField("m_plantedTicks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(collector.Seed, System.DateTime.UtcNow.Ticks - collector.Seed.TotalTime.Ticks);
		collector.SaveData();
		Boot.Start(folder);
		Assert.True(Logic.fte.currentStep > FTEStep.BuyGrass);
		// the store and the missions shown
		Assert.Contains("MissionsButton.OnClick, UpgradesButton.OnClick", Device.Screen());
	}

	internal static PrimaryMission Mission { get { return Logic.GetComponent<MissionsHandler>().GetPrimaryMission(); } }

	// the player's part until done, a tenth of a second at a time
	internal static void PlayUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++)
			Ride(0.1f);
		Assert.True(done(), Device.Screen());
	}

	// the run quit from the pause menu
	internal static void Quit()
	{
		Assert.True(Device.Click("OnStartPause true"));
		Device.Wait(1f);
		Assert.True(Device.Click("QuitGame.OnUserAcknowledgement true"));
		Device.Wait(5f);
	}

	// on past the high score screen and any mystery box the run brought (opened and closed) to the panel
	internal static void GoOnTo(string panel)
	{
		for (int i = 0; i < 10 && !Device.Screen().Contains(panel); i++)
		{
			if (!Device.Click("OnMenuPressed"))
				Device.Click("MysteryBoxScreen.OnClick");
			Device.Wait(1f);
		}
		Assert.Contains(panel, Device.Screen());
	}

	// a new player's way to the spirit: the grass bought (BuyTheGrass) and paid to grow at once (the growing step's
	// button), the spirit found from the missions screen; the gate lifts the player, the crystal is received, the
	// offering made, the player drops back in
	internal static void GiftToTheSpirit()
	{
		BuyTheGrass();
		Assert.True(Device.Click("TimeStep.OnClickButton"));
		Device.Wait(0.5f);
		Assert.True(Device.Click("OnPressButton"));
		PlayUntil(() => Has<StateGiftToSpirit>());
		PlayUntil(() => Object.FindObjectOfType<SpiritScreen>() != null);
		Assert.True(Player.Position.y > 30f);
		Assert.True(Device.Click("SpiritScreen.OnClickButton"));
		PlayUntil(() => !Has<StateGiftToSpirit>());
	}

	[Fact]
	public void ANewPlayersGiftToTheSpiritCompletesThePrimaryMission()
	{
		GiftToTheSpirit();
		Assert.Equal(1, Mission.index);
		Assert.Equal(1, MenuTests.Data.GetAmountCrystals());
		float z = Player.Position.z;
		PlayUntil(() => Player.Position.z > z + 30f);
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
		Assert.True(Player.Position.y < 5f);
		Assert.Contains("[HUDScreen]", Device.Screen());
		// the run's music follows the gift's
		Assert.Same(((AudioClip[])SceneBuilder.Get(MusicManager.Instance, "musics"))[(int)MusicManager.Music.Game], RideAndMusicTests.Music().clip);
	}

	[Fact]
	public void TheCameraFollowsThePlayer()
	{
		StartRun();
		Vector3 camera = Camera.main.transform.position;
		Ride(3f);
		Vector3 now = Camera.main.transform.position;
		Assert.True(now.z > camera.z + 20f);
		Assert.InRange(Player.Position.z - now.z, 0f, 10f);
		Assert.True(now.y > Player.Position.y);
	}
	#endregion
}