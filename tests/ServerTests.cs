/*
 * Checks the sync between local saves and the game server through real form posts, using the
 * server and accounts that SocialHost sets up. Ask signs each request with an MD5 of the user id
 * followed by the configured secret key, then parses the JSON reply. ServerSave and the record
 * queries read the server's view back, so each test can compare it with SavedProperties after
 * signing in and opening the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ServerTests : SocialHost
{
	static Dictionary<string, object> Ask(string url, string user, params string[] fields)
	{
		WWWForm form = new WWWForm();
		// Fields come as name, value pairs and must have an even count; Ask(url, me, "id[]", me)
		// posts one id[] field plus the hash.
		for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
		form.AddField("hash", FBEltanixMgr.Md5(user + FBEltanixMgr.GetConfig().GetSecretKey()));
		return new WWW(url, form).text.dictionaryFromJson();
	}

	static Dictionary<string, object> ServerSave(string id)
	{
		Dictionary<string, object> all = Ask(FBEltanixMgr.GetConfig().GetProgressRequestURL(), id, "id[]", id);
		// The reply maps each requested id to its save, and an id with no save gives null.
		return all.ContainsKey(id) ? (Dictionary<string, object>)all[id] : null;
	}

	[Fact]
	public void AFirstSignInCreatesTheProfileAndAnOlderServerSaveIsUpdated()
	{
		Saved(4, 5);
		Assert.Null(ServerSave(me));
		SignInAndOpenTheMap();
		// JSON numbers parse as long, hence 4L, which matches the local progression of 4.
		Assert.Equal(4L, ServerSave(me)["CurrentLevel"]);

		Fresh();
		Saved(6, 5);
		// The server save at level 5 is a day old and behind, so signing in replaces it with local
		// level 6.
		Progress(me, 5, DateTime.Now.AddDays(-1));
		SignInAndOpenTheMap();
		Assert.Equal(6L, ServerSave(me)["CurrentLevel"]);
	}

	[Fact]
	public void ANewerOrFurtherServerSaveComesDownAndTheMapReloads()
	{
		Saved(3, 5);
		// The local save is an hour old and the server's a minute old, so the server copy wins:
		// level 9, 777 coins, its 2 lives, a next-life time 150 s after its save, and Ben's id in
		// the first world slot.
		PlayerPrefs.SetString("SaveDate", DateTime.Now.AddHours(-1).ToBinary().ToString());
		DateTime saved = DateTime.Now.AddMinutes(-1);
		Progress(me, 9, saved, 777, ben);
		SignInAndOpenTheMap();
		Assert.Equal(9, SavedProperties.GetProgression());
		Assert.Equal(777, SavedProperties.GetCredits());
		Assert.Equal(2, SavedProperties.GetRemainingLife());
		Assert.Equal(saved.AddSeconds(150), SavedProperties.GetDateNextLife());
		Assert.Equal(ben, SavedProperties.GetIdWorldUnlock(2, 0));
		Assert.Equal(9, PortraitMgr.GetUserPortrait().GetLevel());
	}

	[Fact]
	public void WinningWithABetterScoreSendsItToTheServer()
	{
		Saved(1, 5);
		SignInAndOpenTheMap();
		Click("Button_Level_001");
		Player.Run(2.5f);
		Click("Play");
		Player.Run(2f);
		Program.Press(-1.4f, 2f);
		Player.Run(5f);
		Dictionary<string, object> records = Ask(FBEltanixMgr.GetConfig().GetRecordRequestURL(), me, "level", "1", "id[]", me);
		// The score is an int locally but comes back from the JSON reply as long.
		Assert.Equal((long)SavedProperties.GetScore(1), records[me]);
	}

	[Fact]
	public void TheStarterListsTheLevelsScoresBestFirstAndSendsUpABetterLocalBest()
	{
		Saved(3, 5);
		Progress(ben, 2, DateTime.Now);
		Progress(cleo, 2, DateTime.Now);
		// The server bests are Ben 500, Cleo 300 and Ana 900, and the local best of 400 is lower;
		// scores show as hundredths of a second, so 300 reads 3.00 sec.
		foreach (var record in new[] { Tuple.Create(ben, "500"), Tuple.Create(cleo, "300"), Tuple.Create(me, "900") })
			Ask(FBEltanixMgr.GetConfig().GetSetRecordRequestURL(), record.Item1, "id", record.Item1, "level", "1", "score", record.Item2);
		SavedProperties.SaveScore(1, 400);
		SignInAndOpenTheMap();
		Click("Button_Level_001");
		Player.Run(2.5f);
		SpinItemPlayerScore[] items = Player.ActiveObjects().Select(g => g.GetComponent<SpinItemPlayerScore>()).Where(i => i != null).ToArray();
		Assert.Equal(new[] { "1 Cleo 3.00 sec", "2 Ben 5.00 sec", "3 Ana 4.00 sec" }, items.Select(i => i.positionText.text + " " + i.nameText.text + " " + i.scoreText.text));
		// Assert.Same requires Cleo's row to use the very material of her portrait, not a copy.
		Assert.Same(AccountMgr.GetFriendAccount(cleo).GetPortrait().GetVisual().renderer.material, items[0].portrait.renderer.material);
		Player.Run(0.5f);
		// Half a second after the starter opens, the better local best of 400 has replaced 900 on
		// the server.
		Assert.Equal(400L, Ask(FBEltanixMgr.GetConfig().GetRecordRequestURL(), me, "level", "1", "id[]", me)[me]);
	}

	[Fact]
	public void EachPortraitTakesTheAvatarFetchedFromItsLink()
	{
		Saved(3, 5);
		Progress(ben, 2, DateTime.Now);
		SignInAndOpenTheMap();
		Texture friend = AccountMgr.GetFriendAccount(ben).GetPortrait().GetVisual().renderer.material.mainTexture;
		Assert.Equal(64, friend.width);
		Assert.Equal(64, PortraitMgr.GetUserPortrait().GetVisual().renderer.material.mainTexture.height);
	}
}
