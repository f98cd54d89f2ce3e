/*
 * Sets up a level-select button from the level number written on it. Passed levels get the
 * finished material. The current level gets particles, a delayed scale-in and the camera's start
 * target. Then the earned stars are shown.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public TextMesh textMesh;
	public Material matLevelFinished; 

	public GameObject[] objStars;

	private int numLevel;

	// Use this for initialization
	void Start () {

		int progression = SavedProperties.GetProgression ();
		// A progression under 1 counts as 1, so level 1 is current on a fresh save.
		if (progression < 1)
			progression = 1;
		
		Application.targetFrameRate = 60;

		numLevel = int.Parse (textMesh.text);

		if (progression > GetNumLevel()) {
			renderer.material = matLevelFinished;
		} 

		if (progression == GetNumLevel()) {

			GameObject.Instantiate(Resources.Load("HUD/LevelButtonParticles"), this.transform.position, Quaternion.identity);
			
			this.gameObject.AddComponent<ScaleAppearing> ().SetTimeToWait(1f);
			this.gameObject.GetComponent<ScaleAppearing> ().SetSpeed(2f);
			
			Debug.Log ("Setpos de la cam");
			Camera.main.GetComponent<LevelSelectCamDpct> ().InitialPosTarget (this.transform.position);
		}

		StarMgr ();
	}

	void StarMgr() {
		int nbStarInLevel = SavedProperties.GetStarInLevel (GetStringLevel ());

		// One star leaves only the middle star shown, two leave stars 0 and 2. Three or more, or a
		// negative count, hit default and keep all three as set up.
		switch (nbStarInLevel) {
		case 0:
			objStars [0].SetActive (false);
			objStars [1].SetActive (false);
			objStars [2].SetActive (false);
				break;
		case 1:
			objStars [0].SetActive (false);
			objStars [2].SetActive (false);
			break;
		case 2:
			objStars [1].SetActive (false);
			break;
		default:
			break;
				}
	}
	public int GetNumLevel() {
		return this.numLevel;
	}

	public string GetStringLevel() {
		return LevelSelectManager.GetStringLevel (GetNumLevel());
	}
}
