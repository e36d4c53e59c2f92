/*
 * Represents named server-synced values as typed records and exchanges them with a game server
 * over HTTP. Each SIServerData subclass fixes its kind in its constructor. SIServerSync's public
 * methods check authentication on SIServer.Instance and then start coroutines there. A fetch
 * replaces the cached _data list with parsed records and reports them to SIServer. A push
 * serializes a record list, POSTs it, and parses the reply back into the cache; Versioned records
 * take their last_version from that cache. Leaderboard calls post signed scores and load contacts'
 * scores, reporting each result through SIServer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

/// <summary>
/// Each subclass constructor sets only the fields for its own kind; the rest keep their defaults
/// (0, false, null).
/// </summary>
public abstract class SIServerData {
	/** Types **/
	public enum Type {
		/// <summary>
		/// Null is the default value of _type.
		/// </summary>
		Null = 0,
		MaxInteger,
		Flag,
		Versioned,
		SyncToken,
		Namespace
	};
	
	/** Protected members **/
	protected Type _type;
	protected string _name;
	
	protected int _intValue;
	protected bool _flagValue;
	
	protected string _version;
	protected string _token;
	
	protected JSONObject _data;
	
	
	/** Getters **/
	public Type type {
		get { return _type; }
	}
	
	public string name {
		get { return _name; }
	}
	
	public int intValue {
		get { return _intValue; }
	}
	
	public bool flagValue {
		get { return _flagValue; }
	}
	
	public JSONObject data {
		get { return _data; }
	}
	
	public string version {
		get { return _version; }
	}
	
	public string token {
		get { return _token; }
	}

	
	public bool isMaxInteger {
		get { return _type == Type.MaxInteger; }
	}
	
	public bool isFlag {
		get { return _type == Type.Flag; }
	}
	
	public bool isVersioned {
		get { return _type == Type.Versioned; }
	}
	
	public bool isSyncToken {
		get { return _type == Type.SyncToken; }
	}

	public bool isNamespace {
		get { return _type == Type.Namespace; }
	}
}

public class SIServerDataMaxInteger : SIServerData {
	public SIServerDataMaxInteger(string n, int v) {
		_type = Type.MaxInteger;
		_name = n;
		_intValue = v;
	}
}

public class SIServerDataFlag : SIServerData {
	public SIServerDataFlag(string n, bool v) {
		_type = Type.Flag;
		_name = n;
		_flagValue =  v;
	}
}

public class SIServerDataVersioned : SIServerData {
	/// <summary>
	/// The version passed here is not what gets sent; StartSyncToServerRequest looks up the cached
	/// version by name instead.
	/// </summary>
	public SIServerDataVersioned(string n, JSONObject d, string v = null) {
		_type = Type.Versioned;
		_name = n;
		_version = v;
		_data = d;
	}
}

public class SIServerDataSyncToken : SIServerData {
	public SIServerDataSyncToken(string n, JSONObject d, string t) {
		_type = Type.SyncToken;
		_name = n;
		_token = t;
		_data = d;
	}
}

public class SIServerDataNamespace : SIServerData {
	public SIServerDataNamespace(string n, JSONObject d) {
		_type = Type.Namespace;
		_name = n;
		_data = d;
	}
}


public class SIServerSync {

	/** Members **/
	
	private List<SIServerData> _data = new List<SIServerData>();
	/// <summary>
	/// Set only by the fetch coroutine, for the whole request; pushes and leaderboard calls do not
	/// touch it.
	/// </summary>
	private bool _synching = false;
	
	/** Properties **/
	
	public bool synching {
		get { return _synching; }
	}

	/// <summary>
	/// Formatted as "authId:authToken" and placed in the query string of every request URL.
	/// </summary>
	private string authToken {
		get {
			return
				SIServer.Instance.auth.authId + ":" +
				SIServer.Instance.auth.authToken;
		}
	}
	
	private string syncUrl {
		get {
			return SIServer.baseUrl + "/games/" + SIServerBundleInfo.bundleId + "/synced_data.json?auth_token=" + authToken;
		}
	}

	private string postScoreUrl {
		get {
			return SIServer.baseUrl + "/games/" + SIServerBundleInfo.bundleId + "/post_score.json?auth_token=" + authToken;
		}
	}

	private string scoresUrl {
		get {
			return SIServer.baseUrl + "/games/" + SIServerBundleInfo.bundleId + "/leaderboard.json?auth_token=" + authToken;
		}
	}

