// Stand-in for the Facebook SDK (a sign-in and social service): FB, FBResult and the loader types that
// src/Facebook/IOSFacebookLoader.cs names. IOSFacebook serves every call from the account file that
// FB_STANDIN_FILE names (see accounts.sample.json beside this file): who is signed in on this device, the users
// and the pending requests. Sent and deleted requests are written back. No file: a login is cancelled.
// Every answer comes on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Facebook;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);
public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public sealed class FB
{
	internal static IFacebook facebook;
	internal static InitDelegate onInitComplete;

	/// <summary>Starts the loader, whose fb then serves every call, and calls back once it is ready.</summary>
	public static void Init(InitDelegate onInitComplete)
	{
		FB.onInitComplete = onInitComplete;
		var loader = new GameObject("FacebookLoader");
		UnityEngine.Object.DontDestroyOnLoad(loader);
		loader.AddComponent<IOSFacebookLoader>();
	}

	public static bool IsLoggedIn { get { return facebook != null && facebook.IsLoggedIn; } }
	public static string UserId { get { return facebook != null ? facebook.UserId : ""; } }
	public static void Login(string scope, FacebookDelegate callback) { Facebook().Login(scope, callback); }
	public static void Logout() { Facebook().Logout(); }
	public static void API(string query, HttpMethod method, FacebookDelegate callback) { Facebook().API(query, method, callback); }
	public static void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
	{
		Facebook().AppRequest(message, to, data, title, callback);
	}

	static IFacebook Facebook()
	{
		if (facebook == null) throw new InvalidOperationException("FB.Init has not been called");
		return facebook;
	}
}

