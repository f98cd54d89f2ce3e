/*
 * Base for level-select scenes: subclasses supply world and level counts and cutscene names. It
 * builds the HUD and turns clicks into level starts, portrait clicks or the OnGameObjectClic
 * event. A click on an open level creates one start menu. TryToLoadLevel then loads the level, or
 * its cutscene first, or shows the out-of-lives menu. Other scripts reach it through GetInstance,
 * so it must sit on the main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class LevelSelectManager : MonoBehaviour {

	protected static float defaultTimeScale = 1f;

	private StartLevel spinStartLevel;

	public event EventHandler OnGameObjectClic;

	public GameObject GameObjectHUDLife;
	public GameObject GameObjectHUDMessIcon;
	public GameObject GameObjectHUDUserPortrait;
	public GameObject GameObjectHUDFriendPortrait;
	public GameObject GameObjectMenuSpinStartLevel;
	
	public static LevelSelectManager GetInstance() {
		return Camera.main.GetComponent<LevelSelectManager>();
	}

	protected abstract int GetNbWorlds ();
	protected abstract int GetNbLevelsInAWorld ();
	protected abstract string GetCutSceneString (int level);

	// Use this for initialization
	protected virtual void Start () {

		Instantiate(Resources.Load("GUIFadeScreenOn"));
		Instantiate(GameObjectHUDLife);
		Instantiate (GameObjectHUDMessIcon);

		GameObject go = new GameObject ("FBEltanixMgrCustom");

		go.AddComponent<FBEltanixMgr> ();
		


		// Init gives a fresh portrait registry, so groups from an earlier visit are dropped before
		// the user portrait is set.
		PortraitMgr.Init ();

		PortraitMgr.SetUserPortrait(((GameObject)Instantiate (GameObjectHUDUserPortrait)).GetComponent<Portrait> ());
		
		ManageAmbiantLight ();
	}

	public StartLevel GetSpinStartLevel() {
		return spinStartLevel;
	}

	protected virtual void ManageAmbiantLight() {
	}

	public IEnumerator LoadLevel(string strLevel) {
		FadeScreen fs = ((GameObject)Instantiate (Resources.Load ("GUIFadeScreenOff"))).GetComponent<FadeScreen> ();
		fs.transform.parent = this.transform;
		// Removing the camera controller stops drag input and makes ManageClickOnLevel ignore
		// clicks during the fade.
		Destroy (this.gameObject.GetComponent<LevelSelectCamDpct> ());
		while (!fs.isFinished ()) {
			yield return new WaitForSeconds(0.25f);		
		}
		 
		RenderSettings.ambientLight = new Color (1f, 1f, 1f);
		Application.LoadLevel (strLevel);

	}
	
	public static float GetDefaultTimeScale() {
		return 1.5f;
	}

	bool CheckUnlockWorld(int level) {



		if (SavedProperties.GetProgression () > level)
			return true;

		// on ne check que à partir du monde 1
		for (int i = 1; i < GetNbWorlds (); i++) {

			// The first level of world i + 1 is i × levels-per-world + 1: with 20 per world, level
			// 21 needs world 2 and 41 needs world 3. World 1 is never checked.
			if (level == i*GetNbLevelsInAWorld() + 1 &&
			    SavedProperties.GetUnlockWorld(i + 1) != SavedProperties.WorldState.UNLOCK) {

				PopUpUnlockWorld.numWorld = i+ 1;

				Instantiate(Resources.Load("HUD/MenuUnlockWorld"));

				return false;
			}
		}


		return true;

	}

	public void TryToLoadLevel(int level) {
		// A scene loads only when DecreaseRemainingLife returns true; otherwise the start menu is
		// dismissed and the no-life menu opens.
		if (SavedProperties.DecreaseRemainingLife()) {

			string cutScene = GetCutSceneString (level);
			if (cutScene != null) {
				// The level number is stored on CutScene before the cutscene scene loads.
				CutScene.nextLevelToLoad = level;
				StartCoroutine (LoadLevel (cutScene));
			} else {
				StartCoroutine (LoadLevel (GetStringLevel (level)));
			}
		} else {
			if (spinStartLevel != null)
				spinStartLevel.Dismiss();
			Instantiate(Resources.Load("HUD/MenuNoMoreLife"));
		}
	}

	private void TryCreateLevelStarter(int level) {
		if (level > SavedProperties.GetProgression ())
			return;

		if (!CheckUnlockWorld (level))
						return;

		// One start menu at a time; a destroyed one compares equal to null under Unity's equality,
		// which frees the slot.
		if (spinStartLevel != null)
						return;


		spinStartLevel = ((GameObject)Instantiate(GameObjectMenuSpinStartLevel)).GetComponent<StartLevel>();
		spinStartLevel.numLevel = level;


		gameObject.GetComponent<LevelSelectCamDpct> ().StopMoving ();

	}
	
	private void ManageClickOnLevel () {
		if (Input.GetMouseButtonUp(0)) {
			LevelSelectCamDpct lscd = gameObject.GetComponent<LevelSelectCamDpct>();
			if(lscd == null || lscd.isDragging())
				return;

			RaycastHit hit;
			hit = new RaycastHit();

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			if (Physics.Raycast (ray, out hit)) {
				LevelButton lb = hit.transform.gameObject.GetComponent<LevelButton>();
				// A level button hit while a request spin or popup is open falls through to the
				// portrait and event checks.
				if (lb != null && FBEltanixMgr.GetSpinRequest() == null
				    && PopUpBase.GetCurrent() == null) { 
					TryCreateLevelStarter(lb.GetNumLevel());
				} else {
					Portrait port = hit.transform.gameObject.GetComponent<Portrait>();
					if( port != null) {
						port.OnEventMouseUp();
					}
					else if (OnGameObjectClic != null) {
						OnGameObjectClic(hit.transform.gameObject, 0);
					}
				}
			}

		} else if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			hit = new RaycastHit();
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			if (Physics.Raycast (ray, out hit)) {
				HorizSpin hs = hit.transform.gameObject.GetComponent<HorizSpin>();
				
				if (hs != null) {
					// Presses go straight to a HorizSpin under the pointer, with the world hit
					// point.
					hs.InputDown(hit.point);
				}
			}
		}
	}

	// Update is called once per frame
	protected virtual void Update () {
		this.ManageClickOnLevel ();
	}

	public void IndirectDestroy (GameObject obj) {
		Destroy (obj);
	}
	
	public Portrait InstantiatePortrait() {
		return ((GameObject)Instantiate (GameObjectHUDFriendPortrait)).GetComponent<Portrait> ();
	}

	public LevelPortraits InstantiateLevelPortrait() {
		GameObject go = new GameObject ("LevelPortraits");

		return go.AddComponent<LevelPortraits> ();

	}

	public static string GetStringLevel (int level) {
		// Pads to three digits: 7 gives Level_007, 42 gives Level_042, 123 gives Level_123.
		if (level < 10)
						return "Level_00" + level;
				else if (level < 100)
						return "Level_0" + level;
				return "Level_" + level;
	}
	
}
