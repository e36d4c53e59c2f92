/*
 * Decides whether to show the "collect your mission rewards" message and counts how many times it
 * has appeared. Both counters are stored in PlayerPrefs, so they carry over between sessions. Show
 * displays the message only when CheckConditions passes, and each time it passes the reminder
 * count goes up by one. RegisterClaim counts claimed rewards. Once two claims or five reminders
 * are reached, shouldShow is switched off and both counters are deleted.
 */
using UnityEngine;
using System;

/// Controls display of the "Go collect your rewards!" message.
public static class MissionsReminder
{
	private const int         m_reminders   = 5;    // After 5 reminders, we stop reminding.
	private const int         m_unlocked    = 2;    // After 2 claims of missions rewards, we won't remind anymore.
	private const string      m_amountKey   = "MissionsRemindedAmount";     // Stores how many reminders were shown.
	private const string      m_claimedKey  = "MissionsReminderClaimed";    // Stores how many mission rewards were claimed.
	private const string      m_showKey     = "MissionsReminderShow";       // Should we show missions reminders?
	
	private static Action m_callback;

	// Amount of times we have reminded about missions.
	private static int m_amountReminded
	{
        // A missing key reads as 0, so a new player starts with no reminders counted.
        get { return PlayerPrefs.GetInt(m_amountKey);      }
        set { PlayerPrefs.SetInt(m_amountKey, value);      }
	}

	// Amount of mission rewards claimed.
	private static int m_missionsClaimed
	{
        get { return PlayerPrefs.GetInt (m_claimedKey);     }
        set { PlayerPrefs.SetInt(m_claimedKey, value);      }
    }


	public static bool shouldShow
	{
        // Defaults to 1, so reminders are on until something sets this to false.
        get { return PlayerPrefs.GetInt(m_showKey, 1) > 0;    }
        set { PlayerPrefs.SetInt(m_showKey, value ? 1 : 0);   }
	}


    public static void Show() 
	{
        if ( CheckConditions() )
		{
			// The message button opens MissionScreen and plays the default button sound.
			MessageNotifyScreen msg = MessageNotifyScreen.CreateMessage( 
			                                                            string.Empty, 
                                                                        "You completed a mission!\n\nVisit the mission screen to collect mission rewards.", 
			                                                            "Missions", 
			                                                            () => 
			                                                            {
				                                                            newUIManager.GetInstance().OpenPanel<MissionScreen>();
				                                                            AudioManager.Instance.PlayButtonDefault();
			                                                            },
			                                                            null,
			                                                            null);
			
            msg.Show();
        }
    }
    
    public static void RegisterClaim() 
	{
        m_missionsClaimed++;
	}
	

	private static bool CheckConditions() 
	{
		// The fte check comes first, so no limits are checked or counted while the store cannot be
		// shown.
		if ( !GameLogic.GetInstance().fte.CanDisplayStore() )
		{
			return false;
		}
		
        // Stop asking after 2 claims or five reminders:
        if ( m_missionsClaimed >= m_unlocked || m_amountReminded >= m_reminders ) 
		{
            shouldShow = false;
			// After the keys are deleted, both counters read as 0 again.
			PlayerPrefs.DeleteKey( m_amountKey  );
			PlayerPrefs.DeleteKey( m_claimedKey );
            return false;
        }

        // The message needs at least two pending mission notifications; with one or none it is
        // skipped and not counted.
        if ( GameLogic.GetInstance().ThisMissionHandler.GetMissionNotificationCount() <= 1 ) 
		{
			return false;
		}

		// The count only goes up when the message will be shown. After the fifth showing, the next
		// call reaches the limit and turns reminders off.
		m_amountReminded++;

		return true;
	}
}
