/*
 * Stand-in for the Facebook SDK (Facebook.Unity), written for this game's headless build from its
 * callers (SIAuthModule, SISyncModule, LifeForceScreen, QUAMEBEXDataContact, FacebookHelper). A sign-in stand-in:
 * the log-in (Soomla Profile's, Profile.cs) signs in the local player (LocalPlayer.cs: GAME_PLAYER_ID,
 * GAME_PLAYER_NAME) for this launch, and the access token is the player's id, which the backend stand-in,
 * having no Facebook to ask, takes as the Facebook id. The Graph API answers from what the stand-in holds:
 * no friends and no requests; other queries (pictures) answer an error. App requests reach nobody:
 * printed, and answered cancelled. Signed out, every call answers an error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, DELETE }
	public enum OGActionType { SEND, ASKFOR }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult { }

	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }

		public static Result Failed(string error)
		{
			return new Result { Error = error, RawResult = "{\"error\":\"" + error + "\"}" };
		}
	}

	public class AccessToken
	{
		// the signed-in player's, null when signed out (Soomla Profile's log-in and log-out set it)
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB
	{
		const string NotLoggedIn = "Not logged in to Facebook";

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		public static string AppId { get { return string.Empty; } }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (callback == null)
				return;
			if (!IsLoggedIn)
				callback(Result.Failed(NotLoggedIn));
			else if (method == HttpMethod.GET && (query.StartsWith("/me/friends") || query.StartsWith("/me/apprequests")))
				callback(new Result { RawResult = "{\"data\":[]}" });
			else
				callback(Result.Failed("Nothing here answers " + method + " " + query));
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (!IsLoggedIn)
			{
				if (callback != null) callback(Result.Failed(NotLoggedIn));
				return;
			}
			Debug.Log("FB: " + actionType + " request \"" + title + "\" to [" + string.Join(",", to ?? new string[0]) + "]: no friends here, cancelled");
			if (callback != null) callback(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
		}
	}
}
