using System;

/// <summary>
/// The spirits' bucket, filling up over FillMinutes from when it was set out. When it is full it
/// raises EventServer.BucketFilled (ObjectsCollector then saves it). Saved by ObjectsCollector with
/// a BinaryFormatter, so it keeps filling while the game is closed.
/// </summary>
[Serializable]
public class Bucket
{
	private const int FillMinutes = 24 * 60;

	private long m_fillStartTicks;
	private bool m_filled;

	public Bucket()
	{
		m_fillStartTicks = DateTime.UtcNow.Ticks;
		m_filled = false;
	}

	private TimeSpan TimeLeft
	{
		get
		{
			TimeSpan left = TimeSpan.FromMinutes(FillMinutes) - (DateTime.UtcNow - new DateTime(m_fillStartTicks, DateTimeKind.Utc));
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	public void Update()
	{
		if (!m_filled && TimeLeft <= TimeSpan.Zero)
		{
			m_filled = true;
			EventServer.BucketFilled();
		}
	}
}