namespace Facebook
{
	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		string UserId { get; }
		void Init(InitDelegate onInitComplete);
		void Login(string scope, FacebookDelegate callback);
		void Logout();
		void API(string query, HttpMethod method, FacebookDelegate callback);
		void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback);
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			FB.facebook = fb;
			FB.facebook.Init(FB.onInitComplete);
			Destroy(this);
		}
	}

	public static class FBComponentFactory
	{
		public enum IfNotExist { AddNew, ReturnNull }

		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour
		{
			GameObject host = GameObject.Find("UnityFacebookSDKPlugin");
			if (host == null)
			{
				host = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(host);
			}
			T component = host.GetComponent<T>();
			return component == null && ifNotExist == IfNotExist.AddNew ? host.AddComponent<T>() : component;
		}
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
		string userId;
		public bool IsLoggedIn { get { return userId != null; } }
		public string UserId { get { return userId ?? ""; } }

		static string FilePath { get { return Environment.GetEnvironmentVariable("FB_STANDIN_FILE"); } }

		static JsonObject Read()
		{
			string path = FilePath;
			return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : JsonNode.Parse(File.ReadAllText(path)).AsObject();
		}

		static void Write(JsonObject accounts) { File.WriteAllText(FilePath, accounts.ToJsonString(new JsonSerializerOptions { WriteIndented = true })); }

		static JsonObject User(JsonObject accounts, string id)
		{
			return accounts["users"].AsArray().Select(u => u.AsObject()).FirstOrDefault(u => (string)u["id"] == id);
		}

		static void Answer(FacebookDelegate callback, string text, string error)
		{
			if (callback != null) Player.Later(() => callback(new FBResult(text, error)));
		}

		/// <summary>
		/// Init restores no session, so IsLoggedIn stays false until Login answers. The SDK's init,
		/// by contrast, can report a session kept from an earlier run.
		/// </summary>
		public void Init(InitDelegate onInitComplete) { if (onInitComplete != null) Player.Later(() => onInitComplete()); }

		/// <summary>
		/// The scope is ignored and no dialog is shown. The file's device user is signed in a frame
		/// later, whereas the SDK asks the person to sign in and grant those permissions. A device
		/// id missing from users also cancels.
		/// </summary>
		public void Login(string scope, FacebookDelegate callback)
		{
			JsonObject accounts = Read();
			string device = accounts == null ? null : (string)accounts["device"];
			if (device == null || User(accounts, device) == null) { Answer(callback, "{\"is_logged_in\":false}", "Login cancelled"); return; }
			Player.Later(() =>
			{
				userId = device;
				if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + device + "\"}", null));
			});
		}

		public void Logout() { userId = null; }

		/// <summary>Serves /me, /me/friends, /me/apprequests and the DELETE of a request by its id.</summary>
		public void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			JsonObject accounts = Read();
			if (!IsLoggedIn || accounts == null) { Answer(callback, null, "Not logged in"); return; }
			// Everything after '?' is dropped, and GET and POST are served alike. Profile
			// therefore returns its fixed set of fields whatever a query names, while the Graph
			// API returns the fields asked for.
			string path = query.Split('?')[0].TrimStart('/');
			JsonObject me = User(accounts, userId);
			JsonArray requests = accounts["requests"] as JsonArray ?? new JsonArray();
			if (method == HttpMethod.DELETE)
			{
				// Only a request addressed to the signed-in user can be deleted. Any other id
				// answers "false" with an error.
				JsonNode request = requests.FirstOrDefault(r => (string)r["id"] == path && (string)r["to"] == userId);
				if (request != null) { requests.Remove(request); Write(accounts); }
				Answer(callback, request != null ? "true" : "false", request != null ? null : "No such request");
			}
			else if (path == "me")
				Answer(callback, Profile(me).ToJsonString(), null);
			else if (path == "me/friends")
			{
				var friends = new JsonArray();
				foreach (JsonNode id in me["friends"].AsArray())
				{
					JsonObject friend = User(accounts, (string)id);
					if (friend != null) friends.Add(Profile(friend));
				}
				Answer(callback, new JsonObject { ["data"] = friends }.ToJsonString(), null);
			}
			else if (path == "me/apprequests")
			{
				var data = new JsonArray();
				foreach (JsonNode r in requests.Where(r => (string)r["to"] == userId))
				{
					JsonObject from = User(accounts, (string)r["from"]);
					data.Add(new JsonObject
					{
						["id"] = (string)r["id"], ["data"] = (string)r["data"], ["message"] = (string)r["message"],
						["from"] = new JsonObject { ["id"] = (string)r["from"], ["name"] = from == null ? "" : (string)from["name"] },
						["to"] = new JsonObject { ["id"] = userId, ["name"] = (string)me["name"] }
					});
				}
				Answer(callback, new JsonObject { ["data"] = data }.ToJsonString(), null);
			}
			else Answer(callback, null, "Unknown query " + query);
		}

		static JsonObject Profile(JsonObject user)
		{
			var profile = new JsonObject();
			foreach (string field in new[] { "id", "name", "email", "gender", "installed" })
				if (user[field] != null) profile[field] = user[field].DeepClone();
			if (user["picture"] != null) profile["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = user["picture"].DeepClone() } };
			return profile;
		}

		/// <summary>The request dialog: to the ones named, or else to every friend who has the game.</summary>
		public void AppRequest(string message, string[] to, string data, string title, FacebookDelegate callback)
		{
			JsonObject accounts = Read();
			if (!IsLoggedIn || accounts == null) { Answer(callback, null, "Not logged in"); return; }
			JsonObject me = User(accounts, userId);
			string[] recipients = to ?? me["friends"].AsArray().Select(f => (string)f)
				.Where(f => { JsonObject u = User(accounts, f); return u != null && u["installed"] != null && (bool)u["installed"]; }).ToArray();
			if (!(accounts["requests"] is JsonArray)) accounts["requests"] = new JsonArray();
			JsonArray requests = accounts["requests"].AsArray();
			string id = "req" + DateTime.UtcNow.Ticks;
			foreach (string recipient in recipients)
				requests.Add(new JsonObject { ["id"] = id + "_" + recipient, ["from"] = userId, ["to"] = recipient, ["data"] = data, ["message"] = message });
			Write(accounts);
			Answer(callback, new JsonObject { ["request"] = id, ["to"] = new JsonArray(recipients.Select(r => (JsonNode)r).ToArray()) }.ToJsonString(), null);
		}
	}
}
