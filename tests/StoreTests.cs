/*
 * Exercises the paid paths: buying lives with credits, buying credit packs through the store, and
 * unlocking a world. OutOfLives puts the player on the map with no life and a given credit
 * balance, then presses Play, so each lives test starts from the out-of-lives menu.
 * IAP.PayNextPurchase is called before each purchase that must succeed; a pack or unlock bought
 * without it fails.
 */
using UnityEngine;
using Xunit;

public class StoreTests : Host
{
	static void OutOfLives(int credits)
	{
		Fresh();
		Saved(3, 0);
		SavedProperties.SetCredits(credits);
		Load("LevelSelect");
		Click("Button_Level_001");
		Player.Run(2.5f);
		Click("Play");
		Player.Run(1f);
		Assert.NotNull(Find("MenuNoMoreLife"));
	}

	[Fact]
	public void TheOutOfLivesMenuLeadsToBuyingLivesAndCloses()
	{
		OutOfLives(0);
		Click("BuyLives");
		Player.Run(1f);
		Assert.NotNull(Find("MenuBuyLife"));
		Assert.Null(Find("MenuNoMoreLife"));

		OutOfLives(0);
		Click("Close");
		Player.Run(1f);
		Assert.Null(Find("MenuNoMoreLife"));
		// Closing leaves no pop-up current.
		Assert.Null(PopUpBase.GetCurrent());
	}

	[Fact]
	public void BuyingLivesTakesCreditsOrOpensTheCreditsMenuOnTop()
	{
		OutOfLives(60);
		Click("BuyLives");
		Player.Run(1f);
		Assert.Equal("60", Text("Credits"));
		Assert.Equal("50", Text("Buy"));
		Click("Buy");
		Player.Run(1f);
		// Lives cost 50 credits: 60 leaves 10, and the lives refill to 5.
		Assert.Equal(10, SavedProperties.GetCredits());
		Assert.Equal(5, SavedProperties.GetRemainingLife());
		Assert.Null(Find("MenuBuyLife"));

		OutOfLives(20);
		Click("BuyLives");
		Player.Run(1f);
		Click("Buy");
		Player.Run(1f);
		// With 20 credits the price cannot be paid, so the credits menu opens on top with lives
		// still 0, and Back returns to the buy menu.
		Assert.NotNull(Find("MenuCredits"));
		Assert.Equal(0, SavedProperties.GetRemainingLife());
		Click("Back");
		Player.Run(1f);
		Assert.Null(Find("MenuCredits"));
		Assert.NotNull(Find("MenuBuyLife"));
	}

	[Fact]
	public void ACreditsPackGoesToTheStoreFailsUnpaidAndAddsItsCreditsWhenPaid()
	{
		OutOfLives(0);
		Click("BuyLives");
		Player.Run(1f);
		Click("Credits");
		Player.Run(1f);
		Click("Pack1");
		// An unpaid pack shows the purchase as in progress behind a fade screen; a second later it
		// has failed, credits are still 0, and the buy menu is back.
		Assert.True(Find("MenuCredits").GetComponent<ELTANIXInApp>().isInProcess());
		Assert.NotNull(Find("GUIFadeScreenOff(Clone)"));
		Player.Run(1f);
		Assert.Equal(0, SavedProperties.GetCredits());
		Assert.Null(Find("MenuCredits"));
		Assert.NotNull(Find("MenuBuyLife"));

		int[] packs = { 100, 300, 1000, 5000 };
		for (int pack = 0; pack < 4; pack++)
		{
			Click("Credits");
			Player.Run(1f);
			IAP.PayNextPurchase();
			Click("Pack" + pack);
			Player.Run(1f);
			Assert.Null(Find("GUIFadeScreenOff(Clone)"));
			Assert.NotNull(Find("MenuBuyLife"));
		}
		// The four paid packs add 100 + 300 + 1000 + 5000 = 6400 to a balance of 0.
		Assert.Equal(6400, SavedProperties.GetCredits());
	}

	[Fact]
	public void TheFirstLevelOfALockedWorldOpensTheUnlockMenuAndBuyingUnlocksItWhenPaid()
	{
		Saved(26, 5);
		Load("LevelSelect");
		Click("Button_Level_026");
		Player.Run(2.5f);
		Assert.Null(Find("StartLevel(Clone)"));
		// Level 26 opens the unlock menu instead of the starter.
		Assert.NotNull(Find("MenuUnlockWorld"));
		Assert.Null(Find("Vote1"));
		Click("Buy");
		Player.Run(1f);
		// An unpaid Buy leaves world 2 locked and closes the menu; a paid one unlocks it, and
		// level 26 then plays.
		Assert.Equal(SavedProperties.WorldState.LOCK, SavedProperties.GetUnlockWorld(2));
		Assert.Null(Find("MenuUnlockWorld"));

		Click("Button_Level_026");
		Player.Run(1f);
		IAP.PayNextPurchase();
		Click("Buy");
		Player.Run(1f);
		Assert.Equal(SavedProperties.WorldState.UNLOCK, SavedProperties.GetUnlockWorld(2));
		Click("Button_Level_026");
		Player.Run(2.5f);
		Click("Play");
		Player.Run(2f);
		Assert.Equal("Level_026", Application.loadedLevelName);
	}
}
