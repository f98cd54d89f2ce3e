/*
 * Drives whole levels through the player loop and checks the game rules by their visible effects:
 * bomb stock, dragging and lighting, the blast, the timer and background colours, the win and lose
 * menus, and what each outcome writes to the saved properties. Each test starts from Play, which
 * seeds a saved progression and life count before loading the level, so the scene starts from
 * those values. Input goes through Player or Program.Press and time through Player.Run, so each
 * assert reads the scene only after the frames that produce its effect have run.
 */
using UnityEngine;
using Xunit;

public class PlayTests : Host
{
	static void Play(int level, int progression, int lives)
	{
		Fresh();
		Saved(progression, lives);
		// GetStringLevel turns the level number into its scene name; level 1 loads Level_001, as
		// the retry test checks.
		Load(LevelSelectManager.GetStringLevel(level));
	}

	static Color TimeColor() { return Find("Time").GetComponent<TextMesh>().color; }

	[Fact]
	public void ABombIsPlacedDraggedLitAndBlastsTheBadFigureOffTheScreen()
	{
		Play(1, 1, 5);
		Assert.Equal(103f / 255f, Find("Bg(Clone)").renderer.material.color.r, 3);
		Assert.Equal("x3", Text("Stock"));
		Assert.Equal(235f / 255f, TimeColor().r, 3);

		// Press, drag and release are separate frames: the press places a bomb under the cursor at
		// z = -1 and takes one from the stock, a moving frame carries it along, and the release
		// starts its first child's particles.
		Player.SetMouse(Player.WorldToScreen(-1.5f, 1.5f));
		Player.SetButton(true);
		Player.Frame();
		GameObject bomb = Find("Bomb(Clone)");
		Assert.Equal(new Vector3(-1.5f, 1.5f, -1f), bomb.transform.position);
		Assert.Equal("x2", Text("Stock"));
		Player.SetMouse(Player.WorldToScreen(-1.4f, 2f));
		Player.Frame();
		Assert.Equal(new Vector3(-1.4f, 2f, -1f), bomb.transform.position);
		Player.SetButton(false);
		Player.Frame();
		Assert.True(bomb.transform.GetChild(0).particleSystem.isPlaying);

		// About 1.55 s later the blast has pushed the bad figure up and to the right while the
		// good one has not moved; 1 s after that its collider is off, and within 2.5 s more it is
		// gone.
		Player.Run(1.55f);
		Vector3 flight = Find("Bad").rigidbody.velocity;
		Assert.True(flight.x > 1 && flight.y > 1);
		Assert.Equal(Vector3.zero, Find("Good").rigidbody.velocity);
		Player.Run(1f);
		Assert.False(Find("Bad").collider.enabled);
		Player.Run(2.5f);
		Assert.Null(Find("Bad"));
	}

	[Fact]
	public void TheTimerTurnsGreyThenWhiteAndTheBackgroundFollowsTheBandOfTen()
	{
		Play(15, 15, 5);
		Assert.Equal(183f / 255f, Find("Bg(Clone)").renderer.material.color.g, 3);
		Player.Run(10.5f);
		Assert.Equal(126f / 255f, TimeColor().r, 3);
		Player.Run(10f);
		Assert.Equal(1f, TimeColor().b, 3);
	}

	/// <summary>
	/// Counts live bombs by their clone name, so the scene can be checked separately from the stock
	/// text.
	/// </summary>
	static int Bombs() { return System.Linq.Enumerable.Count(Player.ActiveObjects(), g => g.name == "Bomb(Clone)"); }

	[Fact]
	public void WithNoBombLeftAPressDoesNothingAndStillBadFiguresLoseAfterEightSeconds()
	{
		Play(1, 1, 5);
		// Four presses against a stock of three: the stock ends at x0 and only three bombs exist,
		// so the fourth press places nothing.
		for (int i = 0; i < 4; i++) Program.Press(-2.3f, -4.3f);
		Assert.Equal("x0", Text("Stock"));
		Assert.Equal(3, Bombs());
		// The lose menu must be absent at 7.5 s and present by 9.5 s, which brackets the time
		// limit.
		Player.Run(7.5f);
		Assert.Null(Find("MenuLose"));
		Player.Run(2f);
		Assert.NotNull(Find("MenuLose"));
	}

	/// <summary>
	/// Presses where the first test dropped its bomb, then waits 5 s for the blast and the outcome
	/// menu.
	/// </summary>
	static void BlastTheBadOne() { Program.Press(-1.4f, 2f); Player.Run(5f); }

