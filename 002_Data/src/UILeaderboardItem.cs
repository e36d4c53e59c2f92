/*
 * Shows one leaderboard row and keeps its avatar current. UpdateItem fills the fields and stores
 * the item; while the row is enabled it listens for profile updates and swaps in a new avatar when
 * the profile id matches the stored item's facebookId.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILeaderboardItem : MonoBehaviour
{
	public Text m_rank;
	public Image m_avatar;
	public Text m_name;
	public Text m_level;
	public Text m_score;
	public Image m_background;
	
	private LeaderboardItem m_item;

	public void UpdateItem(LeaderboardItem item)
	{
		m_item = item;

		m_rank.text = item.rank.ToString();
		m_name.text = item.name;
		// Groups thousands by the current culture, e.g. 1234567 becomes 1,234,567 under an English
		// culture.
		m_score.text = string.Format(LocalizationManager.GetInstance().culture, "{0:#,0}", item.score);
		m_level.text = item.level.ToString();

		// A null avatar keeps whatever sprite was set before, which carries over when rows are
		// reused.
		if(item.avatar != null)
			m_avatar.sprite = item.avatar;

		Color rankColor = item.isCurrentPlayer ? new Color(0, 0.67f, 1) : new Color(1, 1, 1);
		m_rank.color = rankColor;
		m_name.color = rankColor;
		m_score.color = rankColor;
		m_level.color = rankColor;

		rankColor = m_background.color;
		// Alpha alternates by rank parity, even ranks 0.85 and odd ranks 0.75, keeping the
		// existing RGB.
		rankColor.a = (item.rank%2 == 0) ? 0.85f : 0.75f;
		m_background.color = rankColor;
	}

	void OnEnable()
	{
		SIGManager.authModule.OnProfileUpdated += OnProfileUpdated;
	}

	void OnDisable()
	{
		SIGManager.authModule.OnProfileUpdated -= OnProfileUpdated;
	}

	private void OnProfileUpdated(QUAMEBEX.Data.QUAMEBEXDataContact profile)
	{
		if(profile.id == m_item.facebookId && profile.avatar != null)
			m_avatar.sprite = profile.avatar;
	}
}
