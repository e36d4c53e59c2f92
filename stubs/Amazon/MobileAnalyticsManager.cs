/*
 * Stand-in for Amazon Mobile Analytics (Amazon.MobileAnalytics.MobileAnalyticsManager), written for
 * this game's headless build from AnalyticsManager: the events recorded are kept (RecordedEvents,
 * for tests) and printed to the console; nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Amazon.CognitoIdentity;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
	public class CustomEvent
	{
		// Global attributes and metrics go with every event recorded after they are set.
		static readonly Dictionary<string, string> s_globalAttributes = new Dictionary<string, string>();
		static readonly Dictionary<string, double> s_globalMetrics = new Dictionary<string, double>();

		Dictionary<string, string> m_attributes = new Dictionary<string, string>();
		Dictionary<string, double> m_metrics = new Dictionary<string, double>();
		bool m_recorded;

		public string EventType { get; private set; }

		public CustomEvent(string eventType) { EventType = eventType; }

		public void AddAttribute(string name, string value) { m_attributes[name] = value; }
		public void AddMetric(string name, double value) { m_metrics[name] = value; }
		public void AddGlobalAttribute(string name, string value) { s_globalAttributes[name] = value; }
		public void AddGlobalMetric(string name, double value) { s_globalMetrics[name] = value; }

		public Dictionary<string, string> GetAllAttributes()
		{
			if (m_recorded) return new Dictionary<string, string>(m_attributes);
			var all = new Dictionary<string, string>(s_globalAttributes);
			foreach (var a in m_attributes) all[a.Key] = a.Value;
			return all;
		}

		public Dictionary<string, double> GetAllMetrics()
		{
			if (m_recorded) return new Dictionary<string, double>(m_metrics);
			var all = new Dictionary<string, double>(s_globalMetrics);
			foreach (var m in m_metrics) all[m.Key] = m.Value;
			return all;
		}

		// Once recorded, the event keeps the global values it went with.
		internal void Record()
		{
			m_attributes = GetAllAttributes();
			m_metrics = GetAllMetrics();
			m_recorded = true;
		}
	}

	public class MonetizationEvent : CustomEvent
	{
		public double? Quantity;
		public string ProductId;
		public string ItemPriceFormatted;
		public string Currency;
		public double? ItemPrice;
		public string Store;
		public string TransactionId;

		public MonetizationEvent() : base("_monetization.purchase") { }
	}

	public class MobileAnalyticsManager
	{
		static readonly Dictionary<string, MobileAnalyticsManager> s_instances = new Dictionary<string, MobileAnalyticsManager>();
		readonly List<CustomEvent> m_events = new List<CustomEvent>();

		public IReadOnlyList<CustomEvent> RecordedEvents { get { return m_events; } }

		/// <summary>
		/// The credentials and region are ignored in this stub, whereas the real SDK uses them to
		/// reach the analytics service; only the appId picks the manager.
		/// </summary>
		public static MobileAnalyticsManager GetOrCreateInstance(CognitoAWSCredentials credentials, RegionEndpoint region, string appId)
		{
			if (!s_instances.TryGetValue(appId, out MobileAnalyticsManager manager))
				s_instances[appId] = manager = new MobileAnalyticsManager();
			return manager;
		}

		public void RecordEvent(CustomEvent e)
		{
			e.Record();
			m_events.Add(e);
			var line = new List<string>();
			foreach (var a in e.GetAllAttributes()) line.Add(a.Key + "=" + a.Value);
			foreach (var m in e.GetAllMetrics()) line.Add(m.Key + "=" + m.Value.ToString(CultureInfo.InvariantCulture));
			Console.WriteLine("[analytics] " + e.EventType + " " + string.Join(" ", line));
		}

		/// <summary>
		/// Pausing and resuming do nothing in this stub, whereas the real SDK's manager pauses and
		/// resumes its session tracking.
		/// </summary>
		public void PauseSession() { }
		public void ResumeSession() { }
	}
}