	[Fact]
	public void AWinShowsStarsScoreAndBonusThenSavesProgressScoreLifeAndStars()
	{
		Play(1, 1, 3);
		// A stored best of 99999 is replaced by a real score, so a lower score counts as better.
		SavedProperties.SaveScore(1, 99999);
		BlastTheBadOne();
		Assert.NotNull(Find("MenuWinner"));
		GameLogicMgr logic = GameLogicMgr.GetInstance();
		Assert.Equal(3, logic.GetNbStars());
		Assert.True(Find("Star1") && Find("Star2") && Find("Star3"));
		Assert.Equal(logic.GetStringScore(), Text("Score"));
		Assert.Equal("Bonus x2", Text("Bonus"));
		Assert.Equal(2, SavedProperties.GetProgression());
		// The range lets the stored score trail the one read afterwards by up to 2.
		Assert.InRange(SavedProperties.GetScore(1), logic.GetIntScore() - 2, logic.GetIntScore());
		// A win gives back a life: 3 before, 4 after.
		Assert.Equal(4, SavedProperties.GetRemainingLife());
		Assert.Equal(3, SavedProperties.GetStarInLevel("Level_001"));
		Click("Map");
		Player.Run(3f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void ReplayingAnEarlierLevelSlowlyKeepsProgressAndBestScoreAndStarsOnlyRise()
	{
		Play(1, 5, 5);
		SavedProperties.SaveScore(1, 100);
		PlayerPrefs.SetInt("Level_001_stars", 1);
		// Waiting 10 s first earns 2 stars instead of 3. The slower score leaves the stored 100 in
		// place, progression stays at 5 because level 1 is behind it, and lives stay at 5.
		Player.Run(10f);
		BlastTheBadOne();
		Assert.Equal(2, GameLogicMgr.GetInstance().GetNbStars());
		Assert.Equal(5, SavedProperties.GetProgression());
		Assert.Equal(100, SavedProperties.GetScore(1));
		Assert.Equal(5, SavedProperties.GetRemainingLife());
		Assert.Equal(2, SavedProperties.GetStarInLevel("Level_001"));

		Play(1, 5, 5);
		// With 3 stars stored, the 2-star replay leaves 3, so stars are only raised.
		PlayerPrefs.SetInt("Level_001_stars", 3);
		Player.Run(10f);
		BlastTheBadOne();
		Assert.Equal(3, SavedProperties.GetStarInLevel("Level_001"));
	}

	static void LoseTheGoodOne() { Program.Press(0.3f, -2.5f); Player.Run(4f); }

	[Fact]
	public void LosingTheGoodFigureOpensTheLoseMenuWhoseRetrySpendsALife()
	{
		Play(1, 1, 3);
		LoseTheGoodOne();
		Assert.NotNull(Find("MenuLose"));
		Click("Retry");
		Player.Run(3f);
		Assert.Equal("Level_001", Application.loadedLevelName);
		Assert.NotNull(Find("Good"));
		Assert.Equal(2, SavedProperties.GetRemainingLife());

		// With no life left, Retry sends the player to the map instead of reloading the level.
		Play(1, 1, 0);
		LoseTheGoodOne();
		Click("Retry");
		Player.Run(3f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void TheLoseMenuLeadsToTheMapAndContinueBuysTheNextLevelWithCredits()
	{
		Play(1, 1, 3);
		LoseTheGoodOne();
		Click("Map");
		Player.Run(3f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);

		Play(1, 1, 3);
		// Continue costs 100 credits: 150 leaves 50, and progression moves to 2.
		SavedProperties.SetCredits(150);
		LoseTheGoodOne();
		Click("Continue");
		Player.Run(1f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Equal(50, SavedProperties.GetCredits());
		Assert.Equal(2, SavedProperties.GetProgression());

		// With no credits set in this run, Continue opens the credits menu instead and progression
		// stays at 1.
		Play(1, 1, 3);
		LoseTheGoodOne();
		Click("Continue");
		Player.Run(2f);
		Assert.NotNull(Find("MenuCredits"));
		Assert.Equal(1, SavedProperties.GetProgression());
	}

	[Fact]
	public void TheInGameMenuPausesBlocksBombsAndRetriesClosesOrLeaves()
	{
		Play(1, 1, 3);
		Click("Back(Clone)");
		Player.Run(1f);
		Assert.NotNull(Find("MenuInGame"));
		// While the in-game menu is open, time is frozen and a press takes no bomb; after Close,
		// time runs again and the next press takes one.
		Assert.Equal(0f, Time.timeScale);
		Program.Press(-1.4f, 2f);
		Assert.Equal("x3", Text("Stock"));
		Click("Close");
		Player.Run(1f);
		Assert.Null(Find("MenuInGame"));
		Assert.True(Time.timeScale > 0);
		Program.Press(-2.3f, -4.3f);
		Assert.Equal("x2", Text("Stock"));

		// Each pair is a menu button and the scene it must load; only Retry spends a life (3 to
		// 2), while Map and ToTitle keep 3.
		foreach (var button in new[] { new[] { "Retry", "Level_001" }, new[] { "Map", "LevelSelect" }, new[] { "ToTitle", "TitleScreen" } })
		{
			Play(1, 1, 3);
			Click("Back(Clone)");
			Player.Run(1f);
			Click(button[0]);
			Player.Run(3f);
			Assert.Equal(button[1], Application.loadedLevelName);
			Assert.Equal(button[0] == "Retry" ? 2 : 3, SavedProperties.GetRemainingLife());
		}
	}
}
