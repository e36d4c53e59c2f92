// The wolf, the eagle, grinds, double ramps, music and sound, the missions window and reminder, and the tutorial's
// steps, through the start's scene. The engine stand-in raises the trigger contacts; the tests place what the run
// meets, as a segment would.
using System.Linq;
using UnityEngine;
using Xunit;
using static RunTests;

/// <summary>
/// Each test starts a run, and a veteran's run unless it says otherwise, through RunTests, whose
/// Place, Ride, Has and PlayUntil helpers it uses by a static using.
/// </summary>
public class RideAndMusicTests
{
	#region The wolf and the eagle
	[Fact]
	public void TheWolfIsRiddenAfterItsMount()
	{
		RunTests.StartRun();
		Place("WOLF", 10f);
		Device.Wait(1f);
		// After a second the wolf is mounted and is checked to be in its riding state.
		StateRideWolfPW wolf = Logic.stateMachine.GetState<StateRideWolfPW>();
		Assert.Equal(StatePW.RidingState.RIDING, wolf.state);
	}

	[Fact]
	public void TheEagleFliesOverSkySegments()
	{
		RunTests.StartRun();
		Place("EAGLE", 10f);
		Device.Wait(2f);
		Assert.True(Has<StateFlyingPW>());
		// A precision of 0 compares the values rounded to whole numbers, so a height that rounds
		// to 24 passes.
		Assert.Equal(24f, Player.Position.y, 0);
		// Checks that at least one visible object is active above a height of 19, as sky segments
		// place them.
		Assert.Contains(Object.FindObjectsOfType<Visibility>(), v => v.gameObject.activeInHierarchy && v.transform.position.y > 19f);
	}
	#endregion

	#region Grinds and double ramps
	[Fact]
	public void AGrindTouchedLetsTheRailBeGround()
	{
		RunTests.StartRun();
		// The first swipe moves to the left lane, at x of -2. The grind is then placed at -4,
		// outside the lane, and the second swipe carries the player onto the rail.
		Device.Swipe("left");
		Device.Wait(0.5f);
		// MapManager puts a grind's collider on its inner side
		Place("GRIND", 2f, -4f).GetComponent<BoxCollider>().center = new Vector3(1f, 1f, 22.5f);
		Device.Swipe("left");
		Device.Wait(1.5f);
		Assert.True(Has<StateGrinding>());
		Assert.Equal(PlayerInfo.Path.LeftRail, Player.currentLane);
		Assert.Equal(-4f, Player.Position.x, 0);
	}

	[Fact]
	public void ADoubleRampFlipsThePlayerUpAndBackDown()
	{
		RunTests.StartRun();
		// The ramp is placed 3 ahead, and within half a second the player is on it and above a
		// height of 3.
		Place("DOUBLERAMP", 3f);
		Device.Wait(0.5f);
		Assert.True(Has<StateOnDoubleRamp>());
		Assert.True(Player.Position.y > 3f);
		Ride(3f);
		Assert.False(Has<StateOnDoubleRamp>());
		Assert.True(Has<StateGrounded>() && Has<StateMovingForward>());
		// After three seconds of riding the player is back on the ground, moving forward at height
		// 0.
		Assert.Equal(0f, Player.Position.y, 0);
	}
	#endregion

	#region Music and sound
	static float Mixer(string parameter)
	{
		float value;
		// GetFloat returns false for a parameter the mixer does not expose, and the assert fails
		// in that case.
		Assert.True(((UnityEngine.Audio.AudioMixer)SceneBuilder.Get(MusicManager.Instance, "mixer")).GetFloat(parameter, out value));
		return value;
	}

	internal static AudioSource Music()
	{
		// Single fails unless exactly one of the music manager's sources is playing.
		return ((AudioSource[])SceneBuilder.Get(MusicManager.Instance, "m_sources")).Single(s => s.isPlaying);
	}

