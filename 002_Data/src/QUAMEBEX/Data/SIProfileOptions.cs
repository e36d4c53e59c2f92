/*
 * Keeps the avatar size and the list of Facebook contacts; AddContact accepts only Facebook
 * contacts, and UpdateLeaderboards finds a contact by id and passes it the scores, which marks its
 * scores in sync.
 */
using System.Collections.Generic;

namespace QUAMEBEX.Data {
	public class SIProfileOptions : SIModuleOptions {
		private List<QUAMEBEXDataContact> m_facebookContacts;					// list of facebook contacts

		private int m_avatarSize = 200;										// avatar image size in pixels

		public SIProfileOptions() {
			m_facebookContacts = new List<QUAMEBEXDataContact> ();
		}

		public int avatarSize {
			get { return m_avatarSize; }
			set { m_avatarSize = value; }
		}

		public bool AddContact(QUAMEBEXDataContact contact) {
			if (contact.provider == Soomla.Profile.Provider.FACEBOOK) {
				return AddFacebookContact (contact);
			}
			return false;
		}

		/// <summary>
		/// Contains uses Equals, which QUAMEBEXDataContact does not override, so two separate
		/// QUAMEBEXDataContact objects with the same id are both added.
		/// </summary>
		private bool AddFacebookContact(QUAMEBEXDataContact contact) {
			if (m_facebookContacts.Contains (contact))
				return false;
			m_facebookContacts.Add (contact);
			return true;
		}

		public void ClearContacts(Soomla.Profile.Provider provider) {
			if (provider == Soomla.Profile.Provider.FACEBOOK) {
				m_facebookContacts.Clear ();
			}
		}

		/// <summary>
		/// An unknown id is ignored; only the first contact with a matching id is updated.
		/// </summary>
		public void UpdateLeaderboards(string facebookId, Dictionary<string, string> scores) {
			QUAMEBEXDataContact contact = GetFacebookContactById (facebookId);
			if (contact != null) {
				contact.UpdateScores (scores);
			}
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by callers change this object's
		/// contacts.
		/// </summary>
		public List<QUAMEBEXDataContact> GetFacebookContacts() {
			return m_facebookContacts;
		}

		public QUAMEBEXDataContact GetCurrentPlayerFacebookContact() {
			foreach (var item in m_facebookContacts) {
				if (item.isCurrentPlayer)
					return item;
			}
			return null;
		}

		public QUAMEBEXDataContact GetFacebookContactById(string id) {
			foreach (var item in m_facebookContacts) {
				if (item.id == id) {
					return item;
				}
			}
			return null;
		}
	}
}
