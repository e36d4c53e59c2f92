/*
 * Stand-in for the SmartLocalization plug-in, written for this game's headless build from its caller
 * (LocalizationManager). It reads the game's plain language files through Resources.Load:
 *   Localization/AvailableCultures  one culture a line: languageCode;... (only the code is read)
 *   Localization/Language.<code>    one text a line: key=text ("\n" in a text is a line break)
 * Lines that are empty or start with '#' are skipped. The device language is the machine's UI culture;
 * one that has no language file gets English. A key without text comes back as itself.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode) { this.languageCode = languageCode; }
	}

	public class LanguageManager
	{
		const string Folder = "Localization/";
		static LanguageManager s_instance;

		readonly List<SmartCultureInfo> m_cultures = new List<SmartCultureInfo>();
		readonly Dictionary<string, string> m_texts = new Dictionary<string, string>();

		public static LanguageManager Instance { get { return s_instance ?? (s_instance = new LanguageManager()); } }

		LanguageManager()
		{
			foreach (string line in Lines("AvailableCultures"))
				m_cultures.Add(new SmartCultureInfo(line.Split(';')[0].Trim()));
		}

		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			SmartCultureInfo english = null;
			foreach (SmartCultureInfo culture in m_cultures)
			{
				if (culture.languageCode == device) return culture;
				if (culture.languageCode == "en") english = culture;
			}
			return english ?? new SmartCultureInfo("en");
		}

		public void ChangeLanguage(SmartCultureInfo culture)
		{
			m_texts.Clear();
			foreach (string line in Lines("Language." + culture.languageCode))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) m_texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
		}

		public bool HasKey(string key) { return key != null && m_texts.ContainsKey(key); }

		public string GetTextValue(string key)
		{
			string text;
			return key != null && m_texts.TryGetValue(key, out text) ? text : key;
		}

		static IEnumerable<string> Lines(string name)
		{
			TextAsset asset = Resources.Load<TextAsset>(Folder + name);
			if (asset == null || asset.text == null) yield break;
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.Trim().Length > 0 && !line.StartsWith("#")) yield return line;
			}
		}
	}
}
