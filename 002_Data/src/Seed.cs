using System;
using System.Runtime.Serialization;

/// <summary>
/// The gift bought for a spirit, growing for giftTime minutes from when it was bought. Once grown it
/// raises EventServer.GrownSeed, which completes the growing step of the primary mission.
/// Saved by ObjectsCollector with a BinaryFormatter, so it survives the game being closed; a seed loaded
/// at startup waits for the startup to complete, so that a gift grown meanwhile is heard by all its listeners.
/// </summary>
[Serializable]
public class Seed
{
	private long m_plantedTicks;
	private int m_giftTime;
	private bool m_grown;
	[NonSerialized]
	private bool m_waitingForStartup;

	public Seed(int giftTime)
	{
		m_giftTime = giftTime;
		m_plantedTicks = DateTime.UtcNow.Ticks;
		m_grown = false;
	}

	public TimeSpan TotalTime
	{
		get { return TimeSpan.FromMinutes(m_giftTime); }
	}

	public TimeSpan TimeLeft
	{
		get
		{
			TimeSpan left = TotalTime - (DateTime.UtcNow - new DateTime(m_plantedTicks, DateTimeKind.Utc));
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	public void Update()
	{
		if (!m_grown && !m_waitingForStartup && TimeLeft <= TimeSpan.Zero)
		{
			m_grown = true;
			EventServer.GrownSeed();
		}
	}

	[OnDeserialized]
	private void OnDeserialized(StreamingContext context)
	{
		m_waitingForStartup = true;
		EventServer.StartupCompleteEvent += OnStartupComplete;
	}

	private void OnStartupComplete()
	{
		EventServer.StartupCompleteEvent -= OnStartupComplete;
		m_waitingForStartup = false;
		Update();
	}

	/// <summary>
	/// Tells the player, through a local notification, when the gift will have grown.
	/// </summary>
	public void SendNotification()
	{
		if (m_grown)
		{
			return;
		}

		LocalizationManager localization = LocalizationManager.GetInstance();
		LocalNotificationManager.GetInstance().ScheduleLocalNotification(LocalNotificationId.SeedGrow,
			localization.GetText("NotificationSeedGrowTitle"), localization.GetText("NotificationSeedGrowText"), TimeLeft);
	}
}
