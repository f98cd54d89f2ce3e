/*
 * End-to-end tests of the Facebook features, driven through real scenes with SocialHost's
 * accounts, saved progress and sign-in helpers. Requests sent and received are checked by reading
 * the shared file that holds them, whose JSON layout the string assertions match exactly. Each
 * test sets up saved level and lives with Saved, then sets friend progress or inbox requests
 * before loading any scene, because the scenes read them as they start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FacebookTests : SocialHost
{
	[Fact]
	public void TheTitleFacebookButtonLogsInAndOutAndWithNoAccountTheLoginIsCancelled()
	{
		// The title button text depends on login state, so it is read before any click.
		Saved(1, 5);
		Load("SplashScreen", 5f);
		Assert.Equal("Connect", Text("Facebook"));
		Click("Facebook");
		Player.Run(0.2f);
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Disconnect", Text("Facebook"));
		Assert.True(SavedProperties.isPlayerUsingFacebook());
		Click("Facebook");
		Player.Run(0.2f);
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Connect", Text("Facebook"));
		Assert.False(SavedProperties.isPlayerUsingFacebook());

		// With the variable cleared, the next login is expected to end without an account and
		// leave the button on Connect.
		Environment.SetEnvironmentVariable("FB_STANDIN_FILE", null);
		Click("Facebook");
		Player.Run(0.2f);
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Connect", Text("Facebook"));
	}

	static Portrait[] FriendPortraits()
	{
		// Only active clones of the friend portrait prefab are counted; other Portrait components
		// with a different name are left out.
		return Player.ActiveObjects().Select(g => g.GetComponent<Portrait>()).Where(p => p != null && p.name == "FriendPortrait(Clone)").ToArray();
	}

	[Fact]
	public void FriendsWhoHaveTheGameShowAtTheirLevelAndFanOutWhenClicked()
	{
		Saved(3, 5);
		Progress(ben, 5, DateTime.Now);
		Progress(cleo, 5, DateTime.Now);
		SignInAndOpenTheMap();
		Portrait[] friends = FriendPortraits();
		Assert.Equal(2, friends.Length);
		Vector3 button = Find("Button_Level_005").transform.position;
		Assert.All(friends, p => Assert.Equal(5, p.GetLevel()));
		// Two friends on the same level are stacked 0.15 apart above the level button.
		Assert.Equal(button.y + 0.5f, friends[0].transform.position.y, 3);
		Assert.Equal(button.y + 0.65f, friends[1].transform.position.y, 3);

		Click("FriendPortrait(Clone)");
		Player.Run(1.2f);
		// A click fans the stack out, moving the second portrait up to 1.85 and showing its white
		// text. A press on it after that closes the fan.
		Assert.Equal(button.y + 1.85f, friends[1].transform.position.y, 3);
		Assert.True(friends[1].textWhite.gameObject.activeSelf);
		Program.Press(friends[1].transform.position.x, friends[1].transform.position.y);
		Player.Run(1.2f);
		Assert.Equal(button.y + 0.65f, friends[1].transform.position.y, 3);

		Application.LoadLevel("LevelSelect");
		Player.Run(3f);
		friends = FriendPortraits();
		// After reloading the map the stacking order and offsets are the same as before.
		Assert.Equal(new[] { 0.5, 0.65 }, friends.Select(p => Math.Round(p.transform.position.y - button.y, 3)));

		Application.LoadLevel("TitleScreen");
		Player.Run(1f);
		Click("Facebook");
		// Between the logout and login clicks, the file's device entry is switched from me to ben,
		// so the next login is as ben and his only friend account is me.
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"device\":\"" + me, "\"device\":\"" + ben));
		Click("Facebook");
		Player.Run(0.5f);
		Click("Start");
		Player.Run(3f);
		Assert.Equal(new[] { me }, AccountMgr.GetFriendsAccount().Keys);
	}

	[Fact]
	public void TheInboxListsRequestsAndConfirmingAnswersThemAll()
	{
		Accounts(Request("r1", ben, "request_life"), Request("r2", cleo, "send_life"), Request("r3", ben, "send_world_2"),
			Request("r4", cleo, "request_world_2"), Request("r5", ben, "nonsense"));
		Saved(3, 3);
		Progress(ben, 2, DateTime.Now);
		Progress(cleo, 2, DateTime.Now);
		SignInAndOpenTheMap();
		// Four of the five requests are counted; the one with unknown data is not.
		Assert.Equal("4", Text("NbMess"));
		Click("MessIcon(Clone)");
		Player.Run(2.5f);
		FBAppRequestVisual[] items = Player.ActiveObjects().Select(g => g.GetComponent<FBAppRequestVisual>()).Where(v => v != null).ToArray();
		Assert.Equal(new[] { "Ben", "Cleo", "Ben", "Cleo" }, items.Select(v => v.textMesh.text));
		// Inbox items reuse the friend portrait's material instead of creating their own.
		Assert.Same(AccountMgr.GetFriendAccount(ben).GetPortrait().GetVisual().renderer.material, items[0].portrait.renderer.material);

		Click("SelectAll");
		Click("Confirm");
		Player.Run(3f);
		string written = File.ReadAllText(file);
		// Requests for a life or a world are answered with the matching send to their sender, and
		// answered requests are removed. The nonsense request stays in the file.
		Assert.Contains("\"from\": \"" + me + "\",\n      \"to\": \"" + ben + "\",\n      \"data\": \"send_life\"", written);
		Assert.Contains("\"to\": \"" + cleo + "\",\n      \"data\": \"send_world_2\"", written);
		Assert.DoesNotContain("\"id\": \"r1\"", written);
		Assert.DoesNotContain("\"id\": \"r4\"", written);
		Assert.Contains("\"id\": \"r5\"", written);
		// Lives go from 3 to 4 from cleo's send_life, and ben's send_world_2 fills world 2's first
		// vote slot.
		Assert.Equal(4, SavedProperties.GetRemainingLife());
		Assert.Equal(ben, SavedProperties.GetIdWorldUnlock(2, 0));
		Assert.True(FBEltanixMgr.GetSpinRequest() == null);
		Assert.Null(Find("MessIcon(Clone)"));
	}

	[Fact]
	public void WorldGiftsCountEachSenderOnceAndThreeSendersUnlockTheWorld()
	{
		Accounts(Request("g1", ben, "send_world_2"), Request("g2", ben, "send_world_2"), Request("g3", cleo, "send_world_2"));
		Saved(3, 5);
		SavedProperties.SetIdWorldUnlock(2, 0, "someone");
		Progress(ben, 2, DateTime.Now);
		Progress(cleo, 2, DateTime.Now);
		SignInAndOpenTheMap();
		Click("MessIcon(Clone)");
		Player.Run(2.5f);
		Click("SelectAll");
		Click("Confirm");
		Player.Run(3f);
		// Ben's two gifts count once, so the slots after the preset "someone" are ben and cleo,
		// and three senders unlock world 2.
		Assert.Equal(new[] { "someone", ben, cleo }, new[] { 0, 1, 2 }.Select(i => SavedProperties.GetIdWorldUnlock(2, i)));
		Assert.Equal(SavedProperties.WorldState.UNLOCK, SavedProperties.GetUnlockWorld(2));
		Assert.DoesNotContain("\"id\": \"g2\"", File.ReadAllText(file));
	}

	[Fact]
	public void AskingForALifeOrAWorldSendsTheRequestAfterLoggingInFirst()
	{
		// Zero lives, so opening a level offers to ask friends for a life.
		Saved(26, 0);
		Progress(ben, 2, DateTime.Now);
		Load("LevelSelect");
		// Facebook is initialised without logging in, so the first AskFriend click has to log in
		// first.
		FB.Init(FBEltanixMgr.OnFBInitOnly);
		Player.Run(0.2f);
		Click("Button_Level_001");
		Player.Run(2.5f);
		Click("Play");
		Player.Run(1f);
		Click("AskFriend");
		Player.Run(0.2f);
		Assert.True(FB.IsLoggedIn);
		// The first click only logs in; the request is sent by the second click.
		Assert.DoesNotContain("request_life", File.ReadAllText(file));
		Click("AskFriend");
		Player.Run(0.2f);
		Click("Close");
		Player.Run(1f);
		SavedProperties.SetIdWorldUnlock(2, 0, ben);
		Click("Button_Level_026");
		Player.Run(1f);
		// The world gate's first vote shows ben's portrait material because slot 0 names him; the
		// second vote shows something else.
		Assert.Same(AccountMgr.GetFriendAccount(ben).GetPortrait().GetVisual().renderer.material, Find("Vote1").renderer.material);
		Assert.NotSame(Find("Vote1").renderer.material, Find("Vote2").renderer.material);
		Click("AskFriends");
		Player.Run(0.2f);
		string written = File.ReadAllText(file);
		foreach (string friend in new[] { ben, cleo })
		{
			Assert.Contains("\"to\": \"" + friend + "\",\n      \"data\": \"request_life\"", written);
			Assert.Contains("\"to\": \"" + friend + "\",\n      \"data\": \"request_world_2\"", written);
		}
		Assert.DoesNotContain("\"to\": \"" + dan + "\"", written);
	}
}
