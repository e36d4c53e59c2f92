/*
 * Signs the device and player in to the backend and keeps the returned user id and token for later
 * requests. Authenticate is a coroutine run by the connector object. It builds a form from bundle
 * and device info, a hash-derived key and the social token, posts it with retries, and on success
 * parses id and authentication_token from the JSON reply. The authenticating flag stays true for
 * the whole attempt, and the connector polls it so attempts do not overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

// not derived from MonoBehaviour
// child of SIServer singleton

public class SIServerAuth
{

	// internal
	private bool		_authenticating		= false;
	private bool		_authenticated		= false;
	private int			_authId;
	private string		_facebookToken;
	private string		_authToken;

	// public API-----------------------------------------------------------------------------------------------

	public bool authenticating {
		get {
			return _authenticating;
		}
	}
	public bool authenticated {
		get {
			return _authenticated;
		}
	}
	public int authId {
		get {
			return _authId;
		}
	}
	public string facebookToken {
		get {
			return _facebookToken;
		}
	}
	public string authToken {
		get {
			return _authToken;
		}
	}

	/// <summary>
	/// Derives the request key by wrapping the device uuid in fixed text, SHA-1 hashing its UTF-8
	/// bytes, and writing the 20 hash bytes as 40 lowercase hex characters; x2 gives two digits per
	/// byte, so 10 becomes 0a.
	/// </summary>
	private string MakeAuthKey( string uuid )
	{
		string cryptoKey = ";;" + uuid + "//AUTH_KEY_SALT_PLACEHOLDER";
		var sha1 = System.Security.Cryptography.SHA1.Create();
		var hashBytes = sha1.ComputeHash( Encoding.UTF8.GetBytes( cryptoKey ) );
		var sb = new System.Text.StringBuilder();
		for( int i = 0 ; i < hashBytes.Length ; i++ ) {
			sb.Append( hashBytes[i].ToString( "x2" ) );
		}
		return sb.ToString();
	}

	public IEnumerator Authenticate( string facebookToken )
	{
		// Set before the first yield, so a caller polling authenticating sees the attempt at once;
		// every exit path below clears it.
		_authenticating = true;
		_facebookToken = facebookToken;

		string url = SIServer.baseUrl + "/users.json";
		string uuid = SIServerBundleInfo.uuid;
		string authKey = MakeAuthKey( uuid );
		string bundleId = SIServerBundleInfo.bundleId;
		string bundleVersion = SIServerBundleInfo.bundleVersion;
		string platform = SIServerBundleInfo.platform;
		string country = SIServerBundleInfo.countryCode;
		string language = SIServerBundleInfo.languageCode;
		string timezone = SIServerBundleInfo.timezone;
		string apn = SIServerBundleInfo.apnToken;
		string gcm = SIServerBundleInfo.gcmToken;
		string adm = SIServerBundleInfo.admToken;

		SIServer.DebugLog( "SIServerAuth: Auth uuid [" + uuid + "] platform [" + platform + "] id [" + bundleId + "] ver [" + bundleVersion + "] lang [" + language + "] country [" + country + "] timezone [" + timezone + "]" );
		// Only whether a social token was given is logged, never the token itself.
		SIServer.DebugLog( "SIServerAuth: Auth tokens facebook [" + ( string.IsNullOrEmpty( facebookToken ) ? "" : "***" ) + "] apn [" + apn + "] gcm [" + gcm + "] adm [" + adm + "]");

		WWWForm form = new WWWForm();
		form.AddField( "key", authKey );
		form.AddField( "device[uuid]", uuid );
		form.AddField( "game_bundle_id", bundleId );
		form.AddField( "app_version", bundleVersion );
		form.AddField( "platform", platform );
		form.AddField( "country_code", country );
		form.AddField( "language", language );
		form.AddField( "timezone", timezone );
		form.AddField( "facebook_access_token", facebookToken );
		// Push tokens are optional and are added only when present.
		if( !string.IsNullOrEmpty( apn ) ) { form.AddField( "device[apn_token]", apn ); }
		if( !string.IsNullOrEmpty( gcm ) ) { form.AddField( "device[gcm_token]", gcm ); }
		if( !string.IsNullOrEmpty( adm ) ) { form.AddField( "device[adm_token]", adm ); }

		WWW www = null;

		// wait www or retry
		float	retrySeconds = 60F;
		int		retryTimes = 5;
		while( retryTimes > 0 ) {
			SIServer.DebugLog( "SIServerAuth: Authenticating..." );
			www = new WWW( url, form );
			yield return www;
			if( www.error == null ) {
				break;
			} else {
				SIServer.DebugLog( "SIServerAuth: Authentication Error [" + www.error + "] Retry in " + retrySeconds + " seconds, " + retryTimes + " more times..." );
				yield return new WaitForSeconds( retrySeconds );
				retryTimes--;
			}
		}

		// check if we finally failed
		if( www.error != null ) {
			SIServer.DebugLog( "SIServerAuth: Not authenticated! Giving up." );
			_authenticating = false;
			yield break;
		}

		// It worked!
		SIServer.DebugLog( "SIServerAuth: Auth Ok!" );
		JSONObject j = new JSONObject( www.text );

		_authenticating = false;
		_authenticated = true;
		// The id arrives as a JSON number stored as a float and is cast to int; authenticated is
		// set true only here and is never reset in this class.
		_authId = (int)j["id"].n;
		_authToken = (string)j["authentication_token"].str;

		SIServer.DebugLog( "SIServerAuth: Authenticated id [" + _authId + "]" );
	}
}