	/// <summary>
	/// Stored before the authentication check, so it is still added as facebook_uids to later score
	/// posts even if this refresh was skipped.
	/// </summary>
	private string m_facebookContacts;

	/** Public Functions **/
	
	public void SyncFromServer(bool login) {
		if(!SIServer.Instance.auth.authenticated) {
			SIServer.DebugLog("SIServerSync: Not authenticated! Will not Sync");
			return;
		}
		SIServer.Instance.StartChildCoroutine(StartSyncFromServerRequest(login));
	}
	
	public void SyncToServer(List<SIServerData> dataList) {
		
		// An empty list is rejected before authentication is checked, so no request is made for
		// it.
		if(dataList.Count == 0) {
			SIServer.DebugLog("SIServerSync: SyncToServer Empty data list to sync");
			return;
		}
		
		if(!SIServer.Instance.auth.authenticated) {
			SIServer.DebugLog("SIServerSync: SyncToServer Not authenticated!");
			return;
		}
		
		SIServer.Instance.StartChildCoroutine(StartSyncToServerRequest(dataList));
	}

	public void PublishLeaderboards(Dictionary<string, string> scores) {
		if(!SIServer.Instance.auth.authenticated) {
			SIServer.DebugLog("SIServerSync<Leaderboards>: Not authenticated! Will not publish Leaderboards");
			return;
		}
		SIServer.Instance.StartChildCoroutine(StartPublishLeaderboards(scores));
	}

	public void RefreshLeaderboardsFromContacts(string contacts, bool saveData) {
		m_facebookContacts = contacts;

		if(!SIServer.Instance.auth.authenticated) {
			SIServer.DebugLog("SIServerSync<Leaderboards>: Not authenticated! Will not refresh Leaderboards");
			return;
		}
		SIServer.Instance.StartChildCoroutine(StartRefreshLeaderboardsFromContacts(contacts, saveData));
	}

	/** Private Functions **/

	private static string LoggableUrl(string url) {
		// Masks the token for logging by replacing everything after "auth_token=" up to the next
		// '&' or the end with "***"; "...json?auth_token=7:abc&facebook_uids=1" becomes
		// "...json?auth_token=***&facebook_uids=1".
		int start = url.IndexOf("auth_token=");
		if(start < 0) return url;
		start += "auth_token=".Length;
		int end = url.IndexOf('&', start);
		return url.Substring(0, start) + "***" + (end < 0 ? "" : url.Substring(end));
	}
	
	/// <summary>
	/// _synching is cleared after both failure and success, but SIServer is notified only on
	/// success.
	/// </summary>
	private IEnumerator StartSyncFromServerRequest(bool login) {
		_synching = true;
		string url = syncUrl;
		SIServer.DebugLog("SIServerSync: SyncFromServer(" + login + ") GET url [" + LoggableUrl(url) + "]");
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			SIServer.DebugLog("SIServerSync: SyncFromServer(" + login + ") GET Error [" + www.error + "]");
		} else {
			SIServer.DebugLog("SIServerSync: SyncFromServer(" + login + ") GET RESP data [" + www.text + "]");

			ParseDataFromServer(www.text);
			SIServer.Instance.ReportSynchedFromServer(_data, login);
		}

