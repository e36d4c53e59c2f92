/*
 * Keeps one connector object alive across scene loads. It owns an auth component and a sync
 * component and passes the public calls on to them. Authenticate runs as a coroutine: it waits
 * until no earlier authentication or sync is running, then authenticates and asks sync for a login
 * sync. The components report back through the Report methods, which log and raise the static
 * events. DebugLog sends messages to a subscriber when one is attached, and otherwise to Unity's
 * console.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SIServer : MonoBehaviour
{

	// components
	public SIServerAuth auth;
	public SIServerSync sync;

	// config
	public static bool debugLogEnabled = true;

	// constants
	public static string productionServerUrl = "https://app.game-backend.example";
	public static string stagingServerUrl = "http://staging.game-backend.example";

	// internal
	private static SIServer _instance;

	// public API -----------------------------------------------------------------------------------------------

	public delegate void _DebugLogEvent( object message );
	public static event _DebugLogEvent DebugLogDelegate;
	/// <summary>
	/// These events start with an empty delegate, so the Report methods can raise them without a
	/// null check; DebugLogDelegate has no such default and is checked in DebugLog instead.
	/// </summary>
	public static event Action<List<SIServerData>,bool> OnSynchedFromServerEvent = delegate{};
	public static event Action<string,Dictionary<string,string>> OnContactLeaderboardLoaded = delegate{};
	public static event Action<bool> OnLeaderboardsRefreshed = delegate{};
	public static event Action OnLeaderboardsPublished = delegate{};

	public static string baseUrl {
		get {
			// Debug builds use the staging server and release builds use production; auth builds
			// its request URL from this.
			return Debug.isDebugBuild ? stagingServerUrl : productionServerUrl;
		}
	}

	public static SIServer Instance {
		get {
			return _instance;
		}
	}

	void Awake()
	{
		// Only the first instance survives scene loads, and later copies destroy their own
		// GameObject, so auth and sync are created once; Instance stays null until the first Awake
		// runs.
		if( _instance == null ) {

			// instanciate the singleton and make it stick around
			_instance = this;
			DontDestroyOnLoad(gameObject);

			// create the components
			auth = new SIServerAuth();
			sync = new SIServerSync();

		} else {

			// destroy me
			Destroy(gameObject);
		}

		DebugLog( ">>> SIServer: Server url [" + baseUrl + "]" );
		DebugLog( ">>> SIServer: Bundle version [" + SIServerBundleInfo.bundleVersion + "] build [" + SIServerBundleInfo.buildVersion + "]" );
	}

	public void Authenticate( string facebookToken )
	{
		StartCoroutine( AuthenticateAndSync( facebookToken ) );
	}

	IEnumerator AuthenticateAndSync( string facebookToken )
	{
		// Polls every 10 seconds so that two authentications, or an authentication and a sync,
		// never overlap; both flags are read from the components themselves.
		while( auth.authenticating || sync.synching ) {
			DebugLog( ">>> SIServer: AuthenticateAndSync waiting for previous attempt to finish. authenticating=[" + auth.authenticating + "] synching=[" + sync.synching + "]" );
			yield return new WaitForSeconds( 10F );
		}

		yield return StartCoroutine( auth.Authenticate( facebookToken ) );
		// Passing true here and false in SyncFromServer tells sync whether this is the login sync.
		sync.SyncFromServer( true );
	}

	public void SyncFromServer()
	{
		sync.SyncFromServer( false );
	}

	public void SyncToServer( SIServerData data )
	{
		sync.SyncToServer( new List<SIServerData>{ data } );
	}

	public void SyncToServer( List<SIServerData> dataList )
	{
		sync.SyncToServer( dataList );
	}

	public void EraseVersionedData( string key )
	{
		// Erasing pushes a new versioned entry whose data is an empty JSON object, sent through
		// the same upload path as any other data.
		JSONObject emptyData = new JSONObject( JSONObject.Type.OBJECT );
		SIServerDataVersioned newVersion = new SIServerDataVersioned( key, emptyData, null );
		SyncToServer( newVersion );
	}

	public void PublishLeaderboards( Dictionary<string,string> scores )
	{
		sync.PublishLeaderboards( scores );
	}

	public void RefreshLeaderboardsFromFacebookContacts( string contacts, bool saveData )
	{
		sync.RefreshLeaderboardsFromContacts( contacts, saveData );
	}

	/// <summary>
	/// SIServerAuth is not a MonoBehaviour and cannot start coroutines itself, so components run
	/// them on this singleton through this method.
	/// </summary>
	public Coroutine StartChildCoroutine( IEnumerator coroutineMethod )
	{
		return StartCoroutine( coroutineMethod );
	}

	// debug helper

	public static void JSONObjectDump( JSONObject obj, int depth = 0 )
	{
		// Walks the tree depth first, logging each key or index before recursing with depth + 1,
		// while leaves log their value; for {"a":[1]} it logs key a at depth 0, Array[0] at depth
		// 1, then number = [1] at depth 2.
		switch( obj.type ) {

		case JSONObject.Type.OBJECT:
			for( int i = 0; i < obj.list.Count; i++ ) {
				// For object nodes, keys[i] names the child stored at list[i].
				string key = (string)obj.keys[i];
				DebugLog( "JSONObjectDump (" + depth + ") object[" + i + "] key [" + key + "]..." );
				JSONObject o = (JSONObject)obj.list[i];
				JSONObjectDump( o, depth + 1 );
			}
			break;

		case JSONObject.Type.ARRAY:
			for( int i = 0 ; i < obj.list.Count ; i++ ) {
				DebugLog( "JSONObjectDump (" + depth + ") Array[" + i + "]..." );
				JSONObject o = (JSONObject)obj.list[i];
				JSONObjectDump( o, depth + 1 );
			}
			break;
		
		case JSONObject.Type.STRING:
			DebugLog( "JSONObjectDump (" + depth + ") string = [" + obj.str + "]" );
			break;
		
		case JSONObject.Type.NUMBER:
			DebugLog( "JSONObjectDump (" + depth + ") number = [" + obj.n + "]" );
			break;
		
		case JSONObject.Type.BOOL:
			DebugLog( "JSONObjectDump (" + depth + ") bool = [" + obj.b + "]" );
			break;
		
		case JSONObject.Type.NULL:
			DebugLog( "JSONObjectDump (" + depth + ") NULL" );
			break;
		}
	}

	// SI Thing to support proper Debug prints
	public static void DebugLog( object message )
	{
		// With debugLogEnabled false nothing is logged, not even to a subscriber; a subscriber
		// replaces the console output rather than adding to it.
		if( debugLogEnabled ) {
			if( DebugLogDelegate != null ) {
				DebugLogDelegate( message );
			} else {
				UnityEngine.Debug.Log( message );
			}
		}
	}

	// Call backs from components
	// (do not use them outside the context of SIServer)

	public void ReportSynchedFromServer( List<SIServerData> dataList, bool login )
	{
		DebugLog( ">>> SIServer: ReportSynchedFromServer(login=" + login + ")" );
		// Raised for both the login sync and manual syncs, and the login flag tells listeners
		// which kind it was.
		OnSynchedFromServerEvent( dataList, login );
	}

	public void ReportContactLeaderboardLoaded( string facebookId, Dictionary<string,string> scores )
	{
		DebugLog( ">>> SIServer: ReportContactLeaderboardLoaded(facebookId="+facebookId+")" );
		OnContactLeaderboardLoaded( facebookId, scores );
	}

	public void ReportLeaderboardsRefreshed( bool saveData )
	{
		DebugLog( ">>> SIServer: ReportLeaderboardsRefreshed(saveData="+saveData+")" );
		OnLeaderboardsRefreshed( saveData );
	}

	public void ReportLeaderboardsPublished()
	{
		DebugLog( ">>> SIServer: ReportLeaderboardsPublished()" );
		OnLeaderboardsPublished();
	}
}
