/*
 * Unit tests for individual game components, each built on bare objects in an empty scene rather
 * than loaded from a level. The constructor runs after Host's constructor has reset the engine, so
 * every test starts from the Empty scene with one camera. Tests attach components, advance
 * simulated time with Player.Frame or Player.Run, simulate input with Program.Press or
 * Player.SetKey, and then assert on transforms, materials, texts or the loaded scene name.
 */
using UnityEngine;
using Xunit;

public class ComponentTests : Host
{
	public ComponentTests()
	{
		// Zero seconds are run, so no component of the Empty scene gets a frame before the test's
		// own objects exist.
		Load("Empty", 0);
		// Camera at (0,0,-10), so world (0,0) is the screen centre; the screen-fitting
		// expectations further down are worked out from this camera.
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// Objects sit at z = 0, in front of the camera. Components are added in the order given, so a
	/// component that looks up a sibling in its own start-up finds the ones listed before it.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, params System.Type[] components)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		foreach (System.Type t in components) g.AddComponent(t);
		return g;
	}

	static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	[Fact]
	public void BackButtonLoadsTheMapOnEscapeAndOnAClick()
	{
		// With a BoxCollider the button can be hit by a press at its position.
		Make("Back", 0, 0, typeof(BoxCollider), typeof(BackButtonMgr));
		Program.Press(0, 0);
		Assert.Equal("LevelSelect", Application.loadedLevelName);

		Load("Empty", 0);
		// The second case has no collider, so only the Escape key can trigger the load.
		Make("Back", 0, 0, typeof(BackButtonMgr));
		Player.SetKey(KeyCode.Escape, true);
		Player.Frame();
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void OnClickLoadSceneLoadsItsSceneWhenItsTextureIsClickedAfterAFadeWhenAsked()
	{
		GameObject g = Make("Go", 0.5f, 0.5f, typeof(GUITexture));
		g.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		OnClickLoadScene load = Add<OnClickLoadScene>(g);
		load.sceneName = "TitleScreen";
		load.fadeScreen = true;
		// GUITexture positions are in viewport space. (0.5, 0.5) is the screen centre, which the
		// camera maps to world (0,0). A press at (2,2) misses the 0.2-wide texture and must not
		// load anything.
		Program.Press(2, 2);
		Assert.Equal("Empty", Application.loadedLevelName);
		Program.Press(0, 0);
		Assert.NotNull(Find("GUIFadeScreenOff(Clone)"));
		// With fadeScreen set, the press only spawns the fade object; the scene change waits until
		// the fade has run.
		Assert.Equal("Empty", Application.loadedLevelName);
		Player.Run(1.5f);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void CutSceneFadesInAndAClickFadesOutToItsLevel()
	{
		// Set before the component is made, because the value is static and read from the class
		// rather than from the instance.
		CutScene.nextLevelToLoad = 3;
		Make("Cut", 0, 0, typeof(CutScene));
		Player.Frame();
		Assert.NotNull(Find("FadeScreenOn(Clone)"));
		Program.Press(0, 0);
		Player.Run(0.5f);
		Assert.Equal("Empty", Application.loadedLevelName);
		Player.Run(1f);
		// Level 3 gives the zero-padded name Level_003.
		Assert.Equal("Level_003", Application.loadedLevelName);
	}

	[Fact]
	public void UrlParserGivesEachParameterOfTheQuery()
	{
		URLParser url = new URLParser("https://host.example/page?request_ids=12,34&ref=notif&x=");
		string value;
		Assert.True(url.TryGetValue("request_ids", out value));
		Assert.Equal("12,34", value);
		Assert.True(url.TryGetValue("ref", out value));
		Assert.Equal("notif", value);
		// The path segment before '?' is not a parameter, so a lookup for it fails.
		Assert.False(url.TryGetValue("page", out value));
		// The empty segment between "&&" is skipped, and for a repeated key the later value ("b")
		// wins.
		Assert.True(new URLParser("https://host.example/page?ref=a&&ref=b&x=").TryGetValue("ref", out value));
		Assert.Equal("b", value);
	}

	[Fact]
	public void RemovalComponentsTakeTheirObjectAwayOrHideIt()
	{
		// Timed removal after 0.5 s: the object is still present at 0.4 s and gone at 0.6 s.
		Add<AutoDestroy>(Make("Timed")).TimeBeforeDestroy = 0.5f;
		ParticleSystem burst = Add<ParticleSystem>(Make("Burst"));
		burst.loop = false;
		burst.duration = 0.5f;
		burst.Play();
		Add<AutoRemoveParticles>(burst.gameObject);
		// This ClicBehaviour object has a particle system, a renderer, a collider and a child
		// renderer. The plain one has none of these, so the two take different removal paths.
		GameObject withParticles = Make("Clic", 0, 0, typeof(Renderer), typeof(BoxCollider), typeof(ClicBehaviour));
		withParticles.AddComponent<ParticleSystem>().playOnAwake = false;
		Make("Child", 0, 0, typeof(Renderer)).transform.parent = withParticles.transform;
		GameObject plain = Make("Plain", 0, 0, typeof(ClicBehaviour));
		Player.Run(0.4f);
		Assert.NotNull(Find("Timed"));
		Assert.NotNull(Find("Burst"));
		// The finger-down handlers are called directly, not through a press.
		withParticles.GetComponent<ClicBehaviour>().onFingerDown();
		plain.GetComponent<ClicBehaviour>().onFingerDown();
		Player.Run(0.2f);
		Assert.Null(Find("Timed"));
		Assert.Null(Find("Burst"));
		Assert.Null(Find("Plain"));
		// The object with particles is kept so its effect can play. It is hidden by disabling its
		// own and its child's renderers and losing its collider, while the plain object is
		// destroyed.
		Assert.True(withParticles.particleSystem.isPlaying);
		Assert.False(withParticles.renderer.enabled);
		Assert.Null(withParticles.collider);
		Assert.False(Find("Child").renderer.enabled);
	}

	[Fact]
	public void MotionComponentsRotateShakeScaleAndLoop()
	{
		RotateCycle smooth = Add<RotateCycle>(Make("Smooth"));
		smooth.angle = 90;
		RotateCycle steps = Add<RotateCycle>(Make("Steps"));
		steps.angle = 90;
		// A time of 0.5 makes the rotation step every half second instead of turning continuously.
		steps.time = 0.5f;
		GameObject kept = Make("Kept", 0, 0, typeof(Shake), typeof(KeepOriginalOrientation));
		GameObject shaken = Make("Shaken", 0, 0, typeof(Shake));
		LinearScale linear = Add<LinearScale>(Make("Linear"));
		linear.SetEndSize(new Vector3(2, 2, 2));
		GameObject appearing = Make("Appearing");
		appearing.transform.localScale = new Vector3(3, 3, 3);
		Add<ScaleAppearing>(appearing).SetSpeed(3);
		GameObject flash = Make("Flash");
		Add<ScaleAppearAndDisappear>(flash).SetSpeed(2);
		GameObject loop = Make("Loop", -3, 0, typeof(BoxCollider), typeof(Rigidbody), typeof(LoopFromStart), typeof(AddConstantForce));
		Make("Wall", 0, 0, typeof(BoxCollider)).collider.isTrigger = true;
		// One frame lets every component start before the velocity is set, so its start-up code
		// cannot overwrite it.
		Player.Frame();
		loop.rigidbody.velocity = new Vector3(4, 0, 0);

		Player.Run(0.4f);
		// w = 1 is the identity quaternion, so the stepped rotation has not moved before its first
		// 0.5 s step.
		Assert.Equal(1f, steps.transform.rotation.w, 4);
		// Scaling from 1 towards 2, a y of 1.4 at 0.4 s means one unit per second, which reaches 2
		// at 1 s.
		Assert.Equal(1.4f, linear.transform.localScale.y, 1);
		// Appearing grows from zero at speed 3: 0.4 × 3 = 1.2, and it reaches its original scale
		// of 3 at 1 s.
		Assert.Equal(1.2f, appearing.transform.localScale.y, 1);
		// At speed 2 the flash is 0.8 at 0.4 s; by 1 s plus a frame it has grown and shrunk back
		// to 0.
		Assert.Equal(0.8f, flash.transform.localScale.x, 1);
		Player.Run(0.6f);
		// A quaternion y of 0.71 ≈ sin 45°, so the smooth rotation has turned 90° by 1 s. The
		// stepped one reads y = 1 (180°), which is two 90° steps.
		Assert.Equal(0.71f, smooth.transform.rotation.y, 1);
		Assert.Equal(1f, steps.transform.rotation.y, 3);
		// KeepOriginalOrientation cancels Shake's rotation, while the shaken object without it has
		// a non-zero z.
		Assert.Equal(1f, kept.transform.rotation.w, 4);
		Assert.NotEqual(0f, shaken.transform.rotation.z);
		Assert.Equal(new Vector3(2, 2, 2), linear.transform.localScale);
		// The extra frame is needed before isScaleFinished reports true, even though the scale
		// already reads 2 after the previous run.
		Player.Frame();
		Assert.True(linear.isScaleFinished());
		Assert.Equal(new Vector3(3, 3, 3), appearing.transform.localScale);
		Assert.Equal(0f, flash.transform.localScale.x);
		// Moving at 4 units/s from -3, the object would be at 1 after a second if nothing stopped
		// it. Staying at or below -0.9 means passing the trigger wall at x = 0 sent it back
		// towards its start.
		Assert.InRange(loop.transform.position.x, -3f, -0.9f);
	}

	[Fact]
	public void ScreenFittingComponentsFollowTheCameraAndScreen()
	{
		Player.SetScreen(1080, 1080);
		GameObject camera = Camera.main.gameObject;
		Add<CamConstantWidth>(camera);
		Player.Frame();
		// On a square 1080×1080 screen the expected size is 5 × 0.563 ≈ 2.815.
		Assert.Equal(5f / (1f / 0.563f), Camera.main.orthographicSize, 3);
		// Reset to 5 so the fitting expectations below use a view 10 units high and, on the square
		// screen, 10 wide.
		Camera.main.orthographicSize = 5;

		FitInScreen centre = Add<FitInScreen>(Make("Centre", 3, 3));
		centre.verticalAlign = FitInScreen.alignVert.CENTER;
		FitInScreen bottom = Add<FitInScreen>(Make("Bottom"));
		bottom.transform.localScale = new Vector3(2, 1, 1);
		FitInScreen top = Add<FitInScreen>(Make("Top"));
		top.verticalAlign = FitInScreen.alignVert.TOP;
		top.stretchY = true;
		Hud3D hud = Add<Hud3D>(Make("Hud"));
		hud.x = -0.5f;
		GameObject gui = Make("Gui", 0, 0, typeof(GUITexture));
		gui.guiTexture.texture = new Texture { width = 200, height = 100 };
		gui.transform.localScale = new Vector3(0.4f, 1, 1);
		Add<GuiTextureKeepRatio>(gui).m_bKeepWidth = true;
		Add<Renderer>(Make("Tile")).gameObject.AddComponent<DynamicTile>();
		GameObject building = Make("Building");
		building.transform.localScale = new Vector3(4, 1, 1);
		KeepOriginalBorderScale border = Add<KeepOriginalBorderScale>(building);
		border.keepHeight = true;
		border.borderLeft = Make("Left");
		border.borderRight = Make("Right");
		border.center = Make("Center");
		foreach (GameObject part in new[] { border.borderLeft, border.borderRight, border.center }) part.transform.parent = building.transform;
		camera.transform.position = new Vector3(1, 2, -10);
		Player.Frame();

		// The centred fit fills the 10×10 view and moves to the camera's (1,2), ignoring its own
		// start at (3,3).
		Assert.Equal(new Vector3(10, 10, 1), centre.transform.localScale);
		Assert.Equal(new Vector3(1, 2, 0), centre.transform.position);
		// The 2:1 scale keeps its ratio, giving 10×5. Bottom alignment puts its centre at camera y
		// 2 − 5 + 2.5 = −0.5.
		Assert.Equal(new Vector3(10, 5, 1), bottom.transform.localScale);
		Assert.Equal(new Vector3(1, -0.5f, 0), bottom.transform.position);
		Assert.Equal(1f / (1f / 0.563f), top.transform.localScale.y, 3);
		// Top alignment puts the upper edge at the view's top, y = 2 + 5 = 7.
		Assert.Equal(7f - top.transform.localScale.y / 2, top.transform.position.y, 3);
		Assert.Equal(new Vector3(-1.5f, 4.5f, 0), hud.transform.position);
		Assert.Equal(new Vector3(2.5f, 2.5f, 1), hud.transform.localScale);
		// A 200×100 texture with width 0.4 kept gets height 0.4 × 100 / 200 = 0.2.
		Assert.Equal(0.2f, gui.transform.localScale.y, 3);
		Assert.Equal(1f / 0.563f, Find("Tile").renderer.material.mainTextureScale.x, 3);
		// The left border's x scale of 0.25 cancels the building's x scale of 4, so the border
		// keeps its original width.
		Assert.Equal(new Vector3(0.25f, 1, 1), border.borderLeft.transform.localScale);
		Assert.Equal(-4.5f, border.borderLeft.transform.localPosition.x, 3);
	}

	[Fact]
	public void ColourAndTextComponentsBlinkFadeScrollAndWrite()
	{
		BlinkMaterial blink = Add<BlinkMaterial>(Make("Blink", 0, 0, typeof(Renderer)));
		blink.speed = 1;
		GameObject gui = Make("BlinkGui", 0, 0, typeof(GUITexture), typeof(BlinkGuiTexture));
		Material shown = new Material();
		Add<MatAppearAndDisappear>(Make("Shown")).mat = shown;
		Material moving = new Material();
		Add<MatOffsetAnim>(Make("Moving")).material = moving;
		GameObject fuse = Make("Fuse", 0, 0, typeof(ParticleSystem));
		Add<BombParticlesColorChangerMgr>(fuse).m_SecondsToChangeColor = 2;
		GameObject fps = Make("Fps", 0, 0, typeof(GUIText), typeof(FPSDisplay));
		FPSDisplay noText = Add<FPSDisplay>(Make("NoText"));
		GameObject label = Make("Label", 0, 0, typeof(GUIText));
		label.guiText.text = "TITLE_PLAY";
		Add<AutoLocalisation>(label);

		Player.Run(0.5f);
		// With speed 1 the blinking alpha is 0.5 after 0.5 s and 0.9 after 1.1 s.
		Assert.Equal(0.5f, blink.renderer.material.color.a, 1);
		Assert.InRange(gui.guiTexture.color.a, 0.2f, 0.51f);
		Assert.Equal(0.5f, shown.color.a, 1);
		Assert.Equal(0f, moving.mainTextureOffset.x, 1);
		Assert.Equal(0.5f, fuse.particleSystem.startColor.g, 1);
		// The FPS text shows the simulated frame rate with two decimals.
		Assert.Equal("60.00", fps.guiText.text);
		// An FPSDisplay on an object without a GUIText turns itself off.
		Assert.False(noText.enabled);
		// The localisation key in the label is replaced by its translated text.
		Assert.Equal("PLAY", label.guiText.text);
		Player.Run(0.1f);
		Assert.Equal(0.4f, moving.mainTextureOffset.x, 2);
		Player.Run(0.5f);
		// Colours are compared as strings, so tiny float differences below the printed precision
		// do not fail the check.
		Assert.Equal(Color.white.ToString(), fuse.particleSystem.startColor.ToString());
		Assert.Equal(0.9f, blink.renderer.material.color.a, 1);
		Player.Run(4.5f);
		Assert.Equal(0f, shown.color.a);
	}
}
