/*
 * Fills the Text component on the same object with the localized string for m_key, in upper or
 * lower case when flagged. This runs in Awake and again each time SetKey is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InternationalLabel : MonoBehaviour
{
	public string m_key;
	public string m_tvOSKey;
	public bool m_capital   = false;
    public bool m_lower     = false;
	private LocalizationManager localizationManagerInstance;

	/// <summary>
	/// Fetches the localization singleton on first use and caches it.
	/// </summary>
	private LocalizationManager LocalizationManagerInstance
	{
		get
		{
			if(localizationManagerInstance == null)
			{
				localizationManagerInstance = LocalizationManager.GetInstance();
			}
			return localizationManagerInstance;
		}
	}

	void Awake ()
	{
		SetKey(m_key);
	}

	public void SetKey(string key)
	{
		// The key is stored before the lookup, so it stays current even when no Text component is
		// present.
		m_key = key;
		Text textComp = GetComponent<Text>();
		if (textComp)
        {
            // m_capital takes precedence when both case flags are set.
            if (m_capital == true)
            {
                textComp.text = LocalizationManagerInstance.GetText(m_key).ToUpper();
            }
            else if (m_lower == true)
            {
                textComp.text = LocalizationManagerInstance.GetText(m_key).ToLower();
            }
            else
            {
                textComp.text = LocalizationManagerInstance.GetText(m_key);
            }
		}
	}
}
