/*
 * Stand-in for the game's backend, written for this game's headless build from what SIServer,
 * SIServerAuth and SIServerData send and read. A small HTTP server on 127.0.0.1 keeps everything in
 * memory:
 *   POST /users.json                         form (device[uuid], facebook_access_token, ...) -> {"id":n,"authentication_token":"..."}
 *   GET  /games/{bundle}/synced_data.json    -> {"data":{...}} the user's kept data
 *   POST /games/{bundle}/synced_data.json    {"data":{key:value}} -> {"data":{...}} after keeping it
 *   POST /games/{bundle}/post_score.json     {"<score>":"<value>",...,"score_key":"...","facebook_uids":"..."} -> {"ok":true}
 *   GET  /games/{bundle}/leaderboard.json    ?facebook_uids=a,b -> [{"facebook_uid":"a","<score>":n,...}]
 * Every /games/ call needs auth_token=<id>:<token> as /users.json gave it, else 401.
 * Kept data by kind: a number keeps the highest value, a bool its last value, {"last_version","data"}
 * is versioned (taken when last_version is the kept version, which then goes up by one; a stale one
 * is refused and the kept data answered back), anything else is kept as sent.
 * The stand-in has no Facebook to ask whose access token it is given, so the token's text stands
 * for the player's facebook uid on the leaderboards (the Facebook stand-in's token is the player's id).
 * Each request is printed: method, path and status.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace GameServer
{
	public class BackendServer
	{
		class User
		{
			public int id;
			public string token;
			public string facebookUid;
			public JsonObject data = new JsonObject();
			public Dictionary<string, double> scores = new Dictionary<string, double>();
		}

		// Plain text stays as it is in the answers (no \u003C for '<'): only what JSON needs is escaped.
		static readonly System.Text.Json.JsonSerializerOptions s_json = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		HttpListener m_listener;
		readonly object m_lock = new object();
		readonly Dictionary<string, User> m_usersByUuid = new Dictionary<string, User>();
		readonly Dictionary<int, User> m_users = new Dictionary<int, User>();

		public string Url { get; private set; }

		public static BackendServer Start()
		{
			for (int attempt = 0; ; attempt++)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var server = new BackendServer();
				server.m_listener = new HttpListener();
				server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try { server.m_listener.Start(); }
				catch (HttpListenerException) { if (attempt < 5) continue; throw; }
				server.Url = "http://127.0.0.1:" + port;
				server.m_listener.BeginGetContext(server.OnContext, null);
				return server;
			}
		}

		public void Stop()
		{
			if (m_listener == null) return;
			m_listener.Close();
			m_listener = null;
		}

		void OnContext(IAsyncResult ar)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.EndGetContext(ar);
				m_listener.BeginGetContext(OnContext, null);
			}
			catch (Exception) { return; }	// stopped
			int status = 200;
			string answer;
			try
			{
				string body;
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				lock (m_lock) answer = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.QueryString, body, out status);
			}
			catch (Exception e)
			{
				status = 400;
				answer = Error(e.Message);
			}
			Console.WriteLine("[backend] " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + ": " + status);
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		string Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status)
		{
			status = 200;
			if (method == "POST" && path == "/users.json")
				return SignIn(HttpUtility.ParseQueryString(body));

			string[] parts = path.Trim('/').Split('/');
			if (parts.Length != 3 || parts[0] != "games")
			{
				status = 404;
				return Error("not found");
			}
			User user = null;
			string[] auth = (query["auth_token"] ?? "").Split(':');
			if (auth.Length == 2 && int.TryParse(auth[0], out int id) && m_users.TryGetValue(id, out user) && user.token != auth[1])
				user = null;
			if (user == null)
			{
				status = 401;
				return Error("bad auth_token");
			}

			switch (method + " " + parts[2])
			{
				case "GET synced_data.json":
					return new JsonObject { ["data"] = user.data.DeepClone() }.ToJsonString(s_json);
				case "POST synced_data.json":
					KeepData(user, (JsonObject)JsonNode.Parse(body)["data"]);
					return new JsonObject { ["data"] = user.data.DeepClone() }.ToJsonString(s_json);
				case "POST post_score.json":
					foreach (var field in JsonNode.Parse(body).AsObject())
						if (field.Key != "score_key" && field.Key != "facebook_uids")
							user.scores[field.Key] = double.Parse(field.Value.ToString(), CultureInfo.InvariantCulture);
					return "{\"ok\":true}";
				case "GET leaderboard.json":
					var board = new JsonArray();
					var uids = new HashSet<string>((query["facebook_uids"] ?? "").Split(','));
					foreach (User u in m_users.Values)
					{
						if (u.facebookUid == null || !uids.Contains(u.facebookUid) || u.scores.Count == 0) continue;
						var row = new JsonObject { ["facebook_uid"] = u.facebookUid };
						foreach (var score in u.scores) row[score.Key] = score.Value;
						board.Add(row);
					}
					return board.ToJsonString(s_json);
			}
			status = 404;
			return Error("not found");
		}

		string SignIn(System.Collections.Specialized.NameValueCollection form)
		{
			string uuid = form["device[uuid]"];
			if (string.IsNullOrEmpty(uuid)) throw new InvalidDataException("device[uuid] missing");
			// the player is the Facebook account when one signs in (the same player on another device), else the device
			string facebookToken = form["facebook_access_token"];
			User user = null;
			if (!string.IsNullOrEmpty(facebookToken))
				user = m_users.Values.FirstOrDefault(u => u.facebookUid == facebookToken);
			if (user == null && !m_usersByUuid.TryGetValue(uuid, out user))
			{
				user = new User { id = m_users.Count + 1, token = Guid.NewGuid().ToString("N") };
				m_users[user.id] = user;
			}
			m_usersByUuid[uuid] = user;
			if (!string.IsNullOrEmpty(facebookToken)) user.facebookUid = facebookToken;
			return new JsonObject { ["id"] = user.id, ["authentication_token"] = user.token }.ToJsonString(s_json);
		}

		static void KeepData(User user, JsonObject posted)
		{
			foreach (var field in posted)
			{
				JsonNode value = field.Value;
				JsonNode kept = user.data[field.Key];
				if (value is JsonValue v && v.TryGetValue(out double number))
				{
					if (kept is JsonValue k && k.TryGetValue(out double keptNumber) && keptNumber >= number) continue;
					user.data[field.Key] = number;
				}
				else if (value is JsonObject o && o.ContainsKey("last_version") && o.ContainsKey("data"))
				{
					string keptVersion = kept is JsonObject ko && ko["version"] != null ? ko["version"].ToString() : "0";
					if (o["last_version"]?.ToString() != keptVersion) continue;	// stale: the kept data is answered back
					int next = int.Parse(keptVersion, CultureInfo.InvariantCulture) + 1;
					user.data[field.Key] = new JsonObject { ["data"] = o["data"].DeepClone(), ["version"] = next.ToString(CultureInfo.InvariantCulture) };
				}
				else
					user.data[field.Key] = value?.DeepClone();
			}
		}

		static string Error(string message)
		{
			return new JsonObject { ["error"] = message }.ToJsonString(s_json);
		}
	}
}
