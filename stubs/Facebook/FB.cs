/*
 * Stand-in for the Facebook SDK (Facebook.Unity), written for this game's headless build from its
 * callers (SIAuthModule, SISyncModule, LifeForceScreen, QUAMEBEXDataContact, FacebookHelper). A sign-in stand-in:
 * Init calls back at once, nobody ever logs in (log-in answers cancelled, no access token), and the
 * Graph API and app requests answer an error.
 */
using System.Collections.Generic;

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

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get { return null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
	}

	public static class FB
	{
		const string NotLoggedIn = "Not logged in to Facebook";

		public static bool IsLoggedIn { get { return false; } }
		public static string AppId { get { return string.Empty; } }

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null) callback(new Result { Error = NotLoggedIn, RawResult = "{\"error\":\"" + NotLoggedIn + "\"}" });
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null) callback(new Result { Error = NotLoggedIn, Cancelled = true, RawResult = "{\"error\":\"" + NotLoggedIn + "\"}" });
		}
	}
}
