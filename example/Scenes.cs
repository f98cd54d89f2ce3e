// The scene builders that the host registers: each builds only the objects that the scripts need and look up.
using System;
using UnityEngine;

/// <summary>
/// Fields are set right after AddComponent, so a script's Awake, which Unity runs inside
/// AddComponent, sees them unset, while its Start, run later before its first Update, sees them
/// filled in.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Register makes one scene per level up to this count and LevelSelect makes one map button per
	/// level, so changing it changes both.
	/// </summary>
	public const int NbLevels = 75;

	public static void Register()
	{
		Player.RegisterScene("SplashScreen", Splash);
		Player.RegisterScene("TitleScreen", Title);
		Player.RegisterScene("LevelSelect", LevelSelect);
		// Every level name leads to the same Level builder, so all 75 level scenes get the same
		// layout.
		for (int level = 1; level <= NbLevels; level++)
			Player.RegisterScene(LevelSelectManager.GetStringLevel(level), Level);
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are always world coordinates. The scale
	/// is local, so a child's world size is its scale times its parent's: a star of 0.3 under a
	/// button of 1.2 ends up 0.36 wide.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, float scaleX = 1, float scaleY = 1, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(scaleX, scaleY, 1);
		return g;
	}

	static GameObject MainCamera(float size)
	{
		// The camera sits at z -10, in front of everything built at z 0 to 5. The size given is
		// the orthographic half-height.
		GameObject cam = Make("Main Camera", 0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = size;
		return cam;
	}

	/// <summary>
	/// The object's name is what Program's click command finds with GameObject.Find. The click
	/// presses at the object's position, so buttons need distinct names and positions. The label is
	/// passed as the raw text, a key such as TITLE_PLAY.
	/// </summary>
	static Button MakeButton(string name, string label, int id, float x, float y)
	{
		GameObject g = Make(name, x, y, 0, 3, 1);
		TextMesh text = g.AddComponent<TextMesh>();
		text.text = label;
		Button button = g.AddComponent<Button>();
		button.id = id;
		button.textMesh = text;
		g.AddComponent<AutoLocalisation>();
		g.AddComponent<BoxCollider>();
		return button;
	}

	static void Splash()
	{
		MainCamera(5);
		Make("SplashScreen", 0, 0, 0).AddComponent<SplashScreen>();
	}

	static void Title()
	{
		MainCamera(5);
		TitleScreen title = Make("TitleScreen", 0, 0, 0).AddComponent<TitleScreen>();
		title.bgTitleScreen = Make("Background", 0, 0, 5);
		title.bgTitleScreen.AddComponent<Renderer>();
		// Button ids are 0, 1 and 2, stacked downward at y -1, -2.5 and -4 under a camera that
		// shows y from -5 to 5.
		title.buttonStart = MakeButton("Start", "TITLE_PLAY", 0, 0, -1);
		title.buttonFB = MakeButton("Facebook", "FACEBOOK_CONNECT", 1, 0, -2.5f);
		title.buttonRestoreInApp = MakeButton("Restore", "TITLE_RESTORE", 2, 0, -4);
	}

	/// <summary>The map: 3 worlds of 25 levels climbing from y = -6, clouds over worlds 2 and 3.</summary>
	static void LevelSelect()
	{
		GameObject cam = MainCamera(10);
		cam.AddComponent<Rigidbody>().drag = 1;
		cam.AddComponent<ConfigurableJoint>().linearLimit = new SoftJointLimit { limit = 1.5f };
		LevelSelectCamDpct moves = cam.AddComponent<LevelSelectCamDpct>();
		moves.mTopLimit = Make("TopLimit", 0, 0, -10);
		moves.mBottomLimit = Make("BottomLimit", 0, 0, -10);
		moves.mLeftLimit = Make("LeftLimit", 0, 0, -10);
		moves.mRightLimit = Make("RightLimit", 0, 0, -10);
		cam.AddComponent<CustomTime>();
		LevelSelectMgrCustom manager = cam.AddComponent<LevelSelectMgrCustom>();
		// Resources.Load gives null for a path it cannot find, so each of these fields holds null
		// unless a prefab exists at that path.
		manager.GameObjectHUDLife = (GameObject)Resources.Load("HUD/Life");
		manager.GameObjectHUDMessIcon = (GameObject)Resources.Load("HUD/MessIcon");
		manager.GameObjectHUDUserPortrait = (GameObject)Resources.Load("HUD/UserPortrait");
		manager.GameObjectHUDFriendPortrait = (GameObject)Resources.Load("HUD/FriendPortrait");
		manager.GameObjectMenuSpinStartLevel = (GameObject)Resources.Load("HUD/StartLevel");

		Material finished = new Material { color = new Color(1f, 0.8f, 0.2f) };
		// The x positions cycle through left, centre, right and centre, so the path zigzags. Level
		// 1 sits at (-3.5, -6), level 2 at (0, -5.1), level 3 at (3.5, -4.2), level 4 at (0, -3.3)
		// and level 5 back at (-3.5, -2.4). Level 75 sits at (3.5, 60.6).
		float[] columns = { -3.5f, 0f, 3.5f, 0f };
		for (int level = 1; level <= NbLevels; level++)
		{
			GameObject b = Make("Button_" + LevelSelectManager.GetStringLevel(level), columns[(level - 1) % 4], -6f + (level - 1) * 0.9f, 0, 1.2f, 1.2f);
			b.AddComponent<Renderer>();
			b.AddComponent<BoxCollider>();
			TextMesh number = b.AddComponent<TextMesh>();
			number.text = level.ToString();
			LevelButton button = b.AddComponent<LevelButton>();
			button.textMesh = number;
			button.matLevelFinished = finished;
			button.objStars = new GameObject[3];
			for (int s = 0; s < 3; s++)
			{
				// The three stars sit 0.4 apart, centred 0.6 above the button and a little in
				// front of it at z -0.1. They are parented to the button, so they move with it.
				button.objStars[s] = Make("Star" + (s + 1), b.transform.position.x - 0.4f + 0.4f * s, b.transform.position.y + 0.6f, -0.1f, 0.3f, 0.3f, b.transform);
				button.objStars[s].AddComponent<Renderer>();
			}
		}
		for (int world = 1; world < 3; world++)
		{
			// Each cloud is centred on the height of the first level past its world, plus one. For
			// world 1 that is -6 + 27 × 0.9 = 18.3, the height of level 28. For world 2 it is
			// 40.8, the height of level 53. Their maxLevelBeforeDestroying values are 25 and 50.
			GameObject cloud = Make("Cloud_World" + (world + 1), 0, -6f + (world * 25 + 2) * 0.9f, -0.5f, 15, 6);
			cloud.AddComponent<Renderer>();
			cloud.AddComponent<Cloud>().maxLevelBeforeDestroying = world * 25;
		}
	}

	/// <summary>A level: one bad figure high on the left, a good one low in the middle, a neutral one on the right.</summary>
	static void Level()
	{
		GameObject cam = MainCamera(5);
		cam.AddComponent<LevelManager>();
		GameLogicMgr logic = cam.AddComponent<GameLogicMgr>();
		logic.nbTotalBombs = 3;
		Figure<BadElement>("Bad", -1f, 2.5f, new Color(0.4f, 0.8f, 0.2f));
		Figure<GoodElement>("Good", 0f, -3f, new Color(0.9f, 0.7f, 0.6f));
		Figure<NeutralElement>("Neutral", 1.8f, 1f, new Color(0.5f, 0.5f, 0.5f));
	}

	/// <summary>
	/// The renderer, collider, rigidbody and audio source are added before T, so they already exist
	/// when T's Awake runs during AddComponent. The type argument alone decides which GameElement
	/// script a figure gets.
	/// </summary>
	static void Figure<T>(string name, float x, float y, Color color) where T : GameElement
	{
		GameObject g = Make(name, x, y, 0);
		g.AddComponent<Renderer>().material.color = color;
		g.AddComponent<BoxCollider>();
		g.AddComponent<Rigidbody>();
		g.AddComponent<AudioSource>();
		g.AddComponent<T>();
	}
}
