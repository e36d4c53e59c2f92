/*
 * Life force gifts between Facebook friends: the friend list and their photos, the requests
 * received (a friend asking for life force, or sending it), asking for and sending life force,
 * and honoring a received request. Every call answers through its static event, with the result
 * as sender and BaseEventArgs.IsAllOk telling whether it worked; without a Facebook login every
 * call answers not OK at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookHelper
{
	public enum FacebookMethod
	{
		AskFor,
		Send,
		Honor
	}

	public delegate void FacebookEventHandler(object sender, BaseEventArgs e);

	public static event FacebookEventHandler s_requestsReceived;
	public static event FacebookEventHandler s_askForReceived;
	public static event FacebookEventHandler s_sendReceived;
	public static event FacebookEventHandler s_honorReceived;
	public static event FacebookEventHandler s_friendsReceived;
	public static event FacebookEventHandler s_friendsPhotosReceived;

	public static List<HonorFriend> s_honorFriendsList = new List<HonorFriend>();

	private const string AskForPetition = "askfor";
	private const string SendPetition = "send";
	private const int PhotoSize = 100;

	private static List<Request> s_requests = new List<Request>();
	private static Dictionary<string, string> s_requestObjects = new Dictionary<string, string>();

	#region Friends
	public static void GetFriends()
	{
		if (!FB.IsLoggedIn)
		{
			Raise(s_friendsReceived, null, false);
			return;
		}

		FB.API("/me/friends?fields=id,name", HttpMethod.GET, result =>
		{
			if (result.Error != null)
			{
				Raise(s_friendsReceived, null, false);
				return;
			}

			List<Friend> friends = new List<Friend>();
			JSONObject data = new JSONObject(result.RawResult)["data"];
			if (data != null)
			{
				foreach (JSONObject user in data.list)
				{
					friends.Add(new Friend(user["id"].str, user["name"].str));
				}
			}
			Raise(s_friendsReceived, friends, true);
		});
	}

	/// <summary>
	/// The friends whose requests are pending, kept in s_honorFriendsList.
	/// </summary>
	public static void GetHonorFriends()
	{
		LoadRequests(ok =>
		{
			s_honorFriendsList = new List<HonorFriend>();
			foreach (Request request in s_requests)
			{
				HonorFriend honorFriend = new HonorFriend();
				honorFriend.Friend = request.From;
				honorFriend.Id_Request = request.Id;
				honorFriend.Petition = request.Petition;
				s_honorFriendsList.Add(honorFriend);
			}
			Raise(s_friendsReceived, ok ? s_honorFriendsList : null, ok);
		});
	}

	/// <summary>
	/// Downloads the friends' photos, then answers with the same list.
	/// </summary>
	public static IEnumerator FillFriendPhotoTextures(List<Friend> friends)
	{
		if (!FB.IsLoggedIn || friends == null)
		{
			Raise(s_friendsPhotosReceived, friends, false);
			yield break;
		}

		foreach (Friend friend in friends)
		{
			string url = null;
			bool answered = false;
			FB.API(friend.User.Id + "/picture?redirect=false&width=" + PhotoSize + "&height=" + PhotoSize, HttpMethod.GET, result =>
			{
				if (result.Error == null)
				{
					JSONObject data = new JSONObject(result.RawResult)["data"];
					if (data != null && data.HasField("url"))
					{
						url = data["url"].str;
					}
				}
				answered = true;
			});

			while (!answered)
			{
				yield return null;
			}

			if (!string.IsNullOrEmpty(url))
			{
				WWW photoRequest = new WWW(url);
				yield return photoRequest;
				if (photoRequest.error == null)
				{
					friend.Photo = new Texture2D(PhotoSize, PhotoSize);
					photoRequest.LoadImageIntoTexture(friend.Photo);
				}
			}
		}

		Raise(s_friendsPhotosReceived, friends, true);
	}
	#endregion

	#region Requests
	/// <summary>
	/// The life force requests received; answers with the list of Request.
	/// </summary>
	public static void GetRequests()
	{
		LoadRequests(ok => Raise(s_requestsReceived, ok ? s_requests : null, ok));
	}

	public static void AskForRequest(string title, string message, string[] to, string data, string objectId)
	{
		if (!FB.IsLoggedIn)
		{
			Raise(s_askForReceived, null, false);
			return;
		}

		FB.AppRequest(message, OGActionType.ASKFOR, objectId, to, string.IsNullOrEmpty(data) ? AskForPetition : data, title, result =>
		{
			Raise(s_askForReceived, result, result.Error == null && !result.Cancelled);
		});
	}

	public static void SendRequest(string title, string message, string[] to, string objectId)
	{
		if (!FB.IsLoggedIn)
		{
			Raise(s_sendReceived, null, false);
			return;
		}

		FB.AppRequest(message, OGActionType.SEND, objectId, to, SendPetition, title, result =>
		{
			Raise(s_sendReceived, result, result.Error == null && !result.Cancelled);
		});
	}

	/// <summary>
	/// Honors a received request: life force sent by the friend is added to the player's, and a
	/// friend asking for it is sent one. The request is then removed and the requests reloaded.
	/// </summary>
	public static void HonorRequest(string requestId)
	{
		Request request = s_requests.Find(r => r.Id == requestId);
		if (!FB.IsLoggedIn || request == null)
		{
			Raise(s_honorReceived, requestId, false);
			return;
		}

		if (request.Petition == SendPetition)
		{
			GameDataManager gameDataManager = GameLogic.GetInstance().gameDataManager;
			gameDataManager.SetLifeCurrency(1);
			gameDataManager.SaveData();
		}
		else if (request.Petition == AskForPetition && s_requestObjects.ContainsKey(requestId))
		{
			LocalizationManager localization = LocalizationManager.GetInstance();
			SendRequest(localization.GetText("SendLifeForceTitle"), localization.GetText("SendLifeForceMessage"), new string[] { request.From.User.Id }, s_requestObjects[requestId]);
		}

		FB.API(requestId, HttpMethod.DELETE, result =>
		{
			Raise(s_honorReceived, requestId, result.Error == null);
			GetRequests();
		});
	}

	private static void LoadRequests(System.Action<bool> done)
	{
		if (!FB.IsLoggedIn)
		{
			done(false);
			return;
		}

		FB.API("/me/apprequests?fields=id,from,data,message,object", HttpMethod.GET, result =>
		{
			if (result.Error != null)
			{
				done(false);
				return;
			}

			s_requests = new List<Request>();
			s_requestObjects.Clear();
			JSONObject data = new JSONObject(result.RawResult)["data"];
			if (data != null)
			{
				foreach (JSONObject item in data.list)
				{
					if (!item.HasField("from"))
					{
						continue;
					}
					Request request = new Request();
					request.Id = item["id"].str;
					request.From = new Friend(item["from"]["id"].str, item["from"]["name"].str);
					request.Petition = item.HasField("data") ? item["data"].str : string.Empty;
					request.Message = item.HasField("message") ? item["message"].str : string.Empty;
					s_requests.Add(request);
					if (item.HasField("object") && item["object"].HasField("id"))
					{
						s_requestObjects[request.Id] = item["object"]["id"].str;
					}
				}
			}
			done(true);
		});
	}
	#endregion

	private static void Raise(FacebookEventHandler handler, object result, bool isAllOk)
	{
		if (handler != null)
		{
			handler(result, new BaseEventArgs(isAllOk));
		}
	}
}
