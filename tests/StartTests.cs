/*
 * Covers the path from the splash screen to the level map: first-start defaults, keeping an
 * existing save, localized title labels, how the map draws progress, its camera limits, the life
 * counter and the level starter. Each test seeds a save through Saved, SavedProperties or
 * PlayerPrefs, loads a scene, and advances time with Player.Run before it reads scene objects by
 * name.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests : Host
{
	[Fact]
	public void FirstStartWritesLevelOneAndFiveLivesThenFadesToTheTitle()
	{
		Load("SplashScreen", 1f);
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		Assert.Equal(1, SavedProperties.GetProgression());
		Assert.Equal(5, SavedProperties.GetRemainingLife());
		// The next-life time lies 170 to 181 s ahead, which allows for time spent during loading.
		Assert.InRange((SavedProperties.GetDateNextLife() - DateTime.Now).TotalSeconds, 170, 181);
		// Four more seconds after the first one take the splash screen to the title screen.
		Player.Run(4f);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ALaterStartKeepsWhatWasSaved()
	{
		Saved(7, 2);
		Load("SplashScreen", 5f);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Equal(7, SavedProperties.GetProgression());
		Assert.Equal(2, SavedProperties.GetRemainingLife());
	}

	[Fact]
	public void TheTitleStartButtonLoadsTheMapAndLabelsFollowTheLanguage()
	{
		Saved(1, 5);
		Load("TitleScreen");
		Assert.Equal("PLAY", Text("Start"));
		Click("Start");
		Player.Run(4f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);

		string lang = Environment.GetEnvironmentVariable("LANG");
		// The label language follows LANG; the finally block restores the old value so later tests
		// see their usual labels.
		Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		try
		{
			Fresh();
			Load("TitleScreen");
			Assert.Equal("JOUER", Text("Start"));
			Assert.Equal("Connexion", Text("Facebook"));
		}
		finally { Environment.SetEnvironmentVariable("LANG", lang); }
	}

	[Fact]
	public void TheMapShowsProgressStarsCloudsAndThePortraitAtTheCurrentLevel()
	{
		Saved(30, 5);
		PlayerPrefs.SetInt("Level_010_stars", 2);
		Load("LevelSelect", 1f);
		GameObject level29 = Find("Button_Level_029"), level30 = Find("Button_Level_030");
		// Colours are compared as strings, so the check is exact to the precision ToString prints.
		Assert.Equal(new Color(1f, 0.8f, 0.2f).ToString(), level29.renderer.material.color.ToString());
		// Level 29 is finished and level 30 is current, so the two buttons must differ.
		Assert.NotEqual(level29.renderer.material.color.ToString(), level30.renderer.material.color.ToString());
		// Level 10 has 2 stars saved: its first child is shown and its second is hidden, while
		// level 40, beyond the progression, shows neither.
		Assert.True(Find("Button_Level_010").transform.GetChild(0).gameObject.activeSelf);
		Assert.False(Find("Button_Level_010").transform.GetChild(1).gameObject.activeSelf);
		Assert.False(Find("Button_Level_040").transform.GetChild(0).gameObject.activeSelf);
		// The particles, the camera height and the portrait, offset by (0.5, -0.75, -1), all
		// follow the current level 30.
		Assert.Equal(level30.transform.position, Find("LevelButtonParticles(Clone)").transform.position);
		Assert.Equal(level30.transform.position.y, Camera.main.transform.position.y, 2);
		// With level 30 reached, the world 2 cloud is gone but the world 3 cloud remains.
		Assert.Null(Find("Cloud_World2"));
		Assert.NotNull(Find("Cloud_World3"));
		Assert.Equal(level30.transform.position + new Vector3(0.5f, -0.75f, -1f), Find("UserPortrait(Clone)").transform.position);
	}

	[Fact]
	public void DraggingMovesTheCameraInsideTheMapAndTheWheelZoomsWithinBounds()
	{
		Saved(30, 5);
		Load("LevelSelect", 1f);
		float start = Camera.main.transform.position.y;
		// Dragging the pointer down by 5 moves the camera up by more than 2.
		Program.Drag(0, start, 0, start - 5);
		Player.Run(1f);
		Assert.True(Camera.main.transform.position.y > start + 2);

		// Eight long drags push the camera as far as it goes; its top edge, y plus
		// orthographicSize, must stay at or below 67.6.
		for (int i = 0; i < 8; i++) Program.Drag(0, Camera.main.transform.position.y + 8, 0, Camera.main.transform.position.y - 8);
		Player.Run(3f);
		Assert.True(Camera.main.transform.position.y + Camera.main.orthographicSize <= 67.6f);

		float max = Camera.main.orthographicSize;
		for (int i = 0; i < 30; i++) { Player.SetWheel(0.1f); Player.Frame(); }
		// Thirty wheel steps in stop the zoom between 6 and 6.34, and thirty steps out return it
		// to within 0.34 of the size before zooming.
		Assert.InRange(Camera.main.orthographicSize, 6f, 6.34f);
		for (int i = 0; i < 30; i++) { Player.SetWheel(-0.1f); Player.Frame(); }
		Assert.InRange(Camera.main.orthographicSize, max - 0.34f, max);
	}

	[Fact]
	public void TheLifeCounterShowsFullOrTheTimeLeftAndRefillsWithTime()
	{
		Saved(1, 5);
		Load("LevelSelect");
		Assert.Equal("5", Text("Count"));
		Assert.Equal("FULL", Text("Time"));

		Fresh();
		PlayerPrefs.SetInt("CurrentLevel", 1);
		SavedProperties.SetRemainingLife(2);
		SavedProperties.SetDateNextLife(DateTime.Now.AddSeconds(90));
		Load("LevelSelect");
		Assert.Equal("2", Text("Count"));
		// 90 s ahead reads 01:30 or 01:29 if a second passes during loading.
		Assert.Matches("^01:(29|30)$", Text("Time"));

		SavedProperties.SetDateNextLife(DateTime.Now.AddSeconds(-200));
		// The display's static date is set as well, so the running counter sees the past date.
		NextLifeTimeDisplay.dateNextLife = SavedProperties.GetDateNextLife();
		Player.Run(0.1f);
		// A next-life date 200 s in the past raises the lives from 2 to 4 within 0.1 s, and the
		// counter shows it.
		Assert.Equal(4, SavedProperties.GetRemainingLife());
		Assert.Equal("4", Text("Count"));
	}

	[Fact]
	public void ALevelButtonOpensTheStarterWhichClosesOrSpendsALifeToStartTheLevel()
	{
		Saved(3, 5);
		Load("LevelSelect");
		Click("Button_Level_004");
		Player.Run(2.5f);
		// Level 4 is beyond progression 3, so its button opens no starter.
		Assert.Null(Find("StartLevel(Clone)"));

		Click("Button_Level_002");
		Player.Run(2.5f);
		// The starter opens centred on the camera height.
		Assert.Equal(Camera.main.transform.position.y, Find("StartLevel(Clone)").transform.position.y, 3);
		Assert.Equal("2", Text("Title"));
		Assert.Equal("No score", Text("Score"));
		Click("CloseStarter");
		Player.Run(3f);
		Assert.Null(Find("StartLevel(Clone)"));

		SavedProperties.SaveScore(2, 1234);
		Click("Button_Level_002");
		Player.Run(2.5f);
		// Scores are hundredths of a second, so 1234 shows as 12.34 sec.
		Assert.Equal("12.34 sec", Text("Score"));
		Click("Play");
		Player.Run(2f);
		Assert.Equal("Level_002", Application.loadedLevelName);
		// Play spends one life: 5 becomes 4.
		Assert.Equal(4, SavedProperties.GetRemainingLife());
	}

	[Fact]
	public void WithNoLifeLeftTheStarterGoesAndTheOutOfLivesMenuOpens()
	{
		Saved(3, 0);
		Load("LevelSelect");
		Click("Button_Level_001");
		Player.Run(2.5f);
		Click("Play");
		// With 0 lives, Play keeps the map loaded, hides the spin and opens the out-of-lives menu;
		// closing that menu removes the starter too.
		Player.Run(3f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.False(HorizSpin.IsShowing());
		Assert.NotNull(Find("MenuNoMoreLife"));
		Click("Close");
		Player.Run(3f);
		Assert.Null(Find("MenuNoMoreLife"));
		Assert.Null(Find("StartLevel(Clone)"));
	}
}
