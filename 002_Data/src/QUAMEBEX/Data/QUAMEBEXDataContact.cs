using Soomla.Profile;
using Facebook.Unity;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace QUAMEBEX.Data {

	public class QUAMEBEXDataContact {
		protected Provider m_provider;				// this is the provider that holds this conctact
		protected string m_id;						// this is a unique user identifier. It is used to cross reference user data
		protected string m_name;					// user's fullname
		protected string m_firstName;				// user's first name
		protected string m_lastName;				// user's last name
		protected bool m_isCurrentPlayer;			// whether this is a copy of the current loggend-in user into this object
		protected bool m_scoresInSync;				// wether the scores are up to date
		protected Sprite m_avatar;					// user's avatar in a Unity Sprite

		protected Dictionary<string, string> m_scores;		// list of score for this user (score key is the leaderboard or achievement name)

		private Coroutine m_avatarCoroutine = null;

		public QUAMEBEXDataContact(UserProfile profile) {
			m_scores = new Dictionary<string, string> ();
			m_provider = profile.Provider;
			m_id = profile.ProfileId;
			m_firstName = DecodeEncodedNonAsciiCharacters (profile.FirstName);
			m_lastName = DecodeEncodedNonAsciiCharacters (profile.LastName);
			m_name = m_firstName + " " + m_lastName;
			m_isCurrentPlayer = profile.Provider == Provider.FACEBOOK && profile.ProfileId == AccessToken.CurrentAccessToken.UserId;

			// get picture from provider
			int w = SIGManager.authModule.GetOptions().avatarSize;
			string s = profile.ProfileId + "/picture?redirect=false&width=" + w + "&height=" + w;
			FB.API (s, HttpMethod.GET, result => {
				// error checking
				if (result.Error != null) {
					Debug.Log("### FB picture error [" + result.Error + "]");
					return;
				}

				// decode json and get the avatar url

				JSONObject obj = new JSONObject(result.RawResult, -2, false, false);

				string s2 = null;
				int w2 = 0, h2 = 0;

				try {
					s2 = obj["data"]["url"].str;
					w2 = (int) obj["data"]["width"].n;
					h2 = (int) obj["data"]["height"].n;
				}
				catch {
					Debug.Log("### FB picture exception: id [" + profile.ProfileId + "] name [" + profile.FirstName + "] wh [" + w2 + "/" + h2 + "] url [" + s2 + "]");
					return;
				}

				LoadAvatarFromUrl (s2, w2, h2);
			});
		}


		public Provider provider { get { return m_provider; } }
		public string id { get { return m_id; } }
		public string name { get { return m_name; } }
		public string firstName { get { return m_firstName; } }
		public string lastName { get { return m_lastName; } }
		public bool isCurrentPlayer { get { return m_isCurrentPlayer; } }
		public bool scoresInSync { get { return m_scoresInSync; } }
		public Sprite avatar { get { return m_avatar; } }

		public Dictionary<string, string> scores { get { return m_scores; } }

		private void LoadAvatarFromUrl(string url, int width, int height) {
			if (m_avatarCoroutine != null) {
				SIGManager.GetInstance ().StopCoroutine(m_avatarCoroutine);
				m_avatarCoroutine = null;
			}
			m_avatarCoroutine = SIGManager.GetInstance ().StartCoroutine (LoadAvatarFromUrlCoroutine (url, width, height));
		}

		private IEnumerator LoadAvatarFromUrlCoroutine(string url, int width, int height) {
			// get avatar texture
			Texture2D tex = null;
			using (WWW avatarRequest = new WWW(url)) {
				yield return avatarRequest;
				if (!string.IsNullOrEmpty (avatarRequest.error)) {
					Debug.Log("### avatar download error [" + avatarRequest.error + "]");
					yield break;
				}
				tex = new Texture2D (width, height);
				avatarRequest.LoadImageIntoTexture (tex);
			}
			// create sprite texture
			m_avatar = Sprite.Create (tex, new Rect (0f, 0f, width, height), new Vector2(0f, 0f), 100f);
			SIGManager.authModule.ReportProfileUpdated(this);
		}

		public string GetScore(string name) {
			if (m_scores.ContainsKey (name))
				return m_scores [name];
			return "0";
		}

		public void UpdateScores(Dictionary<string, string> scores) {
			foreach (var item in scores) {
				UpdateScore (item.Key, item.Value);
			}
			m_scoresInSync = true;
		}

		public void UpdateScore(string name, string value) {
			if (m_scores.ContainsKey (name)) {
				m_scores [name] = value;
			} else {
				m_scores.Add (name, value);
			}
		}

		// Decodes encoded non-ascii characoters from \uXXXX+ to a UTF-8 encoded string.
		private string DecodeEncodedNonAsciiCharacters(string value) {
			return System.Text.RegularExpressions.Regex.Replace(
				value,
				@"\\u(?<Value>[a-zA-Z0-9]{4})",
				m => {				//function to decode raw values to non ascii
					return ((char) int.Parse( m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber )).ToString();
				});
		}
	}
}