	[Fact]
	public void MusicAndSoundFollowTheRun()
	{
		RunTests.StartRun();
		AudioClip[] musics = (AudioClip[])SceneBuilder.Get(MusicManager.Instance, "musics");
		Assert.Same(musics[(int)MusicManager.Music.Game], Music().clip);
		AudioSource magnet = ((AudioSource[])SceneBuilder.Get(AudioManager.Instance, "sourcesLoop"))[(int)AudioManager.Loop.POWERUP_Magnet];
		// A magnet power-up spot placed ahead turns on the magnet's looping sound once the player
		// collects it.
		Place("POWERUP", 3f, chance: "pCoinMagnet");
		Device.Wait(0.2f);
		Assert.True(magnet.enabled);
		Assert.True(Device.Click("OnStartPause true"));
		Device.Wait(1f);
		// The pause screen brings the mixer's low-pass cutoff down to 300, and resuming puts it
		// back at 22000.
		Assert.Equal(300f, Mixer("LowPassFreq"));
		Assert.True(Device.Click("QuitGame.OnUserAcknowledgement false"));
		Device.Wait(1f);
		Assert.Equal(22000f, Mixer("LowPassFreq"));
		Assert.True(Music().loop);
		Place("ROCK", 3f);
		Device.Wait(5f);
		Assert.Equal(GameLogic.GameState.DEATH, Logic.gameState);
		// A crash filters the music as a pause does and turns the magnet's loop off.
		Assert.Equal(300f, Mixer("LowPassFreq"));
		Assert.False(magnet.enabled);
	}
	#endregion

	#region Missions at a run's start and the reminder, the tutorial's steps
	[Fact]
	public void TheMissionsWindowShowsTheMissionsEarlyInARun()
	{
		RunTests.StartRun();
		Ride(1f);
		string screen = Device.Screen();
		Assert.Contains("[MissionsWindow]", screen);
		Assert.Contains(Logic.ThisMissionHandler.GetSecondaryMission(0).GetGenericText(), screen);
		Ride(5f);
		Assert.DoesNotContain("[MissionsWindow]", Device.Screen());
		Assert.Equal(GameLogic.GameState.GAME, Logic.gameState);
	}

	[Fact]
	public void ACompletedMissionIsRemindedAfterTheRun()
	{
		RunTests.StartRun();
		GenericMission mission = Logic.ThisMissionHandler.GetSecondaryMission(0);
		while (!mission.isCompleted)
			mission.OnEvent();
		// With no reincarnate tokens left, the crash ends the run instead of offering a revival.
		Logic.ItemManager.TakeReincarnateTokens(Logic.ItemManager.GetReincarnateTokensBalance());
		Place("ROCK", 3f);
		Device.Wait(5f);
		Device.Click("ReincarnateButton.OnClick");
		// The reincarnate click is not asserted, and the wait lets the run run down to the high
		// score screen.
		Device.Wait(15f);
		Assert.True(Device.Click("OnMenuPressed"));
		Device.Wait(3f);
		string screen = Device.Screen();
		Assert.Contains("[SummaryScreen]", screen);
		Assert.Contains("Visit the mission screen to collect mission rewards.", screen);
	}

	[Fact]
	public void TheTutorialGoesOnToJumpingAfterTheSwipingSegmentAndTeachesTheShield()
	{
		RunTests.StartRun(veteran: false);
		Assert.Equal(FTEStep.FirstRun, Logic.fte.currentStep);
		Assert.Contains("Swipe left and right", Device.Screen());
		// Waits up to 60 half-seconds, thirty seconds in all, for the swiping step to end.
		for (int i = 0; i < 60 && Logic.fte.currentStep == FTEStep.FirstRun; i++)
			Device.Wait(0.5f);
		Assert.Equal(FTEStep.Jump, Logic.fte.currentStep);
		Assert.Equal("SwipingTutorial", MapManager.currentSegment.name);
		Assert.True(Logic.mapManager.GetCurrentSegmentPosition() >= 105f);
		// the shield lesson: the shield in the centre lane grabbed, raised with a double tap, takes the wall of rocks
		PlayUntil(() => MapManager.currentSegment.name == "ShieldTutorial");
		// At most two swipes toward the centre lane, each chosen by which side of the centre the
		// player is on.
		for (int i = 0; i < 2 && Player.currentLane != PlayerInfo.Path.Center; i++)
		{
			Device.Swipe(Player.currentLane < PlayerInfo.Path.Center ? "right" : "left");
			Device.Wait(0.5f);
		}
		// Waits up to 100 tenths of a second, ten seconds in all, for the segment position to
		// reach the given z.
		System.Action<float> runTo = z => { for (int i = 0; i < 100 && Logic.mapManager.GetCurrentSegmentPosition() < z; i++) Device.Wait(0.1f); };
		runTo(32f);
		// Two taps in a row raise the shield granted in the lesson.
		Device.Tap();
		Device.Tap();
		Device.Wait(0.2f);
		Assert.True(Has<StateShieldPW>());
		runTo(65f);
		// By 65 the wall has been met. The player survives it, and the shield is spent on that
		// crash.
		Assert.False(Player.isDead);
		Assert.False(Has<StateShieldPW>());
		PlayUntil(() => Device.Screen().Contains("The shield protects you from one crash"));
	}
	#endregion
}
