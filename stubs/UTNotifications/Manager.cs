/*
 * Stand-in for the UTNotifications plug-in, written for this game's headless build from its caller
 * (LocalNotificationManager): scheduled local notifications are kept (ScheduledNotifications, for
 * tests) and printed; cancelling removes them; nothing is ever delivered, and no push service hands
 * out a registration id.
 */
using System;
using System.Collections.Generic;

namespace UTNotifications
{
	public class ScheduledNotification
	{
		public int id;
		public string title;
		public string text;
	}

	public class ReceivedNotification
	{
		public string text;
	}

	public class Manager
	{
		static Manager s_instance;
		readonly List<ScheduledNotification> m_scheduled = new List<ScheduledNotification>();

		public static Manager Instance { get { return s_instance ?? (s_instance = new Manager()); } }

		public event Action<string, string> OnSendRegistrationId;
		public event Action<ReceivedNotification> OnNotificationClicked;

		public IReadOnlyList<ScheduledNotification> ScheduledNotifications { get { return m_scheduled; } }

		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
		{
			return true;
		}

		public bool NotificationsEnabled() { return true; }

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
		{
			m_scheduled.RemoveAll(n => n.id == id);
			m_scheduled.Add(new ScheduledNotification { id = id, title = title, text = text });
			Console.WriteLine("[notifications] scheduled #" + id + " in " + triggerInSeconds + " s: " + title + " / " + text);
		}

		public void CancelAllNotifications()
		{
			m_scheduled.Clear();
			Console.WriteLine("[notifications] all cancelled");
		}
	}
}
