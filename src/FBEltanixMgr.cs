/*
 * Links the game to Facebook sign-in and to the game server. Once a session is open, LoadAccount
 * runs its steps in order: the user's profile fills AccountMgr's user account, then the friends
 * list fills its friend accounts, then progress is posted to the game server, then pending app
 * requests are kept in a static dictionary. The static fields carry state across scenes: the
 * config, the kept requests, the open request HUD, and instance, the last component whose Start
 * ran. ConnectToFacebook needs instance to run the load after a login. RequestUpdated fires with
 * the count each time the requests are reloaded or one is deleted.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Prime31;

/// <summary>
/// Facebook session, friends and requests for the map: LevelSelectManager puts it on "FBEltanixMgrCustom", and
/// its Start loads the account when a session is open.
/// </summary>
public class FBEltanixMgr : MonoBehaviour {

	public static event EventHandler RequestUpdated;

	private static FBEltanixMgrConfig config = new FBEltanixMgrConfigCustom();
	private static Dictionary<string, FBAppRequestData> dicRequests = new Dictionary<string, FBAppRequestData>();
	private static AppRequest spinRequest;
	/// <summary>
	/// This is null until some component's Start has run. Before that, a login through
	/// ConnectToFacebook loads no account.
	/// </summary>
	private static FBEltanixMgr instance;

	public static FBEltanixMgrConfig GetConfig() {
		return config;
	}

	/// <summary>
	/// Gives 32 lowercase hex digits, two per hash byte. This matches the form that GameServer
	/// compares the hash field with.
	/// </summary>
	public static string Md5(string str) {
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
			sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	public static void OnFBInitOnly() {
		Debug.Log("Facebook Init Done");
	}

	public static bool isConnected() {
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// This and isConnected both report only FB.IsLoggedIn, so they always agree.
	/// </summary>
	public static bool isFacebookLinked() {
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// After a login the map's manager, when there is one, loads the account as it does in Start.
	/// </summary>
	public static void ConnectToFacebook(FacebookDelegate callback) {
		// The caller's callback runs first. The account load then starts only for a successful
		// login and only when a manager instance exists.
		FB.Login("email,user_friends", delegate(FBResult result) {
			if (callback != null)
				callback(result);
			if (FB.IsLoggedIn && instance != null)
				instance.StartCoroutine(instance.LoadAccount());
		});
	}

	public static void DisconnectToFacebook() {
		FB.Logout();
		// The friend accounts are cleared only once AccountMgr has been initialised, since
		// LoadAccount is what calls AccountMgr.Init.
		SavedProperties.SetPlayerUsingFacebook(false);
		if (AccountMgr.isInitialized())
			AccountMgr.GetFriendsAccount().Clear();
	}

	public static void SendRequest(string title, string message, string data, FacebookDelegate callback) {
		FB.AppRequest(message, null, data, title, callback);
	}

	public static void SendRequest(string to, string title, string message, string data, FacebookDelegate callback) {
		FB.AppRequest(message, new string[] { to }, data, title, callback);
	}

	public static void SendRequest(List<string> to, string title, string message, string data, FacebookDelegate callback) {
		FB.AppRequest(message, to.ToArray(), data, title, callback);
	}

	/// <summary>
	/// As an iterator this does nothing until it is run, for example by StartCoroutine. The local
	/// entry is removed and the event raised once any answer arrives, whatever its result.
	/// </summary>
	public static IEnumerator DeleteRequest(string id) {
		bool done = false;
		FB.API("/" + id, HttpMethod.DELETE, delegate(FBResult result) { done = true; });
		while (!done)
			yield return null;
		dicRequests.Remove(id);
		RaiseRequestUpdated();
	}

	static void RaiseRequestUpdated() {
		if (RequestUpdated != null)
			RequestUpdated(null, dicRequests.Count);
	}

	public static void ShowRequest() {
		spinRequest = ((GameObject)Instantiate(Resources.Load("HUD/AppRequest"))).GetComponent<AppRequest>();
		// The HUD gets a copy, so later reloads or deletions in dicRequests do not change the list
		// it shows.
		spinRequest.InitRequest(new Dictionary<string, FBAppRequestData>(dicRequests));
	}

	public static AppRequest GetSpinRequest() {
		return spinRequest;
	}

	void Start () {
		instance = this;
		if (FB.IsLoggedIn)
			StartCoroutine(LoadAccount());
	}

	/// <summary>
	/// Asks the service, then waits for its answer on a later frame.
	/// </summary>
	IEnumerator Graph(string query, List<Dictionary<string, object>> answer) {
		// The answer list is the output, since an iterator cannot have out parameters. Nothing is
		// added on an error, an empty text or JSON that doesn't parse, so callers test Count.
		bool done = false;
		FB.API(query, HttpMethod.GET, delegate(FBResult result) {
			if (result.Error == null && result.Text != null) {
				Dictionary<string, object> dic = result.Text.dictionaryFromJson();
				if (dic != null)
					answer.Add(dic);
			}
			done = true;
		});
		while (!done)
			yield return null;
	}

	IEnumerator LoadAccount() {
		AccountMgr.Init();
		FBUserAccount user = AccountMgr.GetUserAccount();

		List<Dictionary<string, object>> answer = new List<Dictionary<string, object>>();
		yield return StartCoroutine(Graph("/me?fields=id,name,email,gender,picture", answer));
		// When /me gives nothing, the load stops there: friends, progress and requests are not
		// loaded, and RequestUpdated is not raised.
		if (answer.Count == 0)
			yield break;
		user.SetId(answer[0]["id"].ToString());
		user.SetName(answer[0]["name"].ToString());
		user.SetEmail(answer[0].ContainsKey("email") ? answer[0]["email"].ToString() : "");
		// Gender becomes 1 only for "female" and 0 for anything else or when it is missing. A
		// missing email becomes the empty string.
		user.SetGender(answer[0].ContainsKey("gender") && answer[0]["gender"].ToString() == "female" ? 1 : 0);
		user.SetTextureLink(GetPictureLink(answer[0]));
		StartCoroutine(user.UpdateTexture());

		answer.Clear();
		yield return StartCoroutine(Graph("/me/friends?fields=id,name,installed,picture", answer));
		if (answer.Count > 0 && answer[0].ContainsKey("data")) {
			foreach (object o in (List<object>)answer[0]["data"]) {
				Dictionary<string, object> data = (Dictionary<string, object>)o;
				string id = data["id"].ToString();
				// Friends are reused by id and created when new. Accounts already held but absent
				// from this answer stay as they were.
				FBFriendAccount friend = AccountMgr.GetFriendAccount(id);
				if (friend == null)
					friend = AccountMgr.CreateNewFriendAccount(id);
				friend.SetId(id);
				friend.SetName(data["name"].ToString());
				friend.SetInstalled(data.ContainsKey("installed") && (bool)data["installed"]);
				friend.SetTextureLink(GetPictureLink(data));
				StartCoroutine(friend.UpdateTexture());
			}
		}

		// Progress is awaited before the requests are read because it creates friend portraits,
		// and the portrait check on each request below needs them.
		yield return StartCoroutine(LoadProgress(user));

		answer.Clear();
		yield return StartCoroutine(Graph("/me/apprequests", answer));
		dicRequests.Clear();
		if (answer.Count > 0 && answer[0].ContainsKey("data")) {
			foreach (object o in (List<object>)answer[0]["data"]) {
				Dictionary<string, object> data = (Dictionary<string, object>)o;
				FBAppRequestData request = new FBAppRequestData();
				request.SetIdRequest(data["id"].ToString());
				request.SetIdFrom(((Dictionary<string, object>)data["from"])["id"].ToString());
				request.SetIdTo(user.GetId());
				request.SetRequestType(data.ContainsKey("data") && data["data"] != null ? data["data"].ToString() : "");
				// FBAppRequestVisual and AppRequestSpin need a known type and the sender's portrait.
				FBFriendAccount sender = AccountMgr.GetFriendAccount(request.GetIdFrom());
				// A request is kept only when its type is known and its sender is a loaded friend
				// with a portrait. Others are dropped, and the dictionary is cleared first, so
				// each load replaces the whole set.
				if (request.GetRequestType() != FBAppRequestData.FBRequestType.UNKNOWN
				    && sender != null && sender.GetPortrait() != null)
					dicRequests[request.GetIdRequest()] = request;
			}
		}
		RaiseRequestUpdated();
	}

	string GetPictureLink(Dictionary<string, object> data) {
		if (data.ContainsKey("picture")) {
			Dictionary<string, object> picture = data["picture"] as Dictionary<string, object>;
			if (picture != null && picture.ContainsKey("data"))
				return ((Dictionary<string, object>)picture["data"])["url"].ToString();
		}
		// Used when the profile has no picture.data.url.
		return GetConfig().GetDefaultAvatarURL();
	}

	/// <summary>
	/// The game server's progress for the user and the friends who have the game: each friend's portrait
	/// goes to their level, and the user's save is synchronised, or created on a first sign-in.
	/// </summary>
	IEnumerator LoadProgress(FBUserAccount user) {
		WWWForm form = new WWWForm();
		// The user's id goes first. GameServer takes the first id[] as the user whose hash it
		// checks, and the friends who have the game follow.
		form.AddField("id[]", user.GetId());
		foreach (KeyValuePair<string, FBFriendAccount> entry in AccountMgr.GetFriendsAccount()) {
			if (entry.Value.isAppInstalled())
				form.AddField("id[]", entry.Key);
		}
		form.AddField("hash", Md5(user.GetId() + GetConfig().GetSecretKey()));

		WWW www = new WWW(GetConfig().GetProgressRequestURL(), form);
		// The request is polled every quarter second instead of every frame.
		while (!www.isDone)
			yield return new WaitForSeconds(0.25f);

		// Either a transport error or a body that is not JSON ends the load here. In that case no
		// friend portraits are made and the user's save is neither synchronised nor created.
		Dictionary<string, object> data = www.error == null ? www.text.dictionaryFromJson() : null;
		if (data == null) {
			Debug.Log("Progress request failed: " + www.error);
			yield break;
		}

		foreach (KeyValuePair<string, FBFriendAccount> entry in AccountMgr.GetFriendsAccount()) {
			if (entry.Value.isAppInstalled() && data.ContainsKey(entry.Key)) {
				entry.Value.SetData((Dictionary<string, object>)data[entry.Key]);
				entry.Value.CreatePortrait();
			}
		}
		PortraitMgr.RecreateAllLevelPortraits();

		// The user's id is missing when the server has no save for it. GameServer, for example,
		// returns only ids with a stored player, so a first sign-in falls to CreateNewProfile.
		if (data.ContainsKey(user.GetId()))
			UndestroyableGameObject.GetUndestroyableGameObject().StartCoroutine(user.CloudUpdate((Dictionary<string, object>)data[user.GetId()]));
		else
			UndestroyableGameObject.GetUndestroyableGameObject().StartCoroutine(user.CreateNewProfile());
	}
}