		// finished synching
		_synching = false;
	}
	
	/// <summary>
	/// The response must hold a top-level "data" object whose keys are record names. Without one,
	/// the cache is left as it was; with one, the cache is cleared first, so the fetched set
	/// replaces it entirely. Entries with a malformed version, sync_token or data are logged and
	/// dropped.
	/// </summary>
	private void ParseDataFromServer(string wwwData) {
		
		JSONObject json = new JSONObject(wwwData);
		if(json.HasField("data")) {
			_data.Clear();
			JSONObject dataObj = json["data"];
			// list and keys are parallel, so index i gives both the value and its name.
			for(int i=0; i<dataObj.list.Count; i++) {
				JSONObject j = dataObj.list[i];
				string key = dataObj.keys[i];
				
				SIServer.DebugLog("SIServerSync: ParseDataFromServer data[" + i + "] = [" + key + "] type [" + j.type + "]... ");


				if(j.type == JSONObject.Type.NUMBER) {
					// The cast truncates, so 3.7 is stored as 3.
					_data.Add(new SIServerDataMaxInteger(key, (int)j.n));
				} else if(j.type == JSONObject.Type.BOOL) {
					_data.Add(new SIServerDataFlag(key, j.b));
				} else if(j.HasField("data") && j.HasField("version")) {
					JSONObject dataField = j["data"];
					JSONObject verField = j["version"];
					if(verField.type != JSONObject.Type.STRING) {
						SIServer.DebugLog("SIServerSync: ParseDataFromServer Field [" + key +"] invalid type [" + verField.type +"] for [version]");
					} else if(dataField.type != JSONObject.Type.OBJECT) {
						SIServer.DebugLog("SIServerSync: ParseDataFromServer Field [" + key +"] invalid type [" + dataField.type +"] for [data]");
					} else {
						SIServer.DebugLog("SIServerSync: ParseDataFromServer Versioned Field [" + verField.str + "] [" + dataField.ToString() + "]");
						_data.Add(new SIServerDataVersioned(key, dataField, verField.str));
					}
				} else if(j.HasField("data") && j.HasField("sync_token")) {
					JSONObject dataField = j["data"];
					JSONObject tokField = j["sync_token"];
					if(tokField.type != JSONObject.Type.STRING) {
						SIServer.DebugLog("SIServerSync: ParseDataFromServer Field [" + key +"] invalid type [" + tokField.type +"] for [sync_token]");
					} else if(dataField.type != JSONObject.Type.OBJECT) {
						SIServer.DebugLog("SIServerSync: ParseDataFromServer Field [" + key +"] invalid type [" + dataField.type +"] for [data]");
					} else {
						_data.Add(new SIServerDataSyncToken(key, dataField, tokField.str));
					}
				} else {
					// by default, is Namespace
					SIServer.DebugLog("SIServerSync: ParseDataFromServer is Namespace [" + j.ToString() + "]");
					_data.Add(new SIServerDataNamespace(key, j));
				}
			}
		}
	}
	
	
	/// <summary>
	/// Builds {"data":{name:value,...}}; a Flag "tutorial"=true and a MaxInteger "coins"=50 give
	/// {"data":{"tutorial":true,"coins":50}}. Versioned entries are wrapped as
	/// {"last_version":...,"data":...}, SyncToken entries as {"sync_token":...,"data":...}, and
	/// Namespace data is sent as is. Records of type Null are omitted.
	/// </summary>
	private IEnumerator StartSyncToServerRequest(List<SIServerData> dataList) {
		
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
		
		JSONObject syncdata = new JSONObject(JSONObject.Type.OBJECT);
		j.AddField("data", syncdata);
		
		foreach(SIServerData d in dataList) {
			if(d.type == SIServerData.Type.MaxInteger) {
				syncdata.AddField(d.name, d.intValue);
			} else if(d.type == SIServerData.Type.Flag) {
				syncdata.AddField(d.name, d.flagValue);
			} else if(d.type == SIServerData.Type.Versioned) {
				JSONObject versiondata = new JSONObject(JSONObject.Type.OBJECT);
				// Taken from the last fetched cache, or "0" if that name has no cached Versioned
				// record.
				string version = GetLastVersion(d.name);
				versiondata.AddField("last_version", version);
				versiondata.AddField("data", d.data);
				syncdata.AddField(d.name, versiondata);
			} else if(d.type == SIServerData.Type.SyncToken) {
				JSONObject tokendata = new JSONObject(JSONObject.Type.OBJECT);
				tokendata.AddField("sync_token", d.token);
				tokendata.AddField("data", d.data);
				syncdata.AddField(d.name, tokendata);
			} else if(d.type == SIServerData.Type.Namespace) {
				syncdata.AddField(d.name, d.data);
			}
		}
		
		string url = syncUrl;
		WWW www = this.MakeJsonPostWWW(url, "application/json; charset=utf-8", j);
		SIServer.DebugLog("SIServerSync: SyncToServer POST url [" + LoggableUrl(url) + "] data [" + j.ToString() + "]");
		yield return www;
		if (www.error != null) {
			SIServer.DebugLog("SIServerSync: SyncToServer POST Error [" + www.error + "]");
		} else {
			SIServer.DebugLog("SIServerSync: SyncToServer POST RESP data " + www.text);

			// The reply is parsed with the fetch rules, so it can replace the cache, but nothing
			// is reported to SIServer here.
			ParseDataFromServer(www.text);
		}
	}
	
	/// <summary>
	/// Returns the first cached Versioned record with this name.
	/// </summary>
	private string GetLastVersion(string name) {
		foreach(SIServerData d in _data) {
			if(d.isVersioned && d.name == name) {
				return d.version;
			}
		}
		return "0";
	}

	/// <summary>
	/// Starts from WWWForm's default headers and overrides Content-Type with the given value; the
	/// body is the JSON text converted to bytes.
	/// </summary>
	private WWW MakeJsonPostWWW(string url, string contentType, JSONObject j) {
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = new Dictionary<string, string>();
		foreach(KeyValuePair<string, string> entry in form.headers) {
			if(entry.Key.ToString() == "Content-Type") {
				headers[entry.Key.ToString()] = contentType;
			} else {
				headers[entry.Key.ToString()] = entry.Value.ToString();
			}
		}

		byte[] _data = System.Text.Encoding.ASCII.GetBytes(j.ToString());
		return new WWW(url, _data, headers);
	}

	/** Leaderboards **/

	private IEnumerator StartPublishLeaderboards(Dictionary<string, string> scores) {

		// The score key is the auth string, then "|" plus each score value in dictionary order,
		// then "|" and a fixed suffix. That string is hashed with SHA-1 and written as 40
		// lowercase hex characters without dashes. With auth "7:abc" and values "100","250", the
		// hashed input starts "7:abc|100|250|".
		string scoreKey = authToken;

		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
		foreach (KeyValuePair<string, string> pair in scores) {
			j.AddField(pair.Key, pair.Value);
			scoreKey += "|" + pair.Value;
		}
		scoreKey += "|SCORE_KEY_SALT_PLACEHOLDER";
		SHA1 sha = SHA1.Create();
		byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(scoreKey));
		string hashString = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
		j.AddField("score_key", hashString);

		if(!String.IsNullOrEmpty(m_facebookContacts)) {
			j.AddField("facebook_uids", m_facebookContacts);
		}
		
		string url = postScoreUrl;
		WWW www = this.MakeJsonPostWWW(url, "application/json", j);
		SIServer.DebugLog("SIServerSync<Leaderboards>: POST url [" + LoggableUrl(url) + "] data [" + j.ToString() + "]");
		yield return www;
		if (www.error != null) {
			SIServer.DebugLog("SIServerSync<Leaderboards>: POST Error [" + www.error + "]");
		} else {
			SIServer.DebugLog("SIServerSync<Leaderboards>: POST RESP data " + www.text);
			SIServer.Instance.ReportLeaderboardsPublished();
		}
	}

	private IEnumerator StartRefreshLeaderboardsFromContacts(string contacts, bool saveData) {
		// Since contacts.Length is read directly, a null argument throws inside the coroutine
		// rather than being treated as empty.
		if(contacts.Length == 0) {
			SIServer.DebugLog("SIServerSync<Leaderboards>: Contacts list is empty, not refreshing");
			yield break;
		}

		string url = scoresUrl + "&facebook_uids=" + contacts;
		WWW www = new WWW(url);
		SIServer.DebugLog("SIServerSync<Leaderboards>: Refresh GET url [" + LoggableUrl(url) + "]");
		yield return www;
		if (www.error != null) {
			SIServer.DebugLog("SIServerSync<Leaderboards>: Refresh GET Error [" + www.error + "]");
		} else {
			SIServer.DebugLog("SIServerSync<Leaderboards>: Refresh GET RESP data " + www.text);
			
			JSONObject json = new JSONObject(www.text);
			// Expects a JSON array of per-contact objects; if the reply is not an array, nothing
			// is reported, not even the refresh.
			if(json.type == JSONObject.Type.ARRAY) {
				List<JSONObject> list = json.list;
				foreach (JSONObject item in list) {
					if(item.HasField("facebook_uid")) {
						string facebookId = item["facebook_uid"].str;
						Dictionary<string, string> scores = new Dictionary<string, string>();
						// Every field other than facebook_uid counts as a score and is read as a
						// number, then turned into a string; a contact with no other fields is not
						// reported.
						for(int i=0; i<item.list.Count; i++) {
							string key = item.keys[i];
							if(key != "facebook_uid") {
								string value = item.list[i].n.ToString();
								scores.Add(key, value);
							}
						}
						if(scores.Count > 0) {
							SIServer.Instance.ReportContactLeaderboardLoaded(facebookId, scores);
						}
					}
				}
				// Sent once, after all contacts in the array have been reported, passing saveData
				// through unchanged.
				SIServer.Instance.ReportLeaderboardsRefreshed(saveData);
			}
		}
	}
}
