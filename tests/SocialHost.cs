// Helpers for the Facebook and game server jobs: the game server stand-in shared by all tests, and a fresh
// account file per test in which Ana (signed in on this device) has Ben and Cleo, who have the game, and Dan.
using System;
using System.IO;
using UnityEngine;

public abstract class SocialHost : Host
{
	static readonly GameServer.Server server;
	static int count;
	protected readonly string me, ben, cleo, dan, file;

	static SocialHost()
	{
		string secret = new FBEltanixMgrConfigCustom().GetSecretKey();
		server = new GameServer.Server(secret);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
	}

	protected SocialHost()
	{
		int n = ++count;
		me = n + "01"; ben = n + "02"; cleo = n + "03"; dan = n + "04";
		file = Path.Combine(Path.GetTempPath(), "accounts-" + Guid.NewGuid() + ".json");
		Accounts();
		Environment.SetEnvironmentVariable("FB_STANDIN_FILE", file);
		Fresh();
	}

	static string User(string id, string name, bool installed, params string[] friends)
	{
		return "{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"email\":\"" + name + "@example.org\",\"gender\":\"female\",\"installed\":"
			+ installed.ToString().ToLower() + ",\"friends\":[\"" + string.Join("\",\"", friends) + "\"]}";
	}

	protected string Request(string id, string from, string data)
	{
		return "{\"id\":\"" + id + "\",\"from\":\"" + from + "\",\"to\":\"" + me + "\",\"data\":\"" + data + "\",\"message\":\"m\"}";
	}

	protected void Accounts(params string[] requests)
	{
		File.WriteAllText(file, "{\"device\":\"" + me + "\",\"users\":[" + User(me, "Ana", true, ben, cleo, dan) + "," + User(ben, "Ben", true, me)
			+ "," + User(cleo, "Cleo", true, me) + "," + User(dan, "Dan", false, me) + "],\"requests\":[" + string.Join(",", requests) + "]}");
	}

	/// <summary>A player's save on the game server, as their own device sends it.</summary>
	protected static string Progress(string id, int level, DateTime saved, int coins = 0, string world20 = "")
	{
		WWWForm form = new WWWForm();
		form.AddField("id", id);
		form.AddField("level", level);
		form.AddField("coin", coins);
		form.AddField("savedate", saved.ToBinary().ToString());
		form.AddField("nextlifedate", saved.AddSeconds(150).ToBinary().ToString());
		form.AddField("life", 2);
		for (int i = 0; i < 12; i++) form.AddField("world[]", i == 0 ? world20 : "");
		form.AddField("hash", FBEltanixMgr.Md5(id + FBEltanixMgr.GetConfig().GetSecretKey()));
		return new WWW(FBEltanixMgr.GetConfig().GetSetProgressRequestURL(), form).text;
	}

	/// <summary>Signs in on the title screen, then opens the map, which loads the account.</summary>
	protected static void SignInAndOpenTheMap()
	{
		Load("SplashScreen", 5f);
		Click("Facebook");
		Player.Run(0.5f);
		Click("Start");
		Player.Run(3f);
	}
}
