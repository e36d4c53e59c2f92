/*
 * Stand-in for the ad network part of the ads manager: no ad network is rebuilt here. Requesting
 * an ad makes one count as loaded; displaying it shows nothing and at once reports it through
 * EventServer as watched to the end (rewarded video at the home and summary screens) or as closed
 * (interstitial at the end of a game), so the game's reward path runs. Each location shows one ad
 * until MakeAllAvailable. Lives on the GameLogic object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour
{
	public enum AdLocation
	{
		HomeScreen,
		SummaryScreen,
		EndGame
	}

	// The order matters: the value indexes the reward images of WatchAdButton and WatchAdRewardScreen.
	public enum VideoRewards
	{
		MysteryBox,
		PremiumCurrency,
		WarriorCurrency,
		ReincarnationWheel
	}

	private bool m_rewardedVideoLoaded;
	private bool m_interstitialLoaded;
	private HashSet<AdLocation> m_usedLocations = new HashSet<AdLocation>();

	public void RequestRewardedVideo()
	{
		m_rewardedVideoLoaded = true;
	}

	public void RequestInterstitialAd()
	{
		m_interstitialLoaded = true;
	}

	public void MakeAllAvailable()
	{
		m_usedLocations.Clear();
	}

	public bool IsAdAvailable(AdLocation location)
	{
		if (m_usedLocations.Contains(location))
		{
			return false;
		}
		return IsInterstitial(location) ? m_interstitialLoaded : m_rewardedVideoLoaded;
	}

	/// <summary>
	/// Shows the ad of the location if one is available.
	/// </summary>
	/// <param name="requestNext">Request the next ad of the same kind afterwards.</param>
	public void DisplayAd(AdLocation location, bool requestNext)
	{
		if (!IsAdAvailable(location))
		{
			return;
		}
		m_usedLocations.Add(location);

		if (IsInterstitial(location))
		{
			m_interstitialLoaded = false;
			Debug.Log("AdsManager: interstitial at " + location + " (no ad network)");
			EventServer.InterstitialAdEventFinished(true);
			if (requestNext)
			{
				RequestInterstitialAd();
			}
		}
		else
		{
			m_rewardedVideoLoaded = false;
			Debug.Log("AdsManager: rewarded video at " + location + " (no ad network) watched");
			EventServer.RewardedVideoFinished(true);
			if (requestNext)
			{
				RequestRewardedVideo();
			}
		}
	}

	private static bool IsInterstitial(AdLocation location)
	{
		return location == AdLocation.EndGame;
	}
}
