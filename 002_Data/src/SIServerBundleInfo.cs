/*
 * What the backend is told about this install: the device id, the app's bundle id and versions,
 * the platform, country, language and time zone, and the push tokens the notification service
 * hands back. The device id is made once and kept in PlayerPrefs, so it stays the same between
 * launches of this install.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SIServerBundleInfo
{
	private const string UuidKey = "SIServerUUID";
	private const int BuildNumber = 1;

	private static string m_apnToken;
	private static string m_gcmToken;
	private static string m_admToken;

	public static string uuid
	{
		get
		{
			if (!PlayerPrefs.HasKey(UuidKey))
			{
				PlayerPrefs.SetString(UuidKey, Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(UuidKey);
		}
	}

	public static string bundleId
	{
		get { return Application.identifier; }
	}

	public static string bundleVersion
	{
		get { return Application.version; }
	}

	public static string buildVersion
	{
		get { return BuildNumber.ToString(); }
	}

	public static string platform
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					return "ios";
				case RuntimePlatform.Android:
					return "android";
				default:
					return Application.platform.ToString().ToLower();
			}
		}
	}

	public static string countryCode
	{
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}

	public static string languageCode
	{
		get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
	}

	public static string timezone
	{
		get { return TimeZoneInfo.Local.Id; }
	}

	public static string apnToken
	{
		get { return m_apnToken; }
		set { m_apnToken = value; }
	}

	public static string gcmToken
	{
		get { return m_gcmToken; }
		set { m_gcmToken = value; }
	}

	public static string admToken
	{
		get { return m_admToken; }
		set { m_admToken = value; }
	}
}
