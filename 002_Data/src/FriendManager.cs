using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One friend row of the share energy screen: the friend's name and photo, and a toggle that
/// selects the friend (with the request the row answers). When the screen closes the row is
/// unselected.
/// </summary>
public class FriendManager : MonoBehaviour
{
	public Text m_name;
	public RawImage m_photo;
	public Toggle m_toggle;

	private Friend m_friend;
	private RequestInfo m_request;
	private Action<bool, Friend, string> m_onSelect;

	public void SetFriend(Friend friend, RequestInfo request, Action<bool, Friend, string> onSelect, ref EventHandler panelClosed)
	{
		m_friend = friend;
		m_request = request;
		m_onSelect = onSelect;

		m_name.text = friend.User.Name;
		if (friend.Photo != null)
		{
			m_photo.texture = friend.Photo;
		}

		m_toggle.isOn = false;
		m_toggle.onValueChanged.AddListener(OnToggle);
		panelClosed += OnPanelClosed;
	}

	private void OnToggle(bool isSelected)
	{
		if (m_onSelect != null)
		{
			m_onSelect(isSelected, m_friend, m_request.IdRequest);
		}
	}

	private void OnPanelClosed(object sender, EventArgs e)
	{
		m_onSelect = null;
		m_toggle.isOn = false;
	}
}
